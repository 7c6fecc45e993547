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
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // The size is read from a PNG header when there is one.
        internal static Texture2D FromBytes(byte[] bytes)
        {
            bool png = bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            if (!png)
            {
                return new Texture2D(0, 0);
            }
            return new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
        }

        private static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }
    }
}
