using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the objects that the scripts look up by name (the engine's scenes and prefabs are
    /// assets, not code).
    /// </summary>
    public static class SceneBuilder
    {
        private static bool _buildingPrefab;

        /// <summary>Finds or creates each segment of the path under parent (null: the scene root).</summary>
        public static GameObject Node(GameObject parent, string path)
        {
            foreach (string part in path.Split('/'))
            {
                GameObject node = null;
                if (parent != null)
                {
                    Transform t = parent.transform.Find(part);
                    node = t == null ? null : t.gameObject;
                }
                else if (!_buildingPrefab)
                {
                    foreach (GameObject root in EngineLoop.Roots)
                    {
                        if (root.name == part)
                        {
                            node = root;
                            break;
                        }
                    }
                }
                if (node == null)
                {
                    node = new GameObject(part);
                    if (parent != null)
                    {
                        node.transform.parent = parent.transform;
                    }
                }
                parent = node;
            }
            return parent;
        }

        public static T Add<T>(GameObject parent, string path) where T : Component
        {
            return Node(parent, path).AddComponent<T>();
        }

        /// <summary>Builds the object (no messages reach it) and registers it as a prefab.</summary>
        public static GameObject Prefab(string resourcePath, Func<GameObject> build)
        {
            GameObject prefab = null;
            EngineLoop.Load(delegate()
            {
                _buildingPrefab = true;
                try
                {
                    prefab = build();
                }
                finally
                {
                    _buildingPrefab = false;
                }
                Resources.RegisterPrefab(resourcePath, prefab);
            });
            return prefab;
        }
    }
}
