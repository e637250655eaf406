// Stand-in for the Photon client library's base layer (ExitGames.Client.Photon): the peer, its
// status codes, events, operation responses and Hashtable. The peer does not open a socket: it
// reaches the in-process game server registered under the address it is given (InProcessServers).
using System;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Udp,
		Tcp,
	}

	public enum DebugLevel : byte
	{
		ERROR,
		WARNING,
	}

	public enum StatusCode
	{
		Connect,
		Disconnect,
		Exception,
		ExceptionOnConnect,
		ExceptionOnReceive,
		SendError,
		TimeoutDisconnect,
		DisconnectByServerTimeout,
		DisconnectByServerUserLimit,
		DisconnectByServerLogic,
		EncryptionEstablished,
		EncryptionFailedToEstablish,
	}

	/// <summary>Property table; reading a missing key gives null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object l_value; return TryGetValue(key, out l_value) ? l_value : null; }
			set { base[key] = value; }
		}

		public Hashtable() { }
		public Hashtable(IDictionary<object, object> a_source) : base(a_source) { }
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object l_value; return Parameters.TryGetValue(key, out l_value) ? l_value : null; }
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object l_value; return Parameters.TryGetValue(key, out l_value) ? l_value : null; }
		}

		public string ToStringFull()
		{
			StringBuilder l_text = new StringBuilder();
			l_text.AppendFormat("OperationResponse {0}: ReturnCode: {1} ({2}).", OperationCode, ReturnCode, DebugMessage);
			foreach (var l_pair in Parameters)
			{
				l_text.AppendFormat(" {0}={1}", l_pair.Key, l_pair.Value);
			}
			return l_text.ToString();
		}
	}

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	/// <summary>
	/// The server side of in-process connections; the game-server stand-in implements it.
	/// </summary>
	public interface IInProcessServer
	{
		void OnConnect(ServerConnection a_connection);
		void OnOperation(ServerConnection a_connection, byte a_operationCode, Dictionary<byte, object> a_parameters);
		void OnDisconnect(ServerConnection a_connection);
		/// <summary>Called from each peer's Service, so the server runs with its clients.</summary>
		void Service();
	}

	/// <summary>Servers by the address clients are given ("host:port").</summary>
	public static class InProcessServers
	{
		private static readonly Dictionary<string, IInProcessServer> s_servers = new Dictionary<string, IInProcessServer>(StringComparer.OrdinalIgnoreCase);

		public static void Register(string a_address, IInProcessServer a_server) { lock (s_servers) { s_servers[a_address] = a_server; } }
		public static void Unregister(string a_address) { lock (s_servers) { s_servers.Remove(a_address); } }

		public static IInProcessServer Find(string a_address)
		{
			if (string.IsNullOrEmpty(a_address))
			{
				return null;
			}
			lock (s_servers)
			{
				IInProcessServer l_server;
				return s_servers.TryGetValue(a_address, out l_server) ? l_server : null;
			}
		}
	}

	/// <summary>One client connection as the server sees it.</summary>
	public class ServerConnection
	{
		internal PhotonPeer m_peer;
		public object UserData;
		public string Address { get; internal set; }
		public bool IsConnected { get { return m_peer != null && m_peer.m_connection == this; } }

		public void SendResponse(byte a_operationCode, short a_returnCode, string a_debugMessage, Dictionary<byte, object> a_parameters = null)
		{
			var l_response = new OperationResponse { OperationCode = a_operationCode, ReturnCode = a_returnCode, DebugMessage = a_debugMessage };
			if (a_parameters != null)
			{
				l_response.Parameters = a_parameters;
			}
			if (IsConnected)
			{
				m_peer.Enqueue(() => m_peer.m_listener.OnOperationResponse(l_response));
			}
		}

		public void SendEvent(byte a_code, Dictionary<byte, object> a_parameters)
		{
			var l_event = new EventData { Code = a_code, Parameters = a_parameters };
			if (IsConnected)
			{
				m_peer.Enqueue(() => m_peer.m_listener.OnEvent(l_event));
			}
		}

		/// <summary>Closes the connection from the server side; the client sees the reason, then Disconnect.</summary>
		public void Disconnect(StatusCode a_reason)
		{
			if (!IsConnected)
			{
				return;
			}
			PhotonPeer l_peer = m_peer;
			l_peer.m_connection = null;
			l_peer.Enqueue(() => l_peer.m_listener.OnStatusChanged(a_reason));
			l_peer.Enqueue(() => l_peer.m_listener.OnStatusChanged(StatusCode.Disconnect));
		}
	}

	public class PhotonPeer
	{
		internal readonly IPhotonPeerListener m_listener;
		internal ServerConnection m_connection;
		private IInProcessServer m_server;
		private readonly Queue<Action> m_incoming = new Queue<Action>();

		public bool TrafficStatsEnabled { get; set; }
		public bool IsConnected { get { return m_connection != null; } }

		public PhotonPeer(IPhotonPeerListener a_listener, ConnectionProtocol a_protocol)
		{
			m_listener = a_listener;
		}

		internal void Enqueue(Action a_action)
		{
			lock (m_incoming)
			{
				m_incoming.Enqueue(a_action);
			}
		}

		/// <summary>Connects to the server at the address; the result arrives as a status in Service.</summary>
		public virtual bool Connect(string a_serverAddress, string a_appId)
		{
			if (m_connection != null)
			{
				return false;
			}
			m_server = InProcessServers.Find(a_serverAddress);
			if (m_server == null)
			{
				m_listener.DebugReturn(DebugLevel.ERROR, "No server answers at " + a_serverAddress);
				Enqueue(() => m_listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
				return true;
			}
			m_connection = new ServerConnection { m_peer = this, Address = a_serverAddress };
			Enqueue(() => m_listener.OnStatusChanged(StatusCode.Connect));
			m_server.OnConnect(m_connection);
			return true;
		}

		/// <summary>Client-side close; reported at once, as no answer is awaited.</summary>
		public virtual void Disconnect()
		{
			ServerConnection l_connection = m_connection;
			if (l_connection == null)
			{
				return;
			}
			m_connection = null;
			lock (m_incoming)
			{
				m_incoming.Clear();
			}
			m_server.OnDisconnect(l_connection);
			m_listener.OnStatusChanged(StatusCode.Disconnect);
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			ServerConnection l_connection = m_connection;
			if (l_connection == null)
			{
				return false;
			}
			m_server.OnOperation(l_connection, customOpCode, customOpParameters ?? new Dictionary<byte, object>());
			return true;
		}

		/// <summary>Runs the server, then delivers what has arrived, in order.</summary>
		public virtual void Service()
		{
			if (m_server != null)
			{
				m_server.Service();
			}
			while (true)
			{
				Action l_next;
				lock (m_incoming)
				{
					if (m_incoming.Count == 0)
					{
						break;
					}
					l_next = m_incoming.Dequeue();
				}
				l_next();
			}
		}
	}
}
