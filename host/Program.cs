// The engine's part: starts the game. Until the engine stand-in lands it only says what it will do.
using System;

namespace GaltaRio.Host
{
    public static class Program
    {
        public static int Main(string[] a_args)
        {
            Console.WriteLine("GaltaRio host: the engine stand-in is not in the build yet; the table engine is (see README).");
            return 0;
        }
    }
}
