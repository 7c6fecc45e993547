// Stand-in for the engine (Unity); this is not the engine. Resources: prefabs that the host
// registers, and text files read from Resources/ beside the program. TextAsset, Texture, Texture2D.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Host: makes the object an asset under that path. It leaves the scene silently (no
        /// messages, not found by Find); Instantiate copies it into the scene.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Transform t = prefab.transform;
            if (t.parentField is null)
            {
                EngineLoop.RemoveRef(EngineLoop.roots, prefab);
            }
            else
            {
                EngineLoop.RemoveRef(t.parentField.children, t);
                t.parentField = null;
            }
            prefab.inScene = false;
            prefabs[path] = prefab;
        }

        /// <summary>A registered prefab (or a component of it), or the text file Resources/path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
            }
            GameObject prefab;
            if (!prefabs.TryGetValue(path, out prefab))
            {
                return null;
            }
            return prefab as T ?? prefab.GetComponent<T>();
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}
