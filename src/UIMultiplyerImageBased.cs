/*
 * Shows the score multiplier as an image. SetMultiplyer clears the placeholder and puts a new copy
 * of the 2x, 3x or 4x image prefab in it. Each frame, the placeholder is shown or hidden to match
 * the multiplier layout taken from UIManager.
 */
using UnityEngine;

public class UIMultiplyerImageBased : MonoBehaviour
{

    [SerializeField]
    private GameObject Mult2X;

    [SerializeField]
    private GameObject Mult3X;

    [SerializeField]
    private GameObject Mult4X;

    [SerializeField]
    private GameObject MultiplyerLayout;

    [SerializeField]
    private GameObject MultiplyerPlaceHolder;
    // Start is called before the first frame update
    void Start()
    {
        // These assignments overwrite whatever was set in the inspector, so the images come from
        // the styles library.
        Mult2X = UIManager.Singleton.stylesLibrary.multiplyer2x.image;
        Mult3X = UIManager.Singleton.stylesLibrary.multiplyer3x.image;
        Mult4X = UIManager.Singleton.stylesLibrary.multiplyer4x.image;

        MultiplyerLayout = UIManager.Singleton.multiplyerUI.gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        ManageMultiplyerOnAndOff();
    }

    public void CleanOldStuff()
    {
        for (int i = 0; i < MultiplyerPlaceHolder.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every child is removed.
            Destroy(MultiplyerPlaceHolder.transform.GetChild(i).gameObject);
        }
    }

    public void SetMultiplyer(int multiplyer)
    {
        ManageMultiplyerOnAndOff();

        CleanOldStuff();

        // Values other than 2, 3 or 4 leave the placeholder empty after the cleanup above.
        switch (multiplyer)
        {
            case 2:

                GameObject mult2 = Instantiate(Mult2X, MultiplyerPlaceHolder.transform);
                // The copy is moved to the placeholder's exact position instead of keeping the
                // prefab's own local offset.
                mult2.GetComponent<RectTransform>().position = MultiplyerPlaceHolder.GetComponent<RectTransform>().position;             
                break;


            case 3:
                GameObject mult3 = Instantiate(Mult3X, MultiplyerPlaceHolder.transform);
                mult3.GetComponent<RectTransform>().position = MultiplyerPlaceHolder.GetComponent<RectTransform>().position;
                break;


            case 4:
                GameObject mult4 = Instantiate(Mult4X, MultiplyerPlaceHolder.transform);
                mult4.GetComponent<RectTransform>().position = MultiplyerPlaceHolder.GetComponent<RectTransform>().position;
                break;
        }
    }


    public void ManageMultiplyerOnAndOff()
    {
        if (MultiplyerLayout.gameObject.activeSelf)
        {
            if (!MultiplyerPlaceHolder.gameObject.activeSelf)
            {
                MultiplyerPlaceHolder.gameObject.SetActive(true);
            }
        }
        else
        {
            if (MultiplyerPlaceHolder.gameObject.activeSelf)
            {
                MultiplyerPlaceHolder.gameObject.SetActive(false);
            }
        }
    }
}
