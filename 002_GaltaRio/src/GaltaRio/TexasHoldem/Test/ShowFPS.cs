/*
 * Writes an approximate frame rate to a UI text once per second for as long as the object runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace galtaRio.TexasHoldem.Test
{
    public class ShowFPS : MonoBehaviour
    {
        [SerializeField]
        private Text text;

        // Use this for initialization
        private IEnumerator Start()
        {
            while (true)
            {
                // Uses only the last frame's time: a deltaTime of 0.02 shows "50.00".
                text.text = (1 / Time.deltaTime).ToString("0.00");

                yield return new WaitForSeconds(1f);
            }
        }
    }
}
