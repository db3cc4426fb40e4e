/*
 * Keeps a dropdown and the antialiasing quality setting in step. On enable, the dropdown index is
 * set from QualitySettings.antiAliasing, with 0, 2, 4 and 8 samples mapping to indices 0 to 3. A
 * change of selection sends the matching sample count to SettingsManager. Awake must run before
 * OnEnable, because it supplies the dropdown and the delegate the listener uses.
 */
using UnityEngine;
using UnityEngine.UI;

// just make sure that we have a dropdown on the same gameobject also, but it can be on some other element aswell.
[RequireComponent(typeof(Dropdown))]
public class AntialiasingSetting : MonoBehaviour
{
    Dropdown dropMenu;
    UnityEngine.Events.UnityAction<int> onValueChangedAction;

    private void Awake()
    {
        dropMenu = GetComponent<Dropdown>();
        // The delegate is cached so OnDisable can remove the same instance; a new lambda there
        // would not match, and the listener would stay attached.
        onValueChangedAction = a => { SetAntiAliasing(); };
    }

    private void OnEnable()
    {
        
        dropMenu.onValueChanged.AddListener(onValueChangedAction);

        // Any sample count other than 0, 2, 4 or 8 leaves the dropdown at its current index.
        switch(QualitySettings.antiAliasing)
        {
            case 0:
                {
                    dropMenu.value = 0;
                    break;
                }
            case 2:
                {
                    dropMenu.value = 1;
                    break;
                }
            case 4:
                {
                    dropMenu.value = 2;
                    break;
                }
            case 8:
                {
                    dropMenu.value = 3;
                    break;
                }
        }

        
    }

    private void OnDisable()
    {
        dropMenu.onValueChanged.RemoveListener(onValueChangedAction);
    }

    void SetAntiAliasing()
    {
        // Index 2, for example, sends 4 samples; indices outside 0 to 3 change nothing.
        switch(dropMenu.value)
        {
            case 0:
                {
                    SettingsManager.Singleton.SetAntiAliasing(0);
                    break;
                }
            case 1:
                {
                    SettingsManager.Singleton.SetAntiAliasing(2);
                    break;
                }
            case 2:
                {
                    SettingsManager.Singleton.SetAntiAliasing(4);
                    break;
                }
            case 3:
                {
                    SettingsManager.Singleton.SetAntiAliasing(8);
                    break;
                }
        }
    }
}
