/*
 * Passes log and warning messages on to callbacks set by the host, and drops a message when its
 * callback is null.
 */
using System;
using System.Diagnostics;

namespace GaltaRio.TexasHoldem
{
    public static class THDebug
    {
        static Action<object> s_logCallback;
        static Action<object> s_logWarningCallback;

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to Log are removed from callers built without
        /// DEBUG, while LogWarning calls always run.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void Log(string a_message)
        {
            if( LogCallback != null ) LogCallback( a_message );
        }

        internal static void LogWarning( string a_message )
        {
            if( LogWarningCallback != null ) LogWarningCallback( a_message );
        }

        //
        // Properties: Public
        //

        public static Action<object> LogCallback { get { return s_logCallback; } set { s_logCallback = value; } }
        public static Action<object> LogWarningCallback { get { return s_logWarningCallback; } set { s_logWarningCallback = value; } }
    }
}
