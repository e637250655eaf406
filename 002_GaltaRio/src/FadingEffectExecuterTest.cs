/*
 * Two immediate-mode buttons fade a FadingEffectExecuter in or out by calling SetVisible with true
 * or false.
 */
using UnityEngine;

public class FadingEffectExecuterTest : MonoBehaviour
{
    FadingEffectExecuter executer;

    // Use this for initialization
    void Start()
    {
        // The executer is fetched once here, and both buttons use it, so a FadingEffectExecuter
        // must sit on the same GameObject.
        executer = GetComponent<FadingEffectExecuter>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(50, 50, 100, 50), "Fade In"))
        {
            executer.SetVisible(true);
        }
        if (GUI.Button(new Rect(50, 150, 100, 50), "Fade Out"))
        {
            executer.SetVisible(false);
        }
    }
}
