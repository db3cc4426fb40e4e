/*
 * Moves a camera object in FixedUpdate to follow the player with smoothing, and widens the field
 * of view at speed. cameraPosInfo smooths the player's velocity and position, sets the field of
 * view, computes a shift along the velocity direction and stores this step's raw values for the
 * next call. setCameraPos then eases the camera toward the smoothed position plus that shift and
 * offset, and aims it ahead along the velocity. Initialize takes the player from PlayerMovement
 * and seeds the last-frame values.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject player;
    public Vector3 offset = new Vector3(0,4,0);
    [Range(0.0001f, 0.2f)] public float distanceToCamera;
    [Range(0f, 8f)]public float cameraDragEffect;
    public float smoothness;
    public float smoothnessPlayerVelocity;
    public float smoothnessPlayerPos;
    public Vector3 whereToLook;
    public float fieldOfViewFactor;

    //for smoothing the camera
    Vector3 refVelocityPlayerRigidBody = Vector3.zero;
    Vector3 refPositionPlayer = Vector3.zero;
    Vector3 refVelocityPositionChange = Vector3.zero;
    Vector3 playerVelocityLastFrame = Vector3.zero;
    Vector3 playerPosLastFrame = Vector3.zero;

    public static CameraController singleton;

    [SerializeField] AnimationCurve shakeInput;

    private struct camPosInformation
    {
        public Vector3 cameraNewPosition;
        public Vector3 newSmoothedPlayerPos;
        public Vector3 newSmoothedPlayerVelocity;
        public Vector3 playerForwardgesmoothed;
    }

    private void Awake()
    {
        // The last instance to run Awake becomes the singleton.
        singleton = this; 
    }

    public void Initialize()
    {
        player = PlayerMovement.Singleton.gameObject;
        // Seeding these prevents the first smoothing step from starting at zero.
        playerVelocityLastFrame = player.GetComponent<Rigidbody>().velocity;
        playerPosLastFrame = player.transform.position;
    }
    void FixedUpdate()
    {
        camPosInformation info = cameraPosInfo(player, mainCamera, distanceToCamera, cameraDragEffect);
        setCameraPos(mainCamera, info, offset, smoothness, whereToLook);
    }

    private camPosInformation cameraPosInfo(GameObject playerGameObject, GameObject Camera,float desiredDistance, float cameraDragEffect) 
    {
        camPosInformation informationStruct = new camPosInformation();

        // Each value is damped from the previous step's raw value, not from the last smoothed
        // result, toward the current one.
        informationStruct.newSmoothedPlayerVelocity = Vector3.SmoothDamp(playerVelocityLastFrame, playerGameObject.GetComponent<Rigidbody>().velocity, ref refVelocityPlayerRigidBody, smoothnessPlayerVelocity);
        informationStruct.newSmoothedPlayerPos = Vector3.SmoothDamp(playerPosLastFrame, playerGameObject.transform.position, ref refPositionPlayer, smoothnessPlayerPos); 
        informationStruct.playerForwardgesmoothed = playerGameObject.transform.forward;

        //field of view calculations
        float calculateLerp = (60 - informationStruct.newSmoothedPlayerVelocity.magnitude) / 20;
        float Intensity = Mathf.Lerp(cameraDragEffect, 0, calculateLerp);

        // Below speed 60 this would drop under 60 degrees, so the floor below holds it there. At
        // speed 80 with a factor of 10 it reaches 70.
        Camera.GetComponent<Camera>().fieldOfView = 60 - (calculateLerp) * fieldOfViewFactor;
        if(Camera.GetComponent<Camera>().fieldOfView < 60)
        {
            Camera.GetComponent<Camera>().fieldOfView = 60;
        }


        // The camera target is shifted along the smoothed velocity direction by Intensity.
        informationStruct.cameraNewPosition = informationStruct.newSmoothedPlayerVelocity.normalized * Intensity;

        playerVelocityLastFrame = playerGameObject.GetComponent<Rigidbody>().velocity;
        playerPosLastFrame = playerGameObject.transform.position;


        return informationStruct;
    }


    private void setCameraPos(GameObject Camera, camPosInformation targetInfo, Vector3 offset, float smoothFactor, Vector3 lookAtOffset)
    {
        
        Camera.transform.position = Vector3.SmoothDamp(Camera.transform.position, targetInfo.newSmoothedPlayerPos + targetInfo.cameraNewPosition + offset, ref refVelocityPositionChange, smoothFactor);

        // The look point is offset component by component: each axis of the velocity direction is
        // scaled by the matching axis of whereToLook.
        Vector3 tempvector3 = new Vector3(targetInfo.newSmoothedPlayerVelocity.normalized.x * lookAtOffset.x,targetInfo.newSmoothedPlayerVelocity.normalized.y * lookAtOffset.y,targetInfo.newSmoothedPlayerVelocity.normalized.z * lookAtOffset.z);
        Camera.transform.LookAt(targetInfo.newSmoothedPlayerPos + tempvector3);
    }
    
    public void shakeCamera(Transform camera, float shakeAmount)
    {
        // Random offset inside a sphere of radius shakeAmount; it is added to the position, not
        // undone.
        camera.transform.position += Random.insideUnitSphere* shakeAmount;
    }

    public void shakeCameraAroundCenter(Transform camera, float shakeAmount)
    {
        // Rotates about the camera's own forward axis by a random 0 to shakeAmount degrees.
        camera.transform.Rotate(Vector3.forward, Random.value * shakeAmount);
    }
}
