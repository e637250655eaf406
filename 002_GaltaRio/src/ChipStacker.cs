using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs in edit mode so chip copies are created and stacked in the editor.
/// </summary>
[ExecuteInEditMode]
public class ChipStacker : MonoBehaviour
{
    [Range(1f, 50f)]
    [SerializeField]
    [Tooltip("Dont change this in runtime, the result may differ due to different aspect ratios")]
    private int TotalChipCount = 1;
    [SerializeField]
    private Vector3 stackOffset = Vector3.zero;
    [SerializeField]
    private Vector3 stackingDeviation = Vector3.zero;

    [SerializeField]
    private bool m_lockItems;

    [SerializeField]
    [HideInInspector]
    private List<Transform> m_lstChips = new List<Transform>();

    [SerializeField]
    private Transform m_baseChip;

    int currentChipCount;

    bool m_sliderValueReceived;

    // in percentage
    // 0 means nothing, 1 means all are visibile
    [SerializeField]
    [Range(0f, 1f)]
    private float m_visibleFraction;


	// Use this for initialization
	void Start ()
    {
		
	}

    /// <summary>
    /// Rebuilds the chip copies only when the count changed and items are not locked.
    /// </summary>
    void UpdateEditor()
    {
        if (currentChipCount != TotalChipCount && m_baseChip != null && !m_lockItems)
        {
             // debug chip null and destroys self if changing count
            m_lstChips.RemoveAll((Transform a_chip)=> { return a_chip == null; });

            // operation to be done
            int diff = m_lstChips.Count - TotalChipCount;

            // case where chips should be removed
            if (diff > 0)
            {
                // The excess is copied out first because the list is trimmed after the objects are
                // destroyed.
                List<Transform> cachedList = m_lstChips.GetRange(TotalChipCount, m_lstChips.Count - TotalChipCount);

                // destroy each object
                foreach (Transform tr in cachedList)
                {
                    DestroyImmediate(tr.gameObject);
                }

                m_lstChips.RemoveRange(TotalChipCount, m_lstChips.Count - TotalChipCount);
            }
            else // adding operation
            {
                // count the number of copies to be made
                for (int i = 0; i < Mathf.Abs(diff); i++)
                {
                    // make a copy of the base chip and parent it to the base chip's parents
                    Transform copyChip = Instantiate(m_baseChip);
                    copyChip.name = "Chip" + m_lstChips.Count;
                    m_lstChips.Add(copyChip);
                }
            }

            StackChipsCorrectly();

            currentChipCount = m_lstChips.Count;
        }

        // Reassigning the property reapplies visibility to the current chips.
        ChipsFraction = ChipsFraction;

    }

    void StackChipsCorrectly()
    {
        Transform parent = m_baseChip.parent;

        // setting the position of the stacks 
        for (int i = 0; i < m_lstChips.Count; i++)
        {
            Transform chip = m_lstChips[i];
            chip.SetParent(parent, false);

            // Ordering the siblings by index keeps the higher chips drawn on top in UI.
            chip.SetSiblingIndex(i);

            // setting the draft position based on the base chip
            chip.position = m_baseChip.position + stackOffset * i;

            // The base chip keeps its exact position; only the copies get random jitter.
            if (i != 0)
            {
                Vector3 position = chip.position;
                for (int j = 0; j < 3; j++)
                {
                    // The range is symmetric, so each axis moves by up to the deviation in either
                    // direction.
                    position[j] += UnityEngine.Random.Range(Mathf.Abs(stackingDeviation[j]), -Mathf.Abs(stackingDeviation[j]));
                }
                chip.position = position;
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // make sure that the update message is not polluted to the main runtime
        if (!Application.isPlaying)
        {
            UpdateEditor();
        }

        if (m_sliderValueReceived && ChipsFraction != ChipsFractionValueToSet)
        {
            ChipsFraction = ChipsFractionValueToSet;
        }
    }

    public float ChipsFraction
    {
        get { return m_visibleFraction; }
        set
        {
            m_visibleFraction = value;

            int count = m_lstChips.Count;
            for (int i = 0; i < count; i++)
            {
                Transform chip = m_lstChips[i];
                // A chip is shown when i / count is at most the fraction. Example: 10 chips at
                // 0.35 show chips 0 to 3, and a fraction of 0 still shows chip 0.
                float fraction = ((float)i / (float)count);
                chip.gameObject.SetActive(fraction <= m_visibleFraction);
            }
        }
    }

    float ChipsFractionValueToSet { get; set; }

    public void OnSlidervaluechanged(UnityEngine.UI.Slider a_slider)
    {
        // we are converting slider ranges to 0 to 1
        ChipsFractionValueToSet = (a_slider.value - a_slider.minValue)/(a_slider.maxValue - a_slider.minValue);
        m_sliderValueReceived = true;
    }

}
