using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casts 16 thin boxes in a ring around referenceTransform every frame. It turns the hits into
/// closeness values and a direction for feedback effects.
/// </summary>
public class PlayerProximeter : MonoBehaviour
{
    //singleton code
    public static PlayerProximeter Singleton
    {
        get { return singleton; }
    }
    private static PlayerProximeter singleton;


    //variables
    [Tooltip("Parameter of the boxast.")]
    [SerializeField] private BoxCastParameter boxCastParameter;
    // The side length of the boxes covering the front and back of the character
    readonly Vector3 castBoxHalfExtents = new Vector3(0.05f, 0.05f, 2.25f);

    // Resolution of the obtained value, the more, the more dependent on the number of obstacles in the proximity.
    const int castResolution = 16;
    //values we want to expose to the gui and other scripts
    [HideInInspector]
    public float proximityAmount = 0;
    [HideInInspector]
    public float numberOfObsteclesInTheSurronding = 0;
    [HideInInspector]
    public float numberOfObsteclesInTheSurrondingInPrecent = 0;
    [HideInInspector]
    public float distanceToNearestObstecle = 0;
    [HideInInspector]
    //this vector gives obstecle information within the proximeter in a general direction, used for feedbacks and other effects
    [Tooltip("This Vector gives the general direction of the obstecles around the player. Used for effects and feedbacks. ")]
    public Vector3 proximityDirectionalVector = Vector3.zero;


    /// <summary>
    /// The earlier component is destroyed, not its GameObject, and the last one to wake becomes
    /// Singleton.
    /// </summary>
    void Awake()
    {
        if (singleton != null)
        {
            Destroy(singleton);
        }

        singleton = this;
    }

    // Update is called once per frame
    void Update()
    {
        BoxCastAroundPlayer();        
    }

    /// <summary>
    /// Main method. Casting boxes around the player and averaging there potential.
    /// </summary>
    private void BoxCastAroundPlayer()
    {
        // The angle between the rays that make up the circle that makes up the sphere of the proximity detection
        float spaceBetweenCastings = 360.0f / castResolution;

        // The up vector of the head
        var rayDirection = boxCastParameter.referenceTransform.up; // Make one up vector

        // The list with the castdirections
        var sphereOfDirections = new List<Vector3>();

       
        // Rotating the up vector by 22.5° (360/16) about forward gives 16 directions in the plane
        // across forward. The boxes are 0.1 wide and 4.5 long along the reference forward, so each
        // sweep also covers ground ahead of and behind the player.
        for (int i = 0; i < castResolution; i++)
        {
            // Add one of the rays in the loop
            sphereOfDirections.Add(rayDirection);

            // Change ray direction a little
            rayDirection = Quaternion.AngleAxis(spaceBetweenCastings, boxCastParameter.referenceTransform.forward) * rayDirection;
        }


        // The list of hits of the boxcasts
        var hitInformationList = new List<RaycastHit>();

        // Cast boxes in every direction according to the resolution and aggregates result in respective lists.
        foreach (var castDirection in sphereOfDirections)
        {
            RaycastHit hitInfoSphereBox;

            // A miss leaves the hit at its default with a null collider, which the later loops use
            // to skip it. Colliders already overlapping the box at the start are not reported.
            Physics.BoxCast(boxCastParameter.referenceTransform.position,
            castBoxHalfExtents,
            castDirection,
            out hitInfoSphereBox,
            boxCastParameter.referenceTransform.rotation,
            boxCastParameter.castLength,
            boxCastParameter.layerMask);

            hitInformationList.Add(hitInfoSphereBox); // Add the hit infos of the boxcasts in one list

        }

        

        float proxPotentialPerObst = 1.0f / castResolution;
        proximityAmount = 0;
        numberOfObsteclesInTheSurronding = 0;

        // Holds the largest closeness rather than a distance, so it stays 0 when nothing is hit.
        distanceToNearestObstecle = 0;

        // Go through the list of hitInformation to procut the proximityAmount 
        foreach (RaycastHit hitInfo in hitInformationList)
        {
            if (hitInfo.collider != null)
            {
                numberOfObsteclesInTheSurronding++;


                // Closeness is 1 at the origin and 0 at castLength. E.g. castLength 8 and a hit at
                // 2 gives 0.75, adding 0.75/16 ≈ 0.047 to proximityAmount. That total reaches 1
                // only if all 16 boxes touch at the origin.
                float closeness = Mathf.InverseLerp(boxCastParameter.castLength, 0, hitInfo.distance);

                updateTheNearestDistance(closeness);

                
                proximityAmount += proxPotentialPerObst * closeness;
            }
        }

        // This is a fraction from 0 to 1, so 4 hits out of 16 gives 0.25. Misses are kept in the
        // list, so the divisor is always castResolution.
        numberOfObsteclesInTheSurrondingInPrecent = numberOfObsteclesInTheSurronding / hitInformationList.Count;


        var rayVectors = calculateAllVectorsFromListOfHitInfo(hitInformationList, boxCastParameter.referenceTransform.position);

        proximityDirectionalVector = calculateSumFromListOfVectors(rayVectors); // piped hit information trough two methods to reduce int o one summed vector.             
        Debug.DrawLine(boxCastParameter.referenceTransform.position, boxCastParameter.referenceTransform.position + proximityDirectionalVector * 5f, Color.green);
    }

    public float CalculatePlayerSpeedValue()
    {
        var playerMovement = PlayerMovement.Singleton.gameObject.GetComponent<PlayerMovement>();

        // Gives 0 at or below the minimum speed and 1 at or above the maximum. InverseLerp returns
        // 0 if both limits are equal.
        return Mathf.InverseLerp(playerMovement.forwardSpeedLimits.min, playerMovement.forwardSpeedLimits.max, playerMovement.currentSpeed);
    }

    List<Vector3> calculateAllVectorsFromListOfHitInfo(List<RaycastHit> listOfRays, Vector3 pointOfOrigin)
    {

        var listOfVectors = new List<Vector3>();

        foreach (RaycastHit hitInfo in listOfRays)
        {
            if (hitInfo.collider != null)
            {
                Vector3 vectorToHit = hitInfo.point - pointOfOrigin;

                // The box reaches 2.25 along forward, so a contact point can lie farther than
                // castLength from the origin. Such points are dropped.
                if (vectorToHit.magnitude <= boxCastParameter.castLength)
                {
                    listOfVectors.Add(vectorToHit);
                }
            }
        }
        return listOfVectors;
    }


    Vector3 calculateSumFromListOfVectors(List<Vector3> listOfVectors)
    {
        // Returns the sum, so its length grows with the number of hits and their distance, and it
        // is zero when nothing was hit.
        Vector3 agregateOfVectors = Vector3.zero;

        foreach (var vector in listOfVectors)
        {
            agregateOfVectors = vector + agregateOfVectors;
        }

        return agregateOfVectors;
    }

    /// <summary>
    /// Returns the right of the Player gameObject
    /// </summary>
    /// <returns></returns>
    public Vector3 returnPlayerRightVector()
    {
        return boxCastParameter.referenceTransform.right;
    }

    private void updateTheNearestDistance(float currentDistance)
    {
        if(currentDistance > distanceToNearestObstecle)
        {
            distanceToNearestObstecle = currentDistance;
        }
    }



    [System.Serializable]
    public struct BoxCastParameter
    {
        [Tooltip("The origin of the boxes that will be casted around the player.")]
        public Transform referenceTransform;
        [Tooltip("The radius of the boxes that will be casted around the player.")]
        public float castLength;
        [Tooltip("The layer mask of the boxes cast around the player.")]
        public LayerMask layerMask;

    }
}
