// Stands in for the game's own content and bonus server: an HttpListener on 127.0.0.1 serving the files under
// 002_GaltaRio/data/content and answering the bonus login POST (see BonusLogin). In the text files it serves,
// "{BaseURL}" is replaced by this server's address, so the URLs in the data point at it. A folder under AssetBundles/
// is an asset bundle, sent packed; missing avatars/*.png and cities/*.png pictures are blank placeholders made here.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ContentServer
{
	public class Server
	{
		public const int DefaultPort = 8765;
		// Settings (environment variables): the port (0 picks a free one), the content folder, the bonus state folder.
		public const string PortSetting = "GALTARIO_CONTENT_PORT";
		public const string ContentDirSetting = "GALTARIO_CONTENT_DIR";
		public const string StateDirSetting = "GALTARIO_CONTENT_STATE_DIR";
		public const string BonusLoginPath = "/bonus/login";

		private static Server s_instance;
		private readonly HttpListener m_listener = new HttpListener();

		public Server(int a_port, string a_contentDir, string a_stateDir)
		{
			Port = a_port != 0 ? a_port : FreePort();
			ContentDir = Path.GetFullPath(a_contentDir);
			Bonus = new BonusLogin(Path.Combine(ContentDir, "gameconfig.json"), a_stateDir);
			m_listener.Prefixes.Add(BaseURL);
		}

		public int Port { get; private set; }
		public string ContentDir { get; private set; }
		public BonusLogin Bonus { get; private set; }
		public string BaseURL { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>The server the settings describe, started on first use and shared by the process.</summary>
		public static Server EnsureStarted()
		{
			lock (typeof(Server))
			{
				if (s_instance == null)
				{
					string port = Environment.GetEnvironmentVariable(PortSetting);
					string contentDir = Environment.GetEnvironmentVariable(ContentDirSetting);
					string stateDir = Environment.GetEnvironmentVariable(StateDirSetting);
					s_instance = new Server(string.IsNullOrEmpty(port) ? DefaultPort : int.Parse(port),
						string.IsNullOrEmpty(contentDir) ? FindContentDir() : contentDir,
						string.IsNullOrEmpty(stateDir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GaltaRio", "bonus") : stateDir);
					s_instance.Start();
				}
				return s_instance;
			}
		}

		public void Start()
		{
			m_listener.Start();
			Task.Run(Listen);
		}

		public void Stop()
		{
			m_listener.Close();
		}

		private async Task Listen()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Answer(context));
			}
		}

		private void Answer(HttpListenerContext a_context)
		{
			var response = a_context.Response;
			try
			{
				string path = a_context.Request.Url.AbsolutePath;
				byte[] body;
				if (a_context.Request.HttpMethod == "POST" && path == BonusLoginPath)
				{
					string form = new StreamReader(a_context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					body = Encoding.UTF8.GetBytes(Bonus.Answer(form));
					response.ContentType = "application/json";
				}
				else
				{
					body = ReadContent(Uri.UnescapeDataString(path.TrimStart('/')));
					if (body == null) response.StatusCode = 404;
				}
				body = body ?? new byte[0];
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("[ContentServer] " + e.Message);
				response.StatusCode = 500;
			}
			response.Close();
		}

		// Null when there is no such file.
		private byte[] ReadContent(string a_relativePath)
		{
			string file = Path.GetFullPath(Path.Combine(ContentDir, a_relativePath));
			if (!file.StartsWith(ContentDir + Path.DirectorySeparatorChar, StringComparison.Ordinal))
			{
				return null;
			}
			if (Directory.Exists(file) && a_relativePath.StartsWith("AssetBundles/"))
			{
				// An asset bundle is kept as a folder of its assets and sent packed as the engine loads bundles (zip).
				var packed = new MemoryStream();
				using (var zip = new ZipArchive(packed, ZipArchiveMode.Create, true))
				{
					foreach (string asset in Directory.GetFiles(file)) zip.CreateEntryFromFile(asset, Path.GetFileName(asset));
				}
				return packed.ToArray();
			}
			if (!File.Exists(file))
			{
				// Avatar pictures are blank placeholders made here.
				return (a_relativePath.StartsWith("avatars/") || a_relativePath.StartsWith("cities/")) && file.EndsWith(".png") ? BlankImage.Png(64, 64) : null;
			}
			string extension = Path.GetExtension(file);
			if (extension == ".json" || extension == ".txt")
			{
				return Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{BaseURL}", BaseURL));
			}
			return File.ReadAllBytes(file);
		}

		private static int FreePort()
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// 002_GaltaRio/data/content in the nearest folder above the program or the working folder that has it.
		private static string FindContentDir()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "002_GaltaRio", "data", "content");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			throw new DirectoryNotFoundException("002_GaltaRio/data/content not found; set " + ContentDirSetting);
		}
	}
}
