/*
 * Calls GuiController.SwitchPlayButtonText as soon as the component is enabled and again every 10
 * seconds while it stays enabled. SetGuiController must be called before the first OnEnable,
 * because OnEnable uses the reference.
 */
using UnityEngine;

public class ChangePlayText : MonoBehaviour
{
    GuiController guiControllerScript;

    float timer;
    float timerDefault = 10f;

    internal void SetGuiController(GuiController guiController)
    {
        guiControllerScript = guiController;
    }

    private void OnEnable()
    {
        timer = timerDefault;
        guiControllerScript.SwitchPlayButtonText();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            timer = timerDefault;
            guiControllerScript.SwitchPlayButtonText();
        }
    }
}
