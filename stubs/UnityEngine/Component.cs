// Stand-in for the engine (Unity); this is not the engine. Components: Component, Transform,
// Behaviour, MonoBehaviour (messages by name, coroutines) and Animation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        // Gives a new or copied component its object and a fresh engine state.
        internal virtual void ResetCopy(GameObject go)
        {
            owner = go;
            destroyed = false;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            go.transformField = this;
            parentField = null;
            children = new List<Transform>();
        }

        internal void SetParentQuietly(Transform parent)
        {
            parentField = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
            }
        }

        /// <summary>Reparents the object; null puts it at the scene root.</summary>
        public Transform parent
        {
            get { return parentField; }
            set
            {
                if (parentField is null)
                {
                    EngineLoop.RemoveRef(EngineLoop.roots, owner);
                }
                else
                {
                    EngineLoop.RemoveRef(parentField.children, this);
                }
                // Local position, rotation and scale stay as they were, so the object moves with
                // its new parent; Unity's parent setter instead keeps the world position by
                // changing the local values.
                SetParentQuietly(value);
                if (value is null)
                {
                    owner.inScene = true;
                    EngineLoop.roots.Add(owner);
                }
                EngineLoop.Refresh(owner);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, while
            // Unity throws a UnityException.
            return children[index];
        }

        /// <summary>A descendant by relative path "a/b"; inactive children count.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        // Whether OnEnable was sent and OnDisable not yet.
        internal bool live;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                EngineLoop.Refresh(owner);
            }
        }

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            live = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            awoken = false;
            started = false;
        }

        /// <summary>Runs the body at once up to its first yield, then once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>False unless the host sets it (nothing is animated here).</summary>
        public bool isPlaying { get; set; }
    }
}
