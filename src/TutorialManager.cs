/*
 * Shows at most one tutorial panel at a time under a shared canvas, switched by public calls such
 * as FirstCrash, HowTo and BackToGame that come from other scripts, including TutFirstCrash and
 * TutHowTo. Every switch is followed by a save.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private enum TutState { None, FirstCrash, HowTo, Portals };

    private TutState state;

    #region Tutorial Instances
    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    private GameObject firstCrash;

    [SerializeField]
    private GameObject howToSuperfly;

    [SerializeField]
    private GameObject portals;

    #endregion

    #region STATIC_REFERENCE

    private static TutorialManager singleton;

    public static TutorialManager Singleton
    {
        get
        {
            return singleton;
        }
    }

    private void Awake()
    {
        // Keeps the first instance; any later one destroys its whole GameObject.
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion

    /// <summary>
    /// None only hides the canvas and leaves each panel's own active flag as it was; every other
    /// state sets all three panels, so exactly one is active. GlobalGameManager.Save runs after
    /// every switch, None included.
    /// </summary>
    private void SwitchState(TutState newState)
    {
        switch (newState)
        {
            case TutState.None:
                canvas.SetActive(false);
                break;
            case TutState.FirstCrash:
                canvas.SetActive(true);
                firstCrash.SetActive(true);
                howToSuperfly.SetActive(false);
                portals.SetActive(false);
                break;
            case TutState.HowTo:
                canvas.SetActive(true);
                firstCrash.SetActive(false);
                howToSuperfly.SetActive(true);
                portals.SetActive(false);
                break;
            case TutState.Portals:
                canvas.SetActive(true);
                firstCrash.SetActive(false);
                howToSuperfly.SetActive(false);
                portals.SetActive(true);
                break;
        }
        GlobalGameManager.Save();
    }

    public void FirstCrash()
    {
        SwitchState(TutState.FirstCrash);
    }

    public void HowTo()
    {
        SwitchState(TutState.HowTo);
    }

    public void Portals()
    {
        SwitchState(TutState.Portals);
    }

    public void BackToGame()
    {
        SwitchState(TutState.None);
    }
}
