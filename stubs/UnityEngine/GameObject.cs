// Stand-in for the engine (Unity); this is not the engine. A node of the scene tree: name,
// active flag, components (always its Transform first), Find by name or path, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        private bool _activeSelf;
        // A root object is either in the scene or an asset (a prefab, or a copy being made).
        internal bool inScene;
        // Whether the object counted as active when activation was last dispatched.
        internal bool activeState;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            Transform t = new Transform();
            t.ResetCopy(this);
            components.Add(t);
            transform.parent = null;
        }

        internal GameObject(string name, bool activeSelf)
        {
            this.name = name;
            _activeSelf = activeSelf;
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed)
                {
                    return false;
                }
                Transform parent = transformField.parentField;
                return parent is null ? inScene : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.ResetCopy(this);
            components.Add(c);
            EngineLoop.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the method of that name on every component (public or private; a method with one
        /// parameter gets value). An inactive object receives nothing, as in the engine.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                EngineLoop.Invoke(c, methodName, value);
            }
        }

        /// <summary>
        /// An active object of the scene by name, or by path "a/b/c" (from any object named a;
        /// a leading "/" means a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (go.name != first || (fromRoot && !(go.transform.parentField is null)))
                {
                    continue;
                }
                GameObject found = go;
                if (slash >= 0)
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    found = t is null ? null : t.gameObject;
                }
                if (!(found is null) && found.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
