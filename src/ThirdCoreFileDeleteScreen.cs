/*
 * Handles the screen for deleting a core file. The file shortcut opens a confirmation window, and
 * No or Close hides it. Yes starts a timed sequence that shows the delete window, obscures the
 * screen while the shortcut is hidden, then switches to the missing-file screen with a humming
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdCoreFileDeleteScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject deleteShortcut;

    [SerializeField]
    private GameObject confirmWindow;

    [SerializeField]
    private GameObject deleteWindow;

    private void OnButtonPress(GameObject button)
    {
        switch (button.name)
        {
            case "corefile_delete":
                confirmWindow.SetActive(true);
                break;
            case "YesButton":
                confirmWindow.SetActive(false);
                // The shortcut's collider is disabled at once, so it can't be pressed again during
                // the 2.5 seconds before it is hidden.
                deleteShortcut.GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(DeleteSequence());
                break;            
            case "Close":
            case "NoButton":
                confirmWindow.SetActive(false);
                break;
        }
    }

    private void OnAutoScrollComplete()
    {
        deleteWindow.SetActive(false);
    }

    private IEnumerator DeleteSequence()
    {
        deleteWindow.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        ScreenEffects.instance.StartScreenObscure();

        deleteShortcut.SetActive(false);

        AudioController.Instance.PlaySound("tvglitch");

        yield return new WaitForSeconds(1f);

        ScreenEffects.instance.EndScreenObscure();

        ScreenSwitcher.instance.SwitchToScreen("CoreFileMissing");

        AudioController.Instance.CrossFadeLoop("hum", 1f, 0.5f, 1f);
    }
}
