/*
 * Flies the player as a glider on each physics step unless the game state is Dead. FixedUpdate
 * reads the two input axes, and then Move turns them and the nose's tilt into a forward speed.
 * Move adds gravity, side and lift forces, applies pitch and yaw torque, banks and clamps this
 * transform's rotation, and pushes the summed force into every Rigidbody in rb. LateUpdate records
 * the widest speed range seen across rb. A collision while Flying calls Die, which loosens the
 * body parts.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[DisallowMultipleComponent]
public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several instances exist, Singleton returns the last one to wake.
    /// </summary>
    static PlayerMovement singleton;

    [Header("Speed Settings:")]
    [Tooltip("Der Faktor, mit der der currentSpeed basierend auf der Neigung zum Boden steigt oder fällt.")]
    [SerializeField]
    private TwoDirectionalFloat acceleration;

    [Tooltip("Faktor, mit dem die Geschwindigkeit konstant abnimmt, unabhängig von der Lage des Players im Raum.")]
    [SerializeField]
    private float dragConstant;

    [Tooltip("Aktuelle Vorwärtsgeschwindigkeit des Players.")]
    public float currentSpeed;

    [Tooltip("Minimale und Maximale Vorwärtsgeschwindigkeit des Spielers.")]
    public Limits forwardSpeedLimits;

    [Header("Rotation Settings:")]
    [Tooltip("Parameter für Pitch-Input.")]
    [SerializeField]
    private PitchStruct pitch;

    [Tooltip("Parameter für Yaw-Input.")]
    [SerializeField]
    private YawStruct yaw;

    [Header("Gravity Settings:")]
    [Tooltip("Gravitation, die auf den Player wirkt.")]
    [SerializeField]
    private float gravity;

    /// <summary>
    /// Floor on the gravity share, so even at top forward speed at least this fraction still pulls
    /// down.
    /// </summary>
    [Tooltip("Anteil der Gravitation der mindestens auf den Player wirkt, abhängig von der Geschwindigkeit.")]
    [SerializeField]
    [Range(0, 1)]
    private float minGravityPercentage;

    [Header("Other Settings:")]

    [Tooltip("The body parts of the player. Used for player death.")]
    [SerializeField]
    private GameObject bodyParts;

    //Private floats needed to calculate rotation dynamically.
    public float horizontalInput;
    public float verticalInput;

    public Rigidbody[] rb;

    [System.Serializable]
    public struct Limits
    {
        [Tooltip("Wert für Minimum.")]
        public float min;

        [Tooltip("Wert für Maximum.")]
        public float max;
    }

    [System.Serializable]
    [SerializeField]
    struct TwoDirectionalFloat
    {
        [Tooltip("Wert für Up-Richtung.")]
        public float up;
        [Tooltip("Wert für Down-Richtung.")]
        public float down;
    }

    [System.Serializable]
    [SerializeField]
    struct PitchStruct
    {
        [Tooltip("Kraft, mit der der Player um die X-Achse rotiert.")]
        public TwoDirectionalFloat torque;
        [Tooltip("Kraft die senkrecht zum Torque wirkt.")]
        public float sideForce;
        [Tooltip("Maximale Rotation des Players um die X-Achse.")]
        public float maxRotation;
    }

    [System.Serializable]
    [SerializeField]
    struct YawStruct
    {
        [Tooltip("Kraft, mit der der Player um die Y-Achse rotiert.")]
        public float torque;
        [Tooltip("Kraft die senkrecht zum Torque wirkt.")]
        public float sideForce;
        [Tooltip("Maximale Rotation des Players um die X-Achse.")]
        public float maxRotation;
    }

    [System.Serializable]
    public struct velocityRange
    {
        [Tooltip("Der Echte Min Wert von Velocity in der Runtime.")]
        public float velocityMin;

        [Tooltip("Der Echte Max Wert von Velocity in der Runtime.")]
        public float velocityMax;
    }

    public velocityRange currentVelocityRange;

    public static PlayerMovement Singleton
    {
        get
        {
            return singleton;
        }
    }

    void Awake()
    {
        singleton = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        // While Dead, no input is read and no force is added, so the bodies move on physics alone.
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
        {
            return;
        }
        GetInput();
        Move();
    }

    void LateUpdate()
    {
        foreach (Rigidbody v in rb)
        {
            currentVelocityRange = setSpeedMinAndMax(v.velocity, currentVelocityRange);
        }
    }

    void OnCollisionEnter()
    {
        // Collisions only kill while the state is Flying.
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            Die();
        }
    }

    //Getting the Input.
    void GetInput()
    {
        // Each raw axis is scaled by the user's sensitivity and made negative when that axis is
        // set to inverted.
        horizontalInput = Input.GetAxis("Horizontal") * SettingsManager.xAxisSensibility * (SettingsManager.xAxisInverted ? -1 : 1);
        verticalInput = Input.GetAxis("Vertical") * SettingsManager.yAxisSensibility * (SettingsManager.yAxisInverted ? -1 : 1);
    }

    //Runtime Funktionalität der PlayerMovement.
    void Move()
    {
        Vector3 totalForce = Vector3.zero;

        //Add Gravitation.
        Vector3 gForce = Vector3.down * gravity * Mathf.Clamp01(minGravityPercentage + Mathf.InverseLerp(forwardSpeedLimits.max, forwardSpeedLimits.min, currentSpeed));
        // The gravity share is InverseLerp from max to min speed, which gives 1 at minimum speed
        // and 0 at maximum, plus minGravityPercentage, capped at 1. With limits 10 and 50, speed
        // 30 and 0.2, it comes to 0.5 + 0.2 = 0.7 of gravity.
        totalForce += gForce;

        //Add Dot Product für die Beschleunigung.
        float dot = Vector3.Dot(Vector3.up, transform.forward) * -1;
        // dot is positive when the nose points below the horizon, so diving adds acceleration.down
        // times dot, while climbing adds acceleration.up times a negative dot.
        if (dot > 0)
        {
            currentSpeed += acceleration.down * dot;
        }
        else
        {
            currentSpeed += acceleration.up * dot;
        }

        //add Constant Drag    
        currentSpeed -= dragConstant;
        // The clamp comes after drag and acceleration, so speed never leaves forwardSpeedLimits.
        currentSpeed = Mathf.Clamp(currentSpeed, forwardSpeedLimits.min, forwardSpeedLimits.max);

        //Calc Force in remote forward direction.
        Vector3 forwardForce = transform.forward * currentSpeed;
        totalForce += forwardForce;

        //Add Side Force    
        Vector3 sideForce = transform.right * yaw.sideForce * horizontalInput;
        totalForce += sideForce;

        //Add Up and Down Force    
        Vector3 upForce = transform.up * pitch.sideForce * verticalInput;
        totalForce += upForce;



        //Modulate Pitch Force based on Up or Down Input.
        if (verticalInput > 0)
        {
            // Positive vertical input uses torque.down, and zero or negative input uses torque.up.
            // The sign of the input sets the turn direction.
            foreach (Rigidbody t in rb)
            {
                t.AddTorque(transform.right * verticalInput * pitch.torque.down);
            }
        }
        else
        {
            foreach (Rigidbody t in rb)
            {
                t.AddTorque(transform.right * verticalInput * pitch.torque.up);
            }
        }

        //Yaw Rotation.
        //Yaw Torque.
        foreach (Rigidbody t in rb)
        {
            // Yaw turns about world up, not the player's own up axis.
            t.AddTorque(Vector3.up * horizontalInput * yaw.torque);
        }

        //Yaw Rotation Smoothing.
        float zRotationTarget = yaw.maxRotation * horizontalInput * -1;
        // The target roll leans against the input: full right input with maxRotation 30 gives -30
        // degrees on z, while x and y stay as they are.
        Vector3 rot = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, zRotationTarget);
        // Each step, Slerp moves 3 * Time.deltaTime of the way toward the target. Inside
        // FixedUpdate that time is the fixed step, so the default 0.02 gives 0.06.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), 3 * Time.deltaTime);

        //Limit Rotation.
        if (transform.localRotation.eulerAngles.x > pitch.maxRotation)
        {
            // Nose-down angles up to 20 degrees past pitch.maxRotation snap back to it. With max
            // 60, an angle of 70 becomes 60, while 85 is left alone.
            if (transform.localRotation.eulerAngles.x < pitch.maxRotation + 20)
            {
                transform.localRotation = Quaternion.Euler(pitch.maxRotation, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);
            }
        }

        if (transform.localRotation.eulerAngles.x < 360 - pitch.maxRotation)
        {
            // This mirrors the check above for nose-up angles near 360: with max 60, anything
            // between 280 and 300 snaps to 300.
            if (transform.localRotation.eulerAngles.x > (360 - pitch.maxRotation - 20))
            {
                transform.localRotation = Quaternion.Euler(360 - pitch.maxRotation, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);
            }
        }

        //Add Force.
        foreach (Rigidbody t in rb)
        {
            // Every body gets the same summed force once per step, after the rotation changes
            // above.
            t.AddForce(totalForce);
        }
    }

    public void Die()
    {
        LocalGameManager.Singleton.OnPlayerDeath();

        // Enumerating a Transform yields only its direct children, so each of those gets its own
        // Rigidbody and falls freely.
        foreach (Transform body in bodyParts.transform)
        {
            body.gameObject.AddComponent<Rigidbody>();
        }

        // Unparenting leaves the pieces in the world on their own, and the whole group is
        // destroyed seven seconds later.
        bodyParts.transform.parent = null;
        Destroy(bodyParts, 7);
    }

    public void SetPlayerRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
        foreach (Rigidbody t in rb)
        {
            t.rotation = rotation;
        }
    }

    //Chehckt Min und Max Wert von der Velocity.
    public velocityRange setSpeedMinAndMax(Vector3 velocity, velocityRange vrIn)
    {
        float currentVel = velocity.magnitude;
        // This works on a copy of the struct, so the caller must store the returned value, as
        // LateUpdate does.
        velocityRange newVRange = vrIn;

        if (currentVel < vrIn.velocityMin)
        {
            newVRange.velocityMin = currentVel;
        }

        if (currentVel > vrIn.velocityMax)
        {
            newVRange.velocityMax = currentVel;
        }

        return newVRange;
    }


}
