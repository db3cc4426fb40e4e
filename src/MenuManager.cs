/*
 * Switches the main menu between its button layer and the gallery, and whenever the button layer
 * appears puts both the event-system selection and the underline on the play button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuManager : MonoBehaviour
{
    public GameObject bPlay;
    public GameObject bCollection;
    public GameObject bSettings;
    public GameObject bQuit;
    
    public GameObject gallery;
    public GameObject buttonsparent;

    private void OnEnable()
    {
        // The underline is switched on by calling its handler directly, alongside setting the
        // selection.
        bPlay.GetComponent<UnderlineOnSelect>().OnSelect(new BaseEventData(EventSystem.current));
        EventSystem.current.SetSelectedGameObject(bPlay);
    }


    public void OpenGallery()
    {
        gallery.SetActive(true);
        buttonsparent.SetActive(false);
    }

    public void BackToBaseLayer()
    {
        gallery.SetActive(false);
        buttonsparent.SetActive(true);

        bPlay.GetComponent<UnderlineOnSelect>().OnSelect(new BaseEventData(EventSystem.current));
        EventSystem.current.SetSelectedGameObject(bPlay);
    }

    public void Quit()
    {
        GlobalGameManager.Quit();
    }
}
