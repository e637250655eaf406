// Stand-in for the Photon client library's load-balancing layer (ExitGames.Client.Photon.LoadBalancing):
// LoadBalancingClient with its master-server and game-server steps, rooms, players, lobbies and the
// codes the game uses. The code numbers are this stand-in's own; the game-server stand-in
// (GameServer.cs) answers with the same ones.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	/// <summary>
	/// Walks a client from the master server to a room on the game server. Connect leads to
	/// OpAuthenticate once the Connect status arrives, and a successful master authentication joins
	/// the default lobby when AutoJoinLobby is set. A room request sent to the master is kept in
	/// m_pendingRoomOperation and m_pendingRoomParameters. Once the master grants it, the client
	/// disconnects, connects to the named game server on a later Service, authenticates again and
	/// resends the kept operation with the room name the master returned. Server and State carry
	/// that position from one callback to the next.
	/// </summary>
	public enum ClientState
	{
		Uninitialized,
		ConnectingToMasterserver,
		Authenticating,
		ConnectedToMaster,
		JoiningLobby,
		JoinedLobby,
		DisconnectingFromMasterserver,
		ConnectingToGameserver,
		Joining,
		Joined,
		Leaving,
		Disconnecting,
		Disconnected,
	}

	/// <summary>
	/// None is 1 here, after Custom as 0, and OpAuthenticate sends that byte; in the library None
	/// is byte.MaxValue and 1 names a provider type.
	/// </summary>
	public enum CustomAuthenticationType : byte
	{
		Custom,
		None,
	}

	public enum DisconnectCause
	{
		None,
		ExceptionOnConnect,
		Exception,
		DisconnectByServerLogic,
		DisconnectByServerUserLimit,
		TimeoutDisconnect,
		InvalidAuthentication,
		CustomAuthenticationFailed,
	}

	public enum LobbyType : byte
	{
		Default,
	}

	public enum MatchmakingMode : byte
	{
		FillRoom,
	}

	public static class ErrorCode
	{
		public const int Ok = 0;
		public const int CustomAuthenticationFailed = 32001;
		public const int InvalidAuthentication = 32002;
		public const int GameFull = 32003;
		public const int GameDoesNotExist = 32004;
		public const int GameIdAlreadyExists = 32005;
		public const int NoRandomMatchFound = 32006;
		public const int GameClosed = 32007;
		public const int InvalidOperation = 32008;
	}

	public static class OperationCode
	{
		public const byte Authenticate = 240;
		public const byte JoinLobby = 241;
		public const byte JoinRandomGame = 242;
		public const byte CreateGame = 243;
		public const byte JoinGame = 244;
		public const byte Leave = 245;
		public const byte SetProperties = 246;
	}

	public static class EventCode
	{
		public const byte GameList = 250;
		public const byte Join = 251;
		public const byte Leave = 252;
	}

	public static class ParameterCode
	{
		public const byte Actor = 100;
		public const byte RoomName = 101;
		public const byte Address = 102;
		public const byte AppId = 103;
		public const byte AppVersion = 104;
		public const byte UserId = 105;
		public const byte Secret = 106;
		public const byte ClientAuthenticationType = 107;
		public const byte ClientAuthenticationData = 108;
		public const byte LobbyName = 109;
		public const byte GameProperties = 110;
		public const byte MaxPlayers = 111;
		public const byte IsOpen = 112;
		public const byte IsVisible = 113;
		public const byte PropsListedInLobby = 114;
		public const byte GameList = 115;
		public const byte ActorList = 116;
		public const byte PlayerProperties = 117;
		public const byte NickName = 118;
		public const byte ActiveUsers = 119;
		public const byte PlayerCount = 120;
	}

	public class TypedLobby
	{
		public static readonly TypedLobby Default = new TypedLobby();

		public string Name;
		public LobbyType Type;

		public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }
		public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }

		public bool IsDefault { get { return string.IsNullOrEmpty(Name); } }

		public override string ToString() { return "lobby '" + Name + "'[" + Type + "]"; }
	}

	public class AuthenticationValues
	{
		public CustomAuthenticationType AuthType { get; set; }
		public string UserId { get; set; }
		public string Token { get; set; }
		public string AuthPostData { get; private set; }

		public AuthenticationValues() { AuthType = CustomAuthenticationType.None; }

		public void SetAuthPostData(string stringData) { AuthPostData = stringData; }
	}

	public class RoomOptions
	{
		public byte MaxPlayers;
		public Hashtable CustomRoomProperties;
		public string[] CustomRoomPropertiesForLobby = new string[0];
		public bool IsOpen { get; set; }
		public bool IsVisible { get; set; }
		/// <summary>
		/// OpCreateRoom never sends CheckUserOnJoin, CleanupCacheOnLeave or PublishUserId, unlike
		/// the library. CleanupCacheOnLeave also starts false here, where the library's default is
		/// true.
		/// </summary>
		public bool CheckUserOnJoin { get; set; }
		public bool CleanupCacheOnLeave { get; set; }
		public bool PublishUserId { get; set; }

		public RoomOptions() { IsOpen = true; IsVisible = true; }
	}

	public class RoomInfo
	{
		public string Name { get; protected set; }
		public Hashtable CustomProperties { get; protected set; }
		public bool IsOpen { get; protected set; }
		public bool IsVisible { get; protected set; }
		public byte MaxPlayers { get; protected set; }
		public int PlayerCount { get; protected set; }
		public string[] ActiveUsers { get; protected set; }

		protected internal RoomInfo(string a_name, Hashtable a_properties)
		{
			Name = a_name;
			CustomProperties = new Hashtable();
			IsOpen = true;
			IsVisible = true;
			ActiveUsers = new string[0];
			Update(a_properties);
		}

		/// <summary>Custom properties come under string keys, the room's own under ParameterCode bytes.</summary>
		protected internal void Update(Hashtable a_properties)
		{
			if (a_properties == null)
			{
				return;
			}
			foreach (var l_pair in a_properties)
			{
				if (l_pair.Key is string)
				{
					CustomProperties[l_pair.Key] = l_pair.Value;
				}
			}
			if (a_properties.ContainsKey(ParameterCode.MaxPlayers)) MaxPlayers = (byte)a_properties[ParameterCode.MaxPlayers];
			if (a_properties.ContainsKey(ParameterCode.IsOpen)) IsOpen = (bool)a_properties[ParameterCode.IsOpen];
			if (a_properties.ContainsKey(ParameterCode.IsVisible)) IsVisible = (bool)a_properties[ParameterCode.IsVisible];
			if (a_properties.ContainsKey(ParameterCode.PlayerCount)) PlayerCount = (int)a_properties[ParameterCode.PlayerCount];
			if (a_properties.ContainsKey(ParameterCode.ActiveUsers)) ActiveUsers = (string[])a_properties[ParameterCode.ActiveUsers];
		}

		public override string ToString() { return "Room: '" + Name + "' " + PlayerCount + "/" + MaxPlayers; }
	}

	public class Room : RoomInfo
	{
		public Dictionary<int, Player> Players { get; private set; }

		protected internal Room(string a_name, Hashtable a_properties) : base(a_name, a_properties)
		{
			Players = new Dictionary<int, Player>();
		}
	}

	public class Player
	{
		public int ID { get; private set; }
		public bool IsLocal;
		public string NickName { get; set; }

		/// <summary>
		/// actorProperties is ignored, so no custom properties are kept on the player, unlike the
		/// library's Player.
		/// </summary>
		protected internal Player(string nickName, int actorID, bool isLocal, Hashtable actorProperties)
		{
			NickName = nickName;
			ID = actorID;
			IsLocal = isLocal;
		}

		public override string ToString() { return "#" + ID + " '" + NickName + "'"; }
	}

	/// <summary>
	/// The peer has none of the library's operation methods, such as OpJoinLobby or OpCreateRoom;
	/// LoadBalancingClient builds those requests itself and sends them through OpCustom.
	/// </summary>
	public class LoadBalancingPeer : PhotonPeer
	{
		public LoadBalancingPeer(IPhotonPeerListener a_listener, ConnectionProtocol a_protocol) : base(a_listener, a_protocol) { }
	}

	/// <summary>
	/// Master server: authenticate, join the default lobby (room lists arrive as GameList events),
	/// then find or create a room. Game server: the room itself, reached by leaving the master and
	/// connecting to the address the master names.
	/// </summary>
	public class LoadBalancingClient : IPhotonPeerListener
	{
		public enum ServerConnection
		{
			MasterServer,
			GameServer,
		}

		public LoadBalancingPeer loadBalancingPeer;
		public Room CurrentRoom;
		public Dictionary<string, RoomInfo> RoomInfoList = new Dictionary<string, RoomInfo>();

		public string AppId { get; set; }
		public string AppVersion { get; set; }
		public string MasterServerAddress { get; set; }
		public string GameServerAddress { get; private set; }
		public AuthenticationValues AuthValues { get; set; }
		public string UserId { get { return AuthValues != null ? AuthValues.UserId : null; } }
		public bool AutoJoinLobby { get; set; }
		public ClientState State { get; private set; }
		public DisconnectCause DisconnectedCause { get; private set; }
		public ServerConnection Server { get; private set; }
		public TypedLobby CurrentLobby { get; private set; }
		public Player LocalPlayer { get; set; }

		public bool IsConnected { get { return loadBalancingPeer.IsConnected; } }
		public bool IsConnectedAndReady
		{
			get
			{
				return IsConnected && (State == ClientState.ConnectedToMaster || State == ClientState.JoinedLobby || State == ClientState.Joined);
			}
		}

		// The room operation the master granted, done again on the game server.
		private byte m_pendingRoomOperation;
		private Dictionary<byte, object> m_pendingRoomParameters;

		public LoadBalancingClient(ConnectionProtocol protocol = ConnectionProtocol.Udp)
		{
			loadBalancingPeer = new LoadBalancingPeer(this, protocol);
			AutoJoinLobby = true;
			State = ClientState.Uninitialized;
		}

		public virtual bool Connect()
		{
			if (loadBalancingPeer.IsConnected || string.IsNullOrEmpty(MasterServerAddress))
			{
				return false;
			}
			DisconnectedCause = DisconnectCause.None;
			Server = ServerConnection.MasterServer;
			State = ClientState.ConnectingToMasterserver;
			CurrentRoom = null;
			return loadBalancingPeer.Connect(MasterServerAddress, AppId);
		}

		public void Disconnect()
		{
			if (!loadBalancingPeer.IsConnected)
			{
				if (State != ClientState.Disconnected && State != ClientState.Uninitialized)
				{
					State = ClientState.Disconnected;
				}
				return;
			}
			State = ClientState.Disconnecting;
			loadBalancingPeer.Disconnect();
		}

		public void Service()
		{
			loadBalancingPeer.Service();
		}

		private bool Send(byte a_operationCode, Dictionary<byte, object> a_parameters)
		{
			return loadBalancingPeer.OpCustom(a_operationCode, a_parameters, true);
		}

		private void OpAuthenticate()
		{
			var l_parameters = new Dictionary<byte, object>();
			l_parameters[ParameterCode.AppId] = AppId;
			l_parameters[ParameterCode.AppVersion] = AppVersion;
			if (AuthValues != null)
			{
				l_parameters[ParameterCode.UserId] = AuthValues.UserId;
				l_parameters[ParameterCode.ClientAuthenticationType] = (byte)AuthValues.AuthType;
				l_parameters[ParameterCode.Secret] = AuthValues.Token;
				l_parameters[ParameterCode.ClientAuthenticationData] = AuthValues.AuthPostData;
			}
			State = ClientState.Authenticating;
			Send(OperationCode.Authenticate, l_parameters);
		}

		public virtual bool OpJoinLobby(TypedLobby lobby)
		{
			lobby = lobby ?? TypedLobby.Default;
			if (Server != ServerConnection.MasterServer || !Send(OperationCode.JoinLobby, new Dictionary<byte, object> { { ParameterCode.LobbyName, lobby.Name } }))
			{
				return false;
			}
			CurrentLobby = lobby;
			State = ClientState.JoiningLobby;
			return true;
		}

		/// <summary>
		/// matchmakingMode, sqlLobbyFilter and expectedUsers are dropped here, where the library
		/// passes them to the master.
		/// </summary>
		public virtual bool OpJoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchmakingMode, TypedLobby lobby, string sqlLobbyFilter, string[] expectedUsers = null)
		{
			var l_parameters = new Dictionary<byte, object>();
			l_parameters[ParameterCode.GameProperties] = new Hashtable(expectedCustomRoomProperties ?? new Hashtable());
			l_parameters[ParameterCode.MaxPlayers] = expectedMaxPlayers;
			l_parameters[ParameterCode.LobbyName] = (lobby ?? TypedLobby.Default).Name;
			return SendRoomOperation(OperationCode.JoinRandomGame, l_parameters);
		}

		/// <summary>
		/// expectedUsers is ignored here, and so is the lobby type; the library sends both with the
		/// request.
		/// </summary>
		public virtual bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby lobby, string[] expectedUsers = null)
		{
			roomOptions = roomOptions ?? new RoomOptions();
			var l_parameters = new Dictionary<byte, object>();
			l_parameters[ParameterCode.RoomName] = roomName;
			l_parameters[ParameterCode.GameProperties] = new Hashtable(roomOptions.CustomRoomProperties ?? new Hashtable());
			l_parameters[ParameterCode.PropsListedInLobby] = roomOptions.CustomRoomPropertiesForLobby;
			l_parameters[ParameterCode.MaxPlayers] = roomOptions.MaxPlayers;
			l_parameters[ParameterCode.IsOpen] = roomOptions.IsOpen;
			l_parameters[ParameterCode.IsVisible] = roomOptions.IsVisible;
			l_parameters[ParameterCode.LobbyName] = (lobby ?? TypedLobby.Default).Name;
			return SendRoomOperation(OperationCode.CreateGame, l_parameters);
		}

		public virtual bool OpJoinRoom(string roomName, string[] expectedUsers = null)
		{
			return SendRoomOperation(OperationCode.JoinGame, new Dictionary<byte, object> { { ParameterCode.RoomName, roomName } });
		}

		private bool SendRoomOperation(byte a_operationCode, Dictionary<byte, object> a_parameters)
		{
			if (Server != ServerConnection.MasterServer || !Send(a_operationCode, a_parameters))
			{
				return false;
			}
			m_pendingRoomOperation = a_operationCode;
			m_pendingRoomParameters = a_parameters;
			State = ClientState.Joining;
			return true;
		}

		public virtual bool OpLeaveRoom(bool becomeInactive = false)
		{
			if (Server != ServerConnection.GameServer || CurrentRoom == null || !Send(OperationCode.Leave, new Dictionary<byte, object>()))
			{
				return false;
			}
			State = ClientState.Leaving;
			return true;
		}

		/// <summary>Builds every room actor, so a subclass can hand out its own player type.</summary>
		protected internal virtual Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
		{
			return new Player(actorName, actorNumber, isLocal, actorProperties);
		}

		public virtual void DebugReturn(DebugLevel level, string message)
		{
			if (level <= DebugLevel.WARNING)
			{
				Console.WriteLine("Photon " + level + ": " + message);
			}
		}

		public virtual void OnOperationResponse(OperationResponse operationResponse)
		{
			bool l_ok = operationResponse.ReturnCode == ErrorCode.Ok;
			switch (operationResponse.OperationCode)
			{
				case OperationCode.Authenticate:
					if (!l_ok)
					{
						DisconnectedCause = operationResponse.ReturnCode == ErrorCode.CustomAuthenticationFailed ? DisconnectCause.CustomAuthenticationFailed : DisconnectCause.InvalidAuthentication;
						Disconnect();
					}
					else if (Server == ServerConnection.MasterServer)
					{
						State = ClientState.ConnectedToMaster;
						if (AutoJoinLobby)
						{
							OpJoinLobby(TypedLobby.Default);
						}
					}
					else
					{
						// On the game server the room operation granted by the master is done for real.
						State = ClientState.Joining;
						Send(m_pendingRoomOperation, m_pendingRoomParameters);
					}
					break;
				case OperationCode.JoinLobby:
					State = l_ok ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
					break;
				case OperationCode.JoinRandomGame:
				case OperationCode.CreateGame:
				case OperationCode.JoinGame:
					if (!l_ok)
					{
						if (Server == ServerConnection.GameServer)
						{
							Disconnect();
						}
						else
						{
							State = CurrentLobby != null ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
						}
					}
					else if (Server == ServerConnection.MasterServer)
					{
						// The master names the room and the game server; the client moves there.
						m_pendingRoomOperation = operationResponse.OperationCode == OperationCode.CreateGame ? OperationCode.CreateGame : OperationCode.JoinGame;
						m_pendingRoomParameters[ParameterCode.RoomName] = operationResponse[ParameterCode.RoomName];
						GameServerAddress = (string)operationResponse[ParameterCode.Address];
						State = ClientState.DisconnectingFromMasterserver;
						loadBalancingPeer.Disconnect();
					}
					else
					{
						JoinedRoom(operationResponse);
					}
					break;
				// The client ends disconnected after Leave; the library instead disconnects from
				// the game server and connects back to the master.
				case OperationCode.Leave:
					CurrentRoom = null;
					Disconnect();
					break;
			}
		}

		private void JoinedRoom(OperationResponse a_response)
		{
			CurrentRoom = new Room((string)a_response[ParameterCode.RoomName], (Hashtable)a_response[ParameterCode.GameProperties]);
			int l_actorNr = (int)a_response[ParameterCode.Actor];
			var l_actors = (Dictionary<int, Hashtable>)a_response[ParameterCode.ActorList];
			foreach (var l_actor in l_actors)
			{
				bool l_isLocal = l_actor.Key == l_actorNr;
				Player l_player = CreatePlayer((string)l_actor.Value[ParameterCode.NickName], l_actor.Key, l_isLocal, l_actor.Value);
				CurrentRoom.Players[l_actor.Key] = l_player;
				if (l_isLocal)
				{
					LocalPlayer = l_player;
				}
			}
			State = ClientState.Joined;
		}

		public virtual void OnEvent(EventData photonEvent)
		{
			switch (photonEvent.Code)
			{
				case EventCode.GameList:
					{
						RoomInfoList.Clear();
						var l_rooms = (Dictionary<string, Hashtable>)photonEvent[ParameterCode.GameList];
						foreach (var l_room in l_rooms)
						{
							RoomInfoList[l_room.Key] = new RoomInfo(l_room.Key, l_room.Value);
						}
					}
					break;
				case EventCode.Join:
					if (CurrentRoom != null)
					{
						int l_actorNr = (int)photonEvent[ParameterCode.Actor];
						if (!CurrentRoom.Players.ContainsKey(l_actorNr))
						{
							var l_properties = (Hashtable)photonEvent[ParameterCode.PlayerProperties];
							CurrentRoom.Players[l_actorNr] = CreatePlayer((string)l_properties[ParameterCode.NickName], l_actorNr, false, l_properties);
						}
						CurrentRoom.Update((Hashtable)photonEvent[ParameterCode.GameProperties]);
					}
					break;
				case EventCode.Leave:
					if (CurrentRoom != null)
					{
						CurrentRoom.Players.Remove((int)photonEvent[ParameterCode.Actor]);
						CurrentRoom.Update((Hashtable)photonEvent[ParameterCode.GameProperties]);
					}
					break;
			}
		}

		public virtual void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.Connect:
					OpAuthenticate();
					break;
				case StatusCode.Disconnect:
					if (State == ClientState.DisconnectingFromMasterserver)
					{
						// Off the master on the way to the game server: connect there on the next service.
						State = ClientState.ConnectingToGameserver;
						loadBalancingPeer.Enqueue(() =>
						{
							Server = ServerConnection.GameServer;
							loadBalancingPeer.Connect(GameServerAddress, AppId);
						});
					}
					else
					{
						CurrentRoom = null;
						State = ClientState.Disconnected;
					}
					break;
				case StatusCode.ExceptionOnConnect:
					DisconnectedCause = DisconnectCause.ExceptionOnConnect;
					State = ClientState.Disconnected;
					break;
				case StatusCode.DisconnectByServerLogic:
					DisconnectedCause = DisconnectCause.DisconnectByServerLogic;
					break;
				case StatusCode.DisconnectByServerUserLimit:
					DisconnectedCause = DisconnectCause.DisconnectByServerUserLimit;
					break;
				case StatusCode.TimeoutDisconnect:
				case StatusCode.DisconnectByServerTimeout:
					DisconnectedCause = DisconnectCause.TimeoutDisconnect;
					break;
				case StatusCode.Exception:
				case StatusCode.ExceptionOnReceive:
				case StatusCode.SendError:
					DisconnectedCause = DisconnectCause.Exception;
					break;
			}
		}
	}
}
