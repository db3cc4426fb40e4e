/*
 * Opens the bug report page in the browser when R is pressed, unless the focused scroll menu entry
 * is taking seed input.
 */
using UnityEngine;

public class UIReportBug : MonoBehaviour
{
    public HorizontalScrollMenu scroller;
    readonly string reportURL = "https://forms.example/report-bug";

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && !scroller.content[scroller.focus].enteringSeed)
        {
            reportBug();
        }
    }


    public void reportBug()
    {
        Application.OpenURL(reportURL);
    }

}
