/*
 * Sends messages from static shortcut methods to one shared ILog sink, filtered by a shared level
 * mask. Each shortcut checks its severity against Level, then formats and forwards the text to the
 * matching sink method. The sink must be assigned before any enabled message is sent.
 */
using System;

namespace Obravel.Logger
{
    public class Log
    {
        private static ILog _logger;


        /// <summary>
        /// Defaults to None, so nothing is logged until it is set.
        /// </summary>
        public static LogLevel Level { get; set; }
        public static bool ShouldLog(LogLevel logLevel)
        {
            // True only when every bit of logLevel is set in Level; with Level WarnError (0x0C),
            // Debug gives 0x0C & 0x01 = 0, so false.
            return (Level & logLevel) == logLevel;
        }

        public static ILog Logger
        {
            get
            {
                if (_logger != null)
                    return _logger;
                throw new Exception("Log: Logger not set");
            }
            set { _logger = value; }
        }

        public static void d(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Debug)) return;
            Logger.LogDebug(list.Length>0 ? string.Format(format, list) : format );
        }

        public static void i(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Info)) return;
            Logger.Log(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void i(object obj)
        {
            if (!ShouldLog(LogLevel.Info)) return;
            Logger.Log(obj.ToString());
        }

        public static void w(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Warn)) return;
            Logger.LogWarning(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void e(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Error)) return;
            Logger.LogError(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void e(object obj)
        {
            if (!ShouldLog(LogLevel.Error)) return;
            Logger.LogError(obj.ToString());
        }
    }
}
