/*
 * Other threads push messages under a lock, and Update on the main thread drains the queue each
 * frame and delivers each message with SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox.Framework
{
	/// <summary>
	/// Calls a method by name on a named GameObject from the frame loop; messages may be pushed
	/// from any thread.
	/// </summary>
	public class MessageQueue : SingletonBehaviour<MessageQueue>
	{
		private class Message
		{
			public string m_gameObjectName;
			public string m_methodName;
			public object m_arg;
		}

		private readonly Queue<Message> m_messages = new Queue<Message>();

		public void pushMessage(string a_gameObjectName, string a_methodName, object a_arg)
		{
			lock (m_messages)
			{
				m_messages.Enqueue(new Message { m_gameObjectName = a_gameObjectName, m_methodName = a_methodName, m_arg = a_arg });
			}
		}

		private void Update()
		{
			while (true)
			{
				Message l_message;
				lock (m_messages)
				{
					if (m_messages.Count == 0)
					{
						// The lock is held only to take one message, so handlers may push new
						// ones, which are delivered in the same frame because the loop runs until
						// the queue is empty.
						return;
					}
					l_message = m_messages.Dequeue();
				}
				GameObject l_target = GameObject.Find(l_message.m_gameObjectName);
				if (l_target == null)
				{
					// A target that isn't found, including an inactive one since GameObject.Find
					// skips those, is logged and its message dropped.
					Debug.LogWarning("MessageQueue: no object named " + l_message.m_gameObjectName);
				}
				else if (l_message.m_arg == null)
				{
					// A null argument uses the overload without one, so the method can take no
					// parameter.
					l_target.SendMessage(l_message.m_methodName);
				}
				else
				{
					l_target.SendMessage(l_message.m_methodName, l_message.m_arg);
				}
			}
		}
	}
}
