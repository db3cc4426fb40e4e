/*
 * Groups the praise thresholds and the praise bonus rewards in one serializable object, so Unity
 * stores these values and shows them nested, under their header sections, in the inspector of
 * whichever component holds a field of this type.
 */
using UnityEngine;

[System.Serializable]
public class PraiseSettings {

    [Header("Praises Rewards")]
    public PraisesBonus praisesBonus;

    [Header("Holy Shit Settings")]

    [Tooltip("How much proximity is needed for this praise?")]
    public float proximityAmountForHolyShit = 0.85f;

    [Tooltip("How much speed is needed for this praise?")]
    public float speedForholyShit = 0.6f;

    [Header("Awesome Settings")]

    [Tooltip("How much proximity is needed for this praise?")]
    public float distanceToNearestObstacle = 0.99f;

    [Tooltip("How much speed is needed for this praise?")]
    public float speedForAwesome = 0.6f;

    [Header("Godlike Settings")]

    [Tooltip("How much proximity is needed for this praise?")]
    public float proximityAmountForGodlike = 0.9f;

    [Tooltip("How much speed is needed for this praise?")]
    public float speedForGodlike = 0.6f;

    /// <summary>
    /// Only the Godlike section has a third threshold besides proximity and speed.
    /// </summary>
    [Tooltip("How much surround-obstacles-percent is needed for this praise?")]
    public float surroundObstaclesPercentForPraise = 0.8f;

}
