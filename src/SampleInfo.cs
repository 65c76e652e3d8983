/*
 * Draws an immediate-mode info panel made of two labels and a button that opens the documentation
 * site in the browser.
 */
using UnityEngine;
using LitJson;

public class SampleInfo : MonoBehaviour
{
    private void OnGUI()
    {
        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
        GUILayout.BeginHorizontal();
        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
        // GUILayout.Button returns true only on the event in which the click completes, so each
        // click opens the page once.
        if (GUILayout.Button("http://itween.pixelplacement.com")) Application.OpenURL("http://itween.pixelplacement.com");
        GUILayout.EndHorizontal();
    }
}
