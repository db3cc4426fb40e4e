/*
 * Fills a Dropdown with "width x height" entries from Screen.resolutions and preselects the entry
 * matching the current screen size. Option indices equal indices into availableResolutions. When
 * the user picks an entry, SetNewResolution looks it up by the dropdown value. It applies the
 * entry only when its size differs from the current one, and keeps the fullscreen mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class ResolutionSetting : MonoBehaviour 
{
    private Dropdown dropMenu;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<int> onValueChangedAction;
    private Resolution[] availableResolutions;
    int currentValue = 0;

    /// <summary>
    /// Relies on Awake having created onValueChangedAction and dropMenu, which Unity runs before
    /// OnEnable.
    /// </summary>
    private void OnEnable()
    {
        dropMenu.onValueChanged.AddListener(onValueChangedAction);
    }

    private void OnDisable()
    {
        dropMenu.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void Awake()
    {
        dropMenu = GetComponent<Dropdown>();
        onValueChangedAction = delegate { SetNewResolution(); };
        // Cached here, so the list built below and SetNewResolution index the same array.
        availableResolutions = Screen.resolutions;
        List<Dropdown.OptionData> resolutionList = new List<Dropdown.OptionData>();

        int index = 0;
        // Stays 0 when no entry matches the current size. If several entries share the size, for
        // example at different refresh rates, the last one wins.
        int resolutionIndex = index;
        for(int i =0; i < availableResolutions.Length;++i)
        {
            Resolution curRes = availableResolutions[i];
            string resName = curRes.width.ToString() + " x " + curRes.height.ToString();

            Dropdown.OptionData curOption = new Dropdown.OptionData();
            curOption.text = resName;
            resolutionList.Add(curOption);

            if (curRes.height == Screen.currentResolution.height)
            {
                if (curRes.width == Screen.currentResolution.width)
                {
                    resolutionIndex = index;
                }
            }
            index++;
        }
        dropMenu.options = resolutionList;
        // Set in Awake, before OnEnable adds the listener, so preselecting does not change the
        // resolution.
        dropMenu.value = resolutionIndex;
        dropMenu.RefreshShownValue();
    }

    private void SetNewResolution()
    {
        Resolution newRes = availableResolutions[dropMenu.value];
        // Picking an entry of the same size as the current one makes no SetResolution call.
        if (newRes.width != Screen.currentResolution.width || newRes.height != Screen.currentResolution.height)
        {
            Screen.SetResolution(newRes.width, newRes.height, Screen.fullScreen);
        }
    }
}
