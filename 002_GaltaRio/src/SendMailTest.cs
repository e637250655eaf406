/*
 * Debug GUI that edits the body in a text area and, on button press, passes recipient, subject,
 * body and cc to Misc.MailTo.
 */
using UnityEngine;

public class SendMailTest : MonoBehaviour
{
	[SerializeField] string m_to = string.Empty;
	[SerializeField] string m_subject = string.Empty;
	[SerializeField] string m_cc = string.Empty;
	[SerializeField] string m_body = string.Empty;

	private void OnGUI()
	{
		m_body = GUILayout.TextArea(m_body);

		if (GUILayout.Button("Send email"))
		{
			GaltaRio.ToolBox.Misc.MailTo(m_to, m_subject, m_body, m_cc);
		}
	}
}
