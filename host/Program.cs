// The engine's part: starts the stand-in servers, builds the scene (GameScene), steps the frame loop and reads the
// typed commands (see HostRunner) from standard input, one a line, until `quit` or the end of input. Typed at a
// console, the game runs in real time between commands; piped in, frames run only through the commands (wait).
//   dotnet run --project host                 the game
//   dotnet run --project host -- <MonoBehaviour type> [more component types on the same GameObject]
//                                             a harness beside the game's screens and managers and its loaded config,
//                                             without THBehaviour
using System;
using GaltaRio.Host;

namespace GaltaRio.Host
{
	public static class Program
	{
		public static int Main(string[] a_args)
		{
			// The engine names the assembly of the game's scripts "Assembly-CSharp"; here that is the game's library.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new System.Reflection.AssemblyName(e.Name).Name == "Assembly-CSharp" ? typeof(GameProfileHandler).Assembly : null;
			var runner = new HostRunner();
			string baseURL = GameScene.StartServers();
			try
			{
				if (a_args.Length == 0)
				{
					GameScene.BuildGame(baseURL);
				}
				else
				{
					GameScene.BuildHarness(baseURL);
					runner.BuildComponentScene(a_args);
				}
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}
			runner.Run(Console.In, !Console.IsInputRedirected);
			return 0;
		}
	}
}
