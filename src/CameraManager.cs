using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the camera references and moves the main camera on menu exit, run end, pause and portal
/// enter.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager singelton;

    [System.Serializable]
    public struct MainCamera
    {
        [Tooltip("The camera that follows the player.")]
        public Camera mainCameraReference;
    }

    [System.Serializable]
    public struct CanvasCamera
    {
        [Tooltip("The camera that renders the canvas.")]
        public Camera referenceToInstantiatedCamera;
    }

    public MainCamera mainCamera;
    public CanvasCamera canvasCamera;

    [Header("Main Menu Camera")]
    [Tooltip("Offset of the camera to the player spawn position while in the main menu.")]
    [SerializeField]
    private Vector3 cameraPosOffsetOnMainMenueExit;
    [Tooltip("Field of view of the camera while in the main menu.")]
    [SerializeField]
    private float cameraFieldOfViewOnMainMenueExit = 60f;

    private void Awake()
    {
        singelton = this;
    }

    public Vector3 GetCameraPosOffsetOnMainMenueExit()
    {
        return cameraPosOffsetOnMainMenueExit;
    }

    public float GetCameraFieldOfViewOnMainMenueExit()
    {
        return cameraFieldOfViewOnMainMenueExit;
    }

    /// <summary>
    /// Clears the saved camera positions and initializes the CameraController for the current player;
    /// it stays disabled in the scene until there is a player to follow.
    /// </summary>
    public void ResetCameraHistory()
    {
        SavePlayerPos.positionStack.Clear();
        CameraController.singleton.Initialize();
        CameraController.singleton.enabled = true;
    }

    /// <summary>
    /// Moves the main camera to the newest saved position, if there is one, and turns it to the player.
    /// </summary>
    public void ResetCameraIdeel()
    {
        Transform cameraTransform = mainCamera.mainCameraReference.transform;
        if (SavePlayerPos.positionStack.Count > 0)
        {
            cameraTransform.position = SavePlayerPos.positionStack.Peek();
        }
        cameraTransform.LookAt(LocalGameManager.Singleton.player.transform);
    }

    /// <summary>
    /// Waits one frame for the player to be moved to the spawn, then puts the main camera at the
    /// CameraController's offset to it.
    /// </summary>
    public IEnumerator onPortalEnterAnimation()
    {
        yield return null;
        Transform player = LocalGameManager.Singleton.player.transform;
        mainCamera.mainCameraReference.transform.position = player.position + CameraController.singleton.offset;
        mainCamera.mainCameraReference.transform.LookAt(player);
    }
}
