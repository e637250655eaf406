/*
 * Forwards each OnGUI call to a Reporter on the same GameObject, fetched once in Awake.
 */
using UnityEngine;



public class ReporterGUI : MonoBehaviour
{
    Reporter reporter;

    // Use this for initialization
    void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }

}
