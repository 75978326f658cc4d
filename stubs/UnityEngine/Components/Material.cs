// Stand-in for Unity's Material (engine not rebuilt): named colours and texture offsets, no shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Texture mainTexture;

        /// <summary>
        /// Builds a material with no shader. Unity's Material constructors take a shader or another
        /// material.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.clear;
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return offsets.TryGetValue(name, out v) ? v : new Vector2(0f, 0f);
        }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }
}
