/*
 * Plays the menu select and confirm sounds when the EventSystem selects or submits this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonSoundHandler : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    public void OnSelect(BaseEventData b)
    {
        // Returns without sound when no AudioManager_02 instance exists, so buttons still work in
        // scenes without one.
        if (AudioManager_02.Singleton == null) { return; }
        AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.buttonSelect, AudioManager_02.Singleton.menuButtonAudioSource, 1f, 1f);
    }

    public void OnSubmit(BaseEventData b)
    {
        if (AudioManager_02.Singleton == null) { return; }
        AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.buttonConfirm, AudioManager_02.Singleton.menuButtonAudioSource, 1f, 1f);
    }
}
