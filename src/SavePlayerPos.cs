/*
 * While the player state is Flying, records the main camera's position every savingPeriod seconds
 * into a static stack capped at stackSize, which other code reads through positionStack.
 */
using UnityEngine;

public class SavePlayerPos : MonoBehaviour
{
    [SerializeField]
    [Tooltip("How many positons should it save.")]
    private int stackSize;

    [SerializeField]
    [Tooltip("How often should the posiition be saved. ")]
    private float savingPeriod;

    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        // The static stack exists only after Start, and each instance that starts replaces it.
        positionStack = new LimitedSizeStack<Vector3>(stackSize);
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            ManageFlyingState();
        }
    }

    private void ManageFlyingState()
    {
        timer += Time.deltaTime;

        if(timer >= savingPeriod)
        {
            // Resetting to zero drops leftover time, so with a 0.5 period and a frame at 0.52, the
            // next save comes 0.5 after that frame.
            timer = 0.0f;
            Vector3 cameraPosition = CameraManager.singelton.mainCamera.mainCameraReference.gameObject.transform.position;

            positionStack.Push(cameraPosition);
        }
    }

    public static LimitedSizeStack<Vector3> positionStack;
}
