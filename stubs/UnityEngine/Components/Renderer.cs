// Stand-in for Unity's Renderer (engine not rebuilt): material/materials give this renderer its own copies on first use.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        bool own;

        public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
        public Material material { get { return materials[0]; } set { sharedMaterials = new[] { value }; own = true; } }

        public Material[] materials
        {
            get
            {
                if (!own) sharedMaterials = Array.ConvertAll(sharedMaterials, m => new Material(m));
                own = true;
                return sharedMaterials;
            }
        }
    }
}
