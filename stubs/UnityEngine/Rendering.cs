// Stand-in for the Unity engine's rendering and physics components: materials with a render queue,
// renderers, particle systems, colliders, sprites and canvas groups. Nothing is drawn or simulated.
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public int renderQueue = 2000;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
        }
    }

    public class Renderer : Component
    {
        private bool _ownMaterials;
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        /// <summary>The first read gives this renderer its own copies of its shared materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!_ownMaterials)
                    sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
                _ownMaterials = true;
                return sharedMaterials;
            }
        }
    }

    public class ParticleSystem : Component { }

    public class Collider : Component { }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
