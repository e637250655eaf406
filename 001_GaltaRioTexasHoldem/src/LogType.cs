/*
 * Severity levels for log messages, ordered from informational to error.
 */
namespace GaltaRio.TexasHoldem
{
    public enum LogType
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }
}
