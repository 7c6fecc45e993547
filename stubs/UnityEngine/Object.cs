// Stand-in for the engine (Unity); this is not the engine. Base of all engine objects: the
// engine's null rules (a destroyed object equals null), Destroy at the end of the frame, and
// Instantiate as a deep copy of a GameObject tree.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !(obj is null) && !obj.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // This gives only the name, while Unity also appends the type in parentheses.
            return name;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (!(go is null))
            {
                return CloneTree(go, null);
            }
            Component component = original as Component;
            if (!(component is null))
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneTree(component.gameObject, map);
                return map[component];
            }
            // A null original throws NullReferenceException here, while Unity throws an
            // ArgumentException.
            Object copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>First component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // Copies the tree, remaps the copies' fields that point inside it, and puts the copy at the
        // scene root, where it wakes as any new object does.
        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            if (map == null)
            {
                map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            }
            GameObject copy = CopyNode(original, null, map);
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    Remap(c, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.parent = null;
            return copy;
        }

        private static GameObject CopyNode(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name, original.activeSelf);
            map[original] = go;
            foreach (Component c in original.components)
            {
                // MemberwiseClone copies every field, private unserialized ones too, while Unity
                // copies only serialized fields and leaves the rest at their defaults.
                Component copy = (Component)c.MemberwiseClone();
                copy.ResetCopy(go);
                if (copy is Transform t)
                {
                    t.SetParentQuietly(parent);
                    go.components.Insert(0, t);
                }
                else
                {
                    go.components.Add(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyNode(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    Object value = (Object)f.GetValue(c);
                    Object mapped;
                    // Only fields that hold an engine object directly are remapped; arrays and
                    // lists of them still point at the originals, while Unity remaps those too.
                    if (!(value is null) && map.TryGetValue(value, out mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                }
            }
        }
    }
}
