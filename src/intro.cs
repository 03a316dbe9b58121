/*
 * Loads the scene named by cena, or opens a fixed web page in the browser.
 */
using UnityEngine;

public class intro : MonoBehaviour {

    /// <summary>
    /// Scene name handed to Application.LoadLevel, set in the Unity Inspector.
    /// </summary>
    public string cena;

    public void chamarjogo()
    {
        Application.LoadLevel(cena);
    }

    public void chamarsite()
    {
        Application.OpenURL("https://studio.example/");
    }
}
