/*
 * Wraps one NLog logger behind the library's own LoggingLevel values. Every public method ends in
 * one of the two Log overloads. Those overloads translate the level through MapLogLevel and hand
 * NLog a finished message string. The LogForX helpers only fix the level, so callers never
 * reference NLog types.
 */
namespace Dorsavan.Logging
{
    public class LoggingManager
    {
        /// <summary>
        /// Fetched once in the constructor and used by every call; GetCurrentClassLogger names it
        /// after LoggingManager, not after the code that calls Log.
        /// </summary>
        private NLog.Logger _logger;
        public LoggingManager()
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        public void Log(LoggingLevel logLevel, string message)
        {
            _logger.Log(MapLogLevel(logLevel), message);
        }

        public void Log(LoggingLevel logLevel, string format, params object[] args)
        {
            // The message is formatted before NLog checks the level, so the cost is paid even when
            // that level is disabled. A placeholder index beyond args makes string.Format throw
            // FormatException.
            _logger.Log(MapLogLevel(logLevel), string.Format(format, args));
        }

        public void LogForDebug(string message)
        {
            Log(LoggingLevel.Debug, message);
        }

        public void LogForDiagnostic(string message)
        {
            Log(LoggingLevel.Diagnostic, message);
        }

        public void LogForWarning(string message)
        {
            Log(LoggingLevel.Warning, message);
        }

        public void LogForInformational(string message)
        {
            Log(LoggingLevel.Informational, message);
        }

        public void LogForError(string message)
        {
            Log(LoggingLevel.Error, message);
        }

        public void LogForFatal(string message)
        {
            Log(LoggingLevel.Fatal, message);
        }

        /// <summary>
        /// A call with just one string binds to the plain overload instead, so braces in such a
        /// message are never treated as placeholders.
        /// </summary>
        public void LogForDebug(string format, params object[] args)
        {
            Log(LoggingLevel.Debug, format, args);
        }

        public void LogForDiagnostic(string format, params object[] args)
        {
            Log(LoggingLevel.Diagnostic, format, args);
        }

        public void LogForWarning(string format, params object[] args)
        {
            Log(LoggingLevel.Warning, format, args);
        }

        public void LogForInformational(string format, params object[] args)
        {
            Log(LoggingLevel.Informational, format, args);
        }

        public void LogForError(string format, params object[] args)
        {
            Log(LoggingLevel.Error, format, args);
        }

        public void LogForFatal(string format, params object[] args)
        {
            Log(LoggingLevel.Fatal, format, args);
        }

        /// <summary>
        /// Matches by name, since the enum's order does not follow NLog severity. Diagnostic
        /// becomes Trace, and None becomes Off, as does any undefined cast value such as
        /// (LoggingLevel)42.
        /// </summary>
        internal static NLog.LogLevel MapLogLevel(LoggingLevel eisLoggingLevel)
        {
            switch (eisLoggingLevel)
            {
                case LoggingLevel.Debug:
                    return NLog.LogLevel.Debug;
                case LoggingLevel.Diagnostic:
                    return NLog.LogLevel.Trace;
                case LoggingLevel.Error:
                    return NLog.LogLevel.Error;
                case LoggingLevel.Informational:
                    return NLog.LogLevel.Info;
                case LoggingLevel.None:
                    return NLog.LogLevel.Off;
                case LoggingLevel.Warning:
                    return NLog.LogLevel.Warn;
                case LoggingLevel.Fatal:
                    return NLog.LogLevel.Fatal;
                default:
                    return NLog.LogLevel.Off;
            }
        }
    }
}
