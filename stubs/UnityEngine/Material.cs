// Stand-in for Unity's UnityEngine.Material: a named material keeping its textures by property name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        internal Material() { }

        /// <summary>
        /// Only the name and textures are copied here, while Unity's copy also takes the shader and
        /// every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, Texture> kv in source.m_textures) m_textures[kv.Key] = kv.Value;
        }

        public void SetTexture(string name, Texture value) => m_textures[name] = value;
    }
}
