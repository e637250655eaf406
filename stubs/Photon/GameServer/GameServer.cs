// Stand-in for the game's own Photon server: master and game server in one, reached in process at
// its address. Custom authentication checks the backend's session tickets and the client's app id
// and version; lobbies QUICK_PLAY, TOURNAMENT, HOLDEM and VIP list their rooms; rooms are found,
// created or joined by name (a VIP table by its name alone: nothing in the game joins by its pin),
// and standing HOLDEM tables are opened for the configured cities. When the program ends, the
// players leave as when their connections drop.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using FlatBuffers;
using Photon.PokerParty.Data;

namespace GameServerStandIn
{
	public class GameServer : IInProcessServer
	{
		public const short kReturnAppVersionNotSupported = 32664, kReturnAppIdNotSupported = 32665, kReturnPeerAlreadyPlaying = 32666, kReturnProfileRetrievalFailed = 32667;

		/// <summary>Seconds; the server's time runs from it (by default the game's time, which the frame loop advances).</summary>
		public static Func<double> Clock = () => UnityEngine.Time.time;

		public readonly GameServerSettings Settings;
		public IPokerBackend Backend;
		public Action<string> Log = a_text => Console.WriteLine("GameServer: " + a_text);
		public readonly Dictionary<string, PokerRoom> Rooms = new Dictionary<string, PokerRoom>();

		private readonly List<ServerConnection> m_connections = new List<ServerConnection>();
		private double m_lastClock = -1;

		private class Client
		{
			public string UserId;
			public bool Authenticated;
			public PokerRoom Room;
			public TablePlayer Player;
		}

		public GameServer(GameServerSettings a_settings, IPokerBackend a_backend)
		{
			Settings = a_settings;
			Backend = a_backend ?? new MemoryPokerBackend();
			foreach (HoldemTableRow l_row in Settings.HoldemTables)
			{
				var l_properties = new Hashtable
				{
					{ "gt", (byte)GameType.HoldEm }, { "tt", (byte)l_row.Speed }, { "bmin", l_row.MinBuyIn }, { "bmax", l_row.MaxBuyIn },
					{ "bs", l_row.SmallBlind }, { "bb", l_row.BigBlind }, { "pmax", l_row.Seats }, { "smax", (byte)0 }, { "city", l_row.City },
				};
				string l_name = "holdem-" + l_row.City + "-" + (Rooms.Values.Count(r => (int)r.Properties["city"] == l_row.City) + 1);
				Rooms[l_name] = new PokerRoom(this, l_name, "HOLDEM", l_properties, l_properties.Keys.Cast<string>().ToArray(), l_row.Seats, true);
			}
		}

		/// <summary>Starts a server and makes it reachable at its address.</summary>
		public static GameServer Start(GameServerSettings a_settings, IPokerBackend a_backend)
		{
			var l_server = new GameServer(a_settings, a_backend);
			InProcessServers.Register(a_settings.Address, l_server);
			InProcessServers.Register(l_server.GameAddress, l_server);
			AppDomain.CurrentDomain.ProcessExit += (a_sender, a_args) => l_server.Stop();
			l_server.Log("listening at " + a_settings.Address + " with " + l_server.Rooms.Count + " HOLDEM tables");
			return l_server;
		}

		public void Stop()
		{
			InProcessServers.Unregister(Settings.Address);
			InProcessServers.Unregister(GameAddress);
			// When a real server stops, its clients see their connections drop. Here only the
			// server side is cleared: each player leaves their table as on a dropped connection,
			// but no client connection is closed, which is what Close does.
			m_connections.ToList().ForEach(OnDisconnect);
		}

		internal void RemoveRoom(PokerRoom a_room)
		{
			Rooms.Remove(a_room.Name);
		}

		public void Service()
		{
			double l_now = Clock();
			if (m_lastClock < 0)
			{
				m_lastClock = l_now;
			}
			// Unlike a real server, whose tables run on its own clock whether or not anyone polls
			// it, time here moves only when Service is called. Any gap longer than one second
			// counts as one second, scaled by TimeScale. For example, a 5 s stall at TimeScale 2
			// advances the tables by 2 s, so they fall behind rather than catching up.
			float l_delta = (float)(Math.Min(l_now - m_lastClock, 1.0) * Settings.TimeScale);
			m_lastClock = l_now;
			if (l_delta <= 0)
			{
				return;
			}
			foreach (PokerRoom l_room in Rooms.Values.ToList())
			{
				l_room.Update(l_delta);
			}
		}

		public void OnConnect(ServerConnection a_connection)
		{
			a_connection.UserData = new Client();
			m_connections.Add(a_connection);
		}

		/// <summary>Closes a connection from the server side (the client sees the reason).</summary>
		public void Close(ServerConnection a_connection, StatusCode a_reason)
		{
			OnDisconnect(a_connection);
			a_connection.Disconnect(a_reason);
		}

		public void OnDisconnect(ServerConnection a_connection)
		{
			m_connections.Remove(a_connection);
			var l_client = (Client)a_connection.UserData;
			if (l_client.Player != null && l_client.Room != null)
			{
				l_client.Room.Remove(l_client.Player, true);
			}
			l_client.Player = null;
			l_client.Room = null;
		}

		public void OnOperation(ServerConnection a_connection, byte a_code, Dictionary<byte, object> a_parameters)
		{
			var l_client = (Client)a_connection.UserData;
			if (a_code == OperationCode.Authenticate)
			{
				Authenticate(a_connection, l_client, a_parameters);
				return;
			}
			if (!l_client.Authenticated)
			{
				a_connection.SendResponse(a_code, (short)ErrorCode.InvalidAuthentication, "Not authenticated");
				return;
			}
			switch (a_code)
			{
				case OperationCode.JoinLobby:
					{
						string l_lobby = (string)a_parameters[ParameterCode.LobbyName] ?? string.Empty;
						a_connection.SendResponse(a_code, ErrorCode.Ok, null);
						var l_list = Rooms.Values.Where(r => r.Lobby == l_lobby && r.IsVisible).ToDictionary(r => r.Name, r => r.Describe(true));
						a_connection.SendEvent(EventCode.GameList, new Dictionary<byte, object> { { ParameterCode.GameList, l_list } });
					}
					break;
				case OperationCode.JoinRandomGame:
					{
						var l_expected = (Hashtable)a_parameters[ParameterCode.GameProperties];
						byte l_max = (byte)a_parameters[ParameterCode.MaxPlayers];
						string l_lobby = (string)a_parameters[ParameterCode.LobbyName] ?? string.Empty;
						PokerRoom l_room = Rooms.Values
							.Where(r => r.Lobby == l_lobby && r.IsOpen && (l_max == 0 || r.MaxPlayers == l_max) && r.HumanCount < r.MaxPlayers
								&& l_expected.All(e => r.Properties.ContainsKey(e.Key) && Equals(r.Properties[e.Key], e.Value)))
							.OrderByDescending(r => r.HumanCount).FirstOrDefault();
						if (l_room == null)
						{
							a_connection.SendResponse(a_code, (short)ErrorCode.NoRandomMatchFound, "No match found");
						}
						else
						{
							GrantRoom(a_connection, a_code, l_room.Name);
						}
					}
					break;
				case OperationCode.CreateGame:
				case OperationCode.JoinGame:
					if (a_connection.Address != GameAddress)
					{
						MasterRoomOperation(a_connection, a_code, a_parameters);
					}
					else
					{
						GameRoomOperation(a_connection, l_client, a_code, a_parameters);
					}
					break;
				case OperationCode.Leave:
					a_connection.SendResponse(a_code, ErrorCode.Ok, null);
					if (l_client.Room != null)
					{
						PokerRoom l_room = l_client.Room;
						TablePlayer l_player = l_client.Player;
						l_client.Room = null;
						l_client.Player = null;
						l_room.Remove(l_player, true);
					}
					break;
				case PokerRoom.kOpBuyIn:
					if (l_client.Player != null)
					{
						l_client.Room.OnBuyIn(l_client.Player, Convert.ToInt64(a_parameters[1]), a_parameters.ContainsKey(2) && (bool)a_parameters[2]);
					}
					break;
				case PokerRoom.kOpAction:
					if (l_client.Player != null)
					{
						l_client.Room.OnAction(l_client.Player, PokerOperationData.GetRootAsPokerOperationData(new ByteBuffer((byte[])a_parameters[1])));
					}
					break;
				default:
					a_connection.SendResponse(a_code, (short)ErrorCode.InvalidOperation, "Unknown operation");
					break;
			}
		}

		private void Authenticate(ServerConnection a_connection, Client a_client, Dictionary<byte, object> a_parameters)
		{
			object l_value;
			string l_appId = a_parameters.TryGetValue(ParameterCode.AppId, out l_value) ? (string)l_value : null;
			string l_version = a_parameters.TryGetValue(ParameterCode.AppVersion, out l_value) ? (string)l_value : null;
			string l_userId = a_parameters.TryGetValue(ParameterCode.UserId, out l_value) ? (string)l_value : null;
			string l_ticket = a_parameters.TryGetValue(ParameterCode.Secret, out l_value) ? (string)l_value : null;
			short l_code = ErrorCode.Ok;
			if (!string.IsNullOrEmpty(Settings.AppId) && l_appId != Settings.AppId)
			{
				l_code = kReturnAppIdNotSupported;
			}
			else if (!string.IsNullOrEmpty(Settings.MinAppVersion) && !VersionAtLeast(l_version, Settings.MinAppVersion))
			{
				l_code = kReturnAppVersionNotSupported;
			}
			else if (!Backend.CheckSessionTicket(l_userId, l_ticket))
			{
				l_code = (short)ErrorCode.CustomAuthenticationFailed;
			}
			else if (m_connections.Any(c => c != a_connection && ((Client)c.UserData).UserId == l_userId && ((Client)c.UserData).Room != null))
			{
				l_code = kReturnPeerAlreadyPlaying;
			}
			Log("authenticate " + l_userId + ": " + (l_code == ErrorCode.Ok ? "ok" : "refused " + l_code));
			if (l_code == ErrorCode.Ok)
			{
				a_client.UserId = l_userId;
				a_client.Authenticated = true;
			}
			a_connection.SendResponse(OperationCode.Authenticate, l_code, l_code == ErrorCode.Ok ? null : "Authentication refused");
		}

		private static bool VersionAtLeast(string a_version, string a_minimum)
		{
			Version l_version, l_minimum;
			return Version.TryParse(a_version, out l_version) && Version.TryParse(a_minimum, out l_minimum) && l_version >= l_minimum;
		}

		/// <summary>The game-server side answers at the master's address with "/game" added.</summary>
		public string GameAddress { get { return Settings.Address + "/game"; } }

		// The master grants a room operation by naming the room and the game server's address,
		// where the client then asks again.
		private void GrantRoom(ServerConnection a_connection, byte a_code, string a_roomName)
		{
			a_connection.SendResponse(a_code, ErrorCode.Ok, null, new Dictionary<byte, object> { { ParameterCode.RoomName, a_roomName }, { ParameterCode.Address, GameAddress } });
		}

		private void MasterRoomOperation(ServerConnection a_connection, byte a_code, Dictionary<byte, object> a_parameters)
		{
			string l_name;
			PokerRoom l_room;
			if (!FindRoom(a_connection, a_code, a_parameters, out l_name, out l_room))
			{
				return;
			}
			if (a_code == OperationCode.CreateGame)
			{
				GrantRoom(a_connection, a_code, l_name ?? Guid.NewGuid().ToString("N"));
				return;
			}
			short l_code = RoomRefusal(l_room);
			if (l_code != ErrorCode.Ok)
			{
				a_connection.SendResponse(a_code, l_code, "Cannot join");
				return;
			}
			GrantRoom(a_connection, a_code, l_name);
		}

		// The room the operation names; a create of a name already taken is refused here.
		private bool FindRoom(ServerConnection a_connection, byte a_code, Dictionary<byte, object> a_parameters, out string a_name, out PokerRoom a_room)
		{
			a_name = (string)a_parameters[ParameterCode.RoomName];
			Rooms.TryGetValue(a_name ?? string.Empty, out a_room);
			if (a_code == OperationCode.CreateGame && a_room != null)
			{
				a_connection.SendResponse(a_code, (short)ErrorCode.GameIdAlreadyExists, "A table of that name exists");
				return false;
			}
			return true;
		}

		private static short RoomRefusal(PokerRoom a_room)
		{
			if (a_room == null)
			{
				return (short)ErrorCode.GameDoesNotExist;
			}
			if (a_room.HumanCount >= a_room.MaxPlayers)
			{
				return (short)ErrorCode.GameFull;
			}
			return a_room.IsOpen ? (short)ErrorCode.Ok : (short)ErrorCode.GameClosed;
		}

		private void GameRoomOperation(ServerConnection a_connection, Client a_client, byte a_code, Dictionary<byte, object> a_parameters)
		{
			string l_name;
			PokerRoom l_room;
			if (!FindRoom(a_connection, a_code, a_parameters, out l_name, out l_room))
			{
				return;
			}
			if (a_code == OperationCode.CreateGame)
			{
				l_room = new PokerRoom(this, l_name, (string)a_parameters[ParameterCode.LobbyName], (Hashtable)a_parameters[ParameterCode.GameProperties],
					(string[])a_parameters[ParameterCode.PropsListedInLobby], (byte)a_parameters[ParameterCode.MaxPlayers], false);
				l_room.IsOpen = (bool)a_parameters[ParameterCode.IsOpen];
				l_room.IsVisible = (bool)a_parameters[ParameterCode.IsVisible];
			}
			else
			{
				short l_code = RoomRefusal(l_room);
				if (l_code != ErrorCode.Ok)
				{
					a_connection.SendResponse(a_code, l_code, "Cannot join");
					return;
				}
			}
			PokerProfile l_profile = Backend.LoadProfile(a_client.UserId);
			if (l_profile == null)
			{
				a_connection.SendResponse(a_code, kReturnProfileRetrievalFailed, "Profile retrieval failed");
				return;
			}
			if (a_code == OperationCode.CreateGame)
			{
				Rooms[l_name] = l_room;
				Log("table created: " + l_name + " in lobby " + l_room.Lobby);
			}
			TablePlayer l_player = l_room.AddHuman(a_connection, a_client.UserId, l_profile);
			a_client.Room = l_room;
			a_client.Player = l_player;
			a_connection.SendResponse(a_code, ErrorCode.Ok, null, new Dictionary<byte, object>
			{
				{ ParameterCode.RoomName, l_name },
				{ ParameterCode.GameProperties, l_room.Describe(false) },
				{ ParameterCode.Actor, l_player.Actor },
				{ ParameterCode.ActorList, l_room.ActorList() },
			});
			Log(a_client.UserId + " joined " + l_name + " as actor " + l_player.Actor);
			l_room.AnnounceActor(l_player);
		}
	}
}
