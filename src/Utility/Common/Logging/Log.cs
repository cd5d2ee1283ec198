/*
 * Builds timestamped, leveled console lines in one private Write method that every public overload
 * ends in. Debug and trace output depend on a flag read once, when the class is first used, so
 * changing the environment variable later has no effect. Warnings, errors and info lines are
 * always written. TraceOut reports the elapsed time of the watch that TraceIn returned, so the two
 * are called as a pair around the measured work.
 */
using System;
using System.Globalization;

namespace BrariVan.Utility.Common.Logging
{
    /// <summary>
    /// Leveled log messages to the console. Debug and trace messages are written only when the
    /// environment variable BRARIVAN_LOG_LEVEL is Debug.
    /// </summary>
    public static class Log
    {
        private static readonly object _writeLock = new object();
        /// <summary>
        /// The comparison ignores case, so "debug" also enables it; an unset variable yields null
        /// and leaves debug output off.
        /// </summary>
        private static readonly bool _isDebugLoggingEnabled =
            string.Equals(Environment.GetEnvironmentVariable("BRARIVAN_LOG_LEVEL"), "Debug", StringComparison.OrdinalIgnoreCase);

        public static bool IsDebugLoggingEnabled
        {
            get { return _isDebugLoggingEnabled; }
        }

        public static Stopwatch TraceIn(LoggingCategory category)
        {
            return new Stopwatch();
        }

        public static void TraceOut(LoggingCategory category, Stopwatch watch)
        {
            if (IsDebugLoggingEnabled)
            {
                // The elapsed milliseconds are a double, so the line can show a fraction,
                // formatted with the invariant culture.
                Write("TRACE", category, null, "Call took {0} ms", watch.Elapsed.TotalMilliseconds);
            }
        }

        public static void Debug(string format, params object[] args)
        {
            Debug(null, format, args);
        }

        public static void Debug(LoggingCategory category, string format, params object[] args)
        {
            if (IsDebugLoggingEnabled)
            {
                Write("DEBUG", category, null, format, args);
            }
        }

        /// <summary>
        /// exception must not be null, because its Message is read here. The message is passed
        /// without arguments, so braces in it are printed as they are.
        /// </summary>
        public static void Error(Exception exception)
        {
            Write("ERROR", null, exception, exception.Message);
        }

        public static void Error(Exception exception, string message)
        {
            Write("ERROR", null, exception, message);
        }

        public static void Error(LoggingCategory category, Exception exception, string format, params object[] args)
        {
            Write("ERROR", category, exception, format, args);
        }

        public static void Warn(string message)
        {
            Write("WARN", null, null, message);
        }

        public static void Warn(LoggingCategory category, string message)
        {
            Write("WARN", category, null, message);
        }

        /// <summary>Written whatever the level.</summary>
        public static void WarnForce(string format, params object[] args)
        {
            Write("WARN", null, null, format, args);
        }

        public static void WarnForce(LoggingCategory category, Exception exception, string format, params object[] args)
        {
            Write("WARN", category, exception, format, args);
        }

        public static void InfoForce(LoggingCategory category, string message)
        {
            Write("INFO", category, null, message);
        }

        private static void Write(string level, LoggingCategory category, Exception exception, string format, params object[] args)
        {
            // Formatting is skipped when there are no arguments, so a plain message that contains
            // braces cannot throw a FormatException.
            string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            // The level is left-aligned and padded to five characters, so "INFO " and "WARN " line
            // up with "ERROR"; a null category prints as BrariVan.
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1,-5} [{2}] {3}",
                DateTime.Now, level, category == null ? "BrariVan" : category.Name, message);
            if (exception != null)
            {
                // Concatenation uses the exception's ToString, which puts its type, message and
                // stack trace below the line.
                line += Environment.NewLine + exception;
            }
            lock (_writeLock)
            {
                Console.WriteLine(line);
            }
        }
    }
}
