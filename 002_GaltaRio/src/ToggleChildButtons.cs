// Unity namespaces
using UnityEngine;
using UnityEngine.UI;

public class ToggleChildButtons : MonoBehaviour
{
    int m_iSelected;

    // Use this for initialization
    void Start()
    {
        // The loop overwrites the index for each active child, so the last active child wins. If
        // no child is active, the index stays 0.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                m_iSelected = i;
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    public void SetNextSelected()
    {
        m_iSelected++;

        // This wraps back to the first child. For example, with 3 children, index 2 becomes 3,
        // which equals the count, so it resets to 0.
        if (m_iSelected == transform.childCount)
        {
            m_iSelected = 0;
        }

        UpdateSelection();
    }

    void UpdateSelection()
    {
        // Exactly one child ends up active, and all others are deactivated.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == m_iSelected)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
