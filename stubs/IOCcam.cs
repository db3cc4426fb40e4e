// Stand-in for the IOCcam occlusion-culling camera plugin: counts ResetCullingGroup calls, culls nothing.
public class IOCcam : UnityEngine.MonoBehaviour { public int cullingGroupResets; public void ResetCullingGroup() { cullingGroupResets++; } }
