// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera components as plain data holders.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { public float threshold = 0.25f; }
    public class ScreenOverlay : MonoBehaviour { public float intensity = 1f; }
    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
