/*
 * Downloads an image from a URL typed into a text field, using the required DownloadableImage
 * component. It shows the texture once the callback delivers it, or else a placeholder that adds
 * "loading" while a download runs.
 */
using GaltaRio.ToolBox.Services;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Testing
{
    [RequireComponent(typeof(DownloadableImage))]
    public class DownloadableImageTest : MonoBehaviour
    {

        private Texture2D m_texture;

        public string URL = string.Empty;

        DownloadableImage m_downloadableImage;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnGUI()
        {

            URL = GUILayout.TextField(URL);
            if (GUILayout.Button("Download"))
            {
                // The component is fetched on the first press. Until then m_downloadableImage is
                // null, which the placeholder label checks for.
                m_downloadableImage = GetComponent<DownloadableImage>();
                m_downloadableImage.URL = URL;
                // The callback only stores the texture, and the next OnGUI pass draws it in place
                // of the placeholder.
                m_downloadableImage.StartDownload((a_texture) => {
                    m_texture = a_texture;
                });
            }


            if (m_texture != null)
            {
                GUILayout.Label(m_texture);
            }
            else
            {
                GUILayout.Label("No downloaded yet.." + (m_downloadableImage != null && m_downloadableImage.IsDataBeingDownloaded ? "loading" : string.Empty));
            }

        }
    }
}
