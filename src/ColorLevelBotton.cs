/*
 * Fades a mesh in as the main camera comes down toward it. Each frame, the camera's height above
 * the object sets the alpha of a level-bound material through a curve. The renderer is turned off
 * once the camera is at least startingDistanceToAppear above it. A static field keeps the first
 * instance.
 */
using UnityEngine;


public class ColorLevelBotton : MonoBehaviour
{

    public static ColorLevelBotton singelton;


    [SerializeField]
    private Material levelBoundMaterial;
    [SerializeField]
    private float transparency;

    [SerializeField]
    private float startingDistanceToAppear;
    [SerializeField]
    private AnimationCurve fadeInOut;

    // Use this for initialization
    void Awake()
    {
        // A second instance removes only this component, not its GameObject.
        if (singelton == null)
        {
            singelton = this;
        }
        else
        {
            Destroy(this);
        }


    }

    // Update is called once per frame
    void Update()
    {
        float inverseUIDistanceToPlayer = calcuateDistanceToPlayerInInverse();
        ManageAlpha(inverseUIDistanceToPlayer);
    }

    public void ColoriseLevelBotton(Color colorToUse)
    {
        // Sets alpha to 1, which the next Update replaces while the renderer is shown.
        levelBoundMaterial.color = new Color(colorToUse.r, colorToUse.g, colorToUse.b, 1f);

    }

    /// <summary>
    /// A height of 5 with startingDistanceToAppear 10 gives 0.5, and a camera at or below the
    /// object gives 1.
    /// </summary>
    private float calcuateDistanceToPlayerInInverse()
    {
        float playerPosY = Camera.main.gameObject.transform.position.y;

        float specificUIDistanceToPlayer = playerPosY - gameObject.transform.position.y;
        float inverseUIDistanceToPlayer = 1 - (Mathf.Clamp01(specificUIDistanceToPlayer / startingDistanceToAppear));

        return inverseUIDistanceToPlayer;

    }

    private void ManageAlpha(float inverseUIDistanceToPlayer)
    {
        if (inverseUIDistanceToPlayer == 0)
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;

        }
        else
        {
            gameObject.GetComponent<MeshRenderer>().enabled = true;

            float luminosityAlpha = fadeInOut.Evaluate(inverseUIDistanceToPlayer);


            float finalAlpha = Mathf.Lerp(0, transparency, luminosityAlpha);

            levelBoundMaterial.color = new Color(levelBoundMaterial.color.r, levelBoundMaterial.color.g, levelBoundMaterial.color.b, finalAlpha);
        }
    }
}
