// Stand-in for UnityEngine's Material and Shader: a named shader and the colour/texture/float
// properties set on the material ("_Color" is color, "_MainTex" is mainTexture).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        // For assets read from data.
        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            _colors = new Dictionary<string, Color>(source._colors);
            _textures = new Dictionary<string, Texture>(source._textures);
            _floats = new Dictionary<string, float>(source._floats);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { _textures[propertyName] = value; }
        public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return _colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return _textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return _floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public bool HasProperty(string propertyName)
        {
            return _colors.ContainsKey(propertyName) || _textures.ContainsKey(propertyName) || _floats.ContainsKey(propertyName);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // Every name stands for a shader; the same name gives the same one.
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }
}
