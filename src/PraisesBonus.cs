/*
 * Serializable integer bonus values for praise tiers, in two field sets, the public one adding a
 * portal bonus.
 */
using UnityEngine;

[System.Serializable]
internal struct PraisesBonousOnMultiplyer
{
    public int awesome;
    public int holyShit;
    public int godLike;
}

[System.Serializable]
public struct PraisesBonus
{
    public int awesome;
    public int holyShit;
    public int godLike;
    public int portal;
}
