/*
 * Initialises MessageBox once from an Inspector prefab, then offers buttons that show an OK or an
 * OK/Cancel box built from the public text fields and sprite.
 */
using GaltaRio.TexasHoldem.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Test
{
    public class MessageBoxTest : MonoBehaviour
    {
        [SerializeField]
        private MessageBoxUI m_prefab;

        public Sprite sprite;

        public string
            Title = string.Empty,
            MainText = string.Empty,
            LowerText = string.Empty,
            Button1Text = string.Empty,
            Button2Text = string.Empty,
            Button3Text = string.Empty;

        void Start()
        {
            // Start runs before OnGUI, so MessageBox is initialised before either button can call
            // it.
            MessageBox.Init(m_prefab, 5);
        }

        void OnGUI()
        {
            if (GUILayout.Button("ShowOk"))
            {
                MessageBox.ShowOK(Title, MainText, sprite, Button1Text, () => { }, false);
            }
            if (GUILayout.Button("ShowOkCancel"))
            {
                // The OK/Cancel box takes the first two button labels, and the callback drops its
                // response argument.
                MessageBox.ShowOKCancel(Title, MainText, sprite, Button1Text, Button2Text, a_responce => { }, false);
            }

        }

    }
}
