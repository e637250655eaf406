/*
 * Shows exactly one child of this transform, chosen by an index set in the Inspector or through
 * SetChildSwitcherIndex, and hides all the others.
 */
using GaltaRio.ToolBox.Framework;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.Utilities.UI
{
    public class ChildSwitcher : MonoBehaviour
    {
        #region - Members -

        /// <summary>
        /// Filled once from the current children; children added later are not tracked.
        /// </summary>
        List<GameObject> Childs;


        [Tooltip("Players Online")]
        [SerializeField]
        private int ChildIndexToSwitch;
        
        #endregion

        #region - Methods -

        void Awake()
        {
            Init();
            UpdateValue();
        }

        void Init()
        {
            int iChildCount = transform.childCount;

            Childs = new List<GameObject>();
            for (int i = 0; i < iChildCount; i++)
            {
                Childs.Add(transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Builds the child list itself if called before Awake has run.
        /// </summary>
        public void SetChildSwitcherIndex(int index)
        {
            if (Childs == null)
            {
                Init();
            }

            ChildIndexToSwitch = index;
            UpdateValue();
        }

        /// <summary>
        /// An index at or past the child count changes nothing, so the current child stays visible.
        /// </summary>
        public void UpdateValue()
        {
            if (ChildIndexToSwitch < Childs.Count)
            {
                for(int i=0; i < Childs.Count; i++)
                {
                    Childs[i].SetActive(false);
                }
                Childs[ChildIndexToSwitch].SetActive(true);
            }
        }
        #endregion
    }
}
