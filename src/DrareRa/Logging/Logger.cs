namespace DrareRa.Logging
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Writes the program's log, log.txt, beside its assemblies.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// How serious a logged event is.
        /// </summary>
        public enum LogLevel
        {
            Severe,
        }

        /// <summary>
        /// Appends a line with the time, the level and the message to the log.
        /// </summary>
        /// <param name="level">How serious the event is.</param>
        /// <param name="message">What happened.</param>
        public static void WriteLog(LogLevel level, string message)
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "log.txt");
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + ": " + message + Environment.NewLine);
        }
    }
}
