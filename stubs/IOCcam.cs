// Stand-in for the IOCcam occlusion-culling camera plugin: culls nothing.
public class IOCcam : UnityEngine.MonoBehaviour { public void ResetCullingGroup() { } }
