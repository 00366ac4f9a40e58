using System;
using System.IO;

namespace ValdaRix.Common.Logger {
	/// <summary>
	/// Writes each message whose type reaches LowerLimit as one line of the day's log file
	/// (&lt;application&gt;_yyyyMMdd.log) in the LogFileLocation folder. Messages below the limit are
	/// dropped; nothing is written to a file while LogFileLocation is unset.
	/// </summary>
	public static class DCSLog {
		/// <summary>
		/// Severity, most severe first: a message is written when its type is at or below
		/// LowerLimit, so LowerLimit >= DEBUG means everything is written.
		/// </summary>
		public enum LogMessageType {
			ERROR = 1,
			Error = ERROR,
			WARNING = 2,
			SEV_WARNING = WARNING,
			DEBUG = 3
		}

		private static readonly object _fileLock = new object();

		public static LogMessageType LowerLimit { get; set; } = LogMessageType.WARNING;

		/// <summary>Folder of the log files; the caller creates it.</summary>
		public static string LogFileLocation { get; set; }

		/// <summary>When true (the default) each written line is also echoed to the console.</summary>
		public static bool serviceInteractive { get; set; } = true;

		public static void LogMessage(LogMessageType type, string message) {
			LogMessage(type, "", message);
		}

		public static void LogMessage(LogMessageType type, string source, string message) {
			if (type > LowerLimit)
				return;
			string label = type == LogMessageType.ERROR ? "ERROR" : type == LogMessageType.WARNING ? "WARNING" : "DEBUG";
			string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}", DateTime.Now, label, source, message);
			if (serviceInteractive)
				Console.WriteLine(line);
			string folder = LogFileLocation;
			if (string.IsNullOrEmpty(folder))
				return;
			// A message that cannot be written is lost rather than thrown at the caller, which is
			// usually already handling an exception.
			try {
				lock (_fileLock) {
					string file = string.Format("{0}_{1:yyyyMMdd}.log", AppPaths.AppPaths.ApplicationName, DateTime.Now);
					File.AppendAllText(Path.Combine(folder, file), line + Environment.NewLine);
				}
			} catch (Exception) {
			}
		}
	}
}
