// Stand-in for the standard assets' blur image effect: holds its size and enabled state, draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 0;
    }
}
