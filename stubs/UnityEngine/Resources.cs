// Stand-in for UnityEngine.Resources and the asset types: a TextAsset is read from the Resources
// folder beside the build (path + .json, .txt or .bytes); an asset without a file is a blank
// placeholder of the asked type (a prefab is a placeholder GameObject outside the scene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, null);

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        private static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object o) && (type is null || type.IsInstanceOfType(o)))
            {
                return o;
            }
            if (loaded.TryGetValue((path, type), out o))
            {
                return o;
            }
            o = null;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (o is null && File.Exists(file) && (type is null || type.IsAssignableFrom(typeof(TextAsset))))
                {
                    o = new TextAsset { text = File.ReadAllText(file) };
                }
            }
            if (o is null && type is null)
            {
                return null;
            }
            if (o is null)
            {
                // Unity's Resources.Load returns null when nothing is found at the path; this stub
                // returns null only from the untyped overload and otherwise makes a blank object
                // of the asked type.
                o = type == typeof(GameObject) ? new GameObject("", false) { placeholder = true } : (Object)Activator.CreateInstance(type, true);
            }
            o.name = Path.GetFileName(path);
            return loaded[(path, type)] = o;
        }
    }

    public class TextAsset : Object
    {
        internal string text = "";

        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        internal int width, height;
        internal Color32[] pixels;

        internal Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();

        /// <summary>
        /// Empty here; Unity's Apply uploads the set pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        internal Material(Material source)
        {
            shader = source.shader;
            props = new Dictionary<string, object>(source.props);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return props.TryGetValue("_MainTex", out object t) ? (Texture)t : null; }
            set { props["_MainTex"] = value; }
        }

        public void SetColor(string name, Color color) => props[name] = color;

        public void SetTexture(string name, Texture value) => props[name] = value;
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub; Unity's Blit copies source into dest, through mat's shader
        /// when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
        }
    }
}
