// Stand-in for the Dynamic Shadow Projector asset-store plug-in: a draw target whose command buffer can be
// marked dirty, and the renderer of its shadow. Nothing is drawn.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public Renderer ShadowRenderer;

        /// <summary>Set until the next redraw would rebuild the command buffer.</summary>
        public bool CommandBufferDirty { get; private set; }

        public void SetCommandBufferDirty() { CommandBufferDirty = true; }
    }
}
