// Stand-in for Unity's Material and Shader (UnityEngine): a shader reference plus named colour, float, vector and texture properties; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        static Shader()
        {
            Engine.OnReset += () =>
            {
                found.Clear();
            };
        }

        internal Shader()
        {
        }

        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Shader shader;
            // Unity's Shader.Find gives null for a name that no loaded shader has. This stub makes
            // and caches a new shader for any non-empty name, so a misspelt name still yields a
            // shader and never null.
            if (!found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        [Serializable]
        private class Property
        {
            public string name;
            public Vector4 vector;
            public Texture texture;
            public Vector2 offset;
            public Vector2 scale = Vector2.one;
        }

        [SerializeField] private Shader m_Shader;
        [SerializeField] private List<Property> m_Properties = new List<Property>();

        internal Material()
        {
            m_Shader = Shader.Find("Standard");
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            name = source.name;
            m_Shader = source.m_Shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get { return m_Shader; }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
        }

        private Property Find(string propertyName, bool create)
        {
            for (int i = 0; i < m_Properties.Count; i++)
            {
                if (m_Properties[i].name == propertyName)
                {
                    return m_Properties[i];
                }
            }
            if (!create)
            {
                return null;
            }
            Property property = new Property();
            property.name = propertyName;
            if (propertyName == "_Color")
            {
                property.vector = new Vector4(1f, 1f, 1f, 1f);
            }
            m_Properties.Add(property);
            return property;
        }

        public float GetFloat(string propertyName)
        {
            Property p = Find(propertyName, false);
            return p != null ? p.vector.x : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            Find(propertyName, true).vector = new Vector4(value, 0f, 0f, 0f);
        }

        public Texture GetTexture(string propertyName)
        {
            Property p = Find(propertyName, false);
            return p != null ? p.texture : null;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            Find(propertyName, true).texture = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Property p = Find(propertyName, false);
            return p != null ? p.offset : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            Find(propertyName, true).offset = value;
        }

        /// <summary>
        /// There is no SetTextureScale here, unlike Unity, and copies keep the source scale, so
        /// this always gives (1, 1). mainTextureScale, which Unity can also set, is only read.
        /// </summary>
        public Vector2 GetTextureScale(string propertyName)
        {
            Property p = Find(propertyName, false);
            return p != null ? p.scale : Vector2.one;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null)
            {
                throw new ArgumentNullException("mat");
            }
            List<Property> copies = new List<Property>();
            for (int i = 0; i < mat.m_Properties.Count; i++)
            {
                Property source = mat.m_Properties[i];
                Property copy = new Property();
                copy.name = source.name;
                copy.vector = source.vector;
                copy.texture = source.texture;
                copy.offset = source.offset;
                copy.scale = source.scale;
                copies.Add(copy);
            }
            m_Properties = copies;
        }
    }
}
