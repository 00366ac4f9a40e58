using System;
using System.IO;
using System.Reflection;

namespace ValdaRix.Common.AppPaths {
	/// <summary>
	/// Per-user folders of the ValdaRix programs: root = LocalApplicationData\ValdaRix, logs in
	/// root\Logs, a program's own data in root\&lt;program name&gt;. The callers create the folders.
	/// </summary>
	public static class AppPaths {
		/// <summary>Name of the running program (its entry assembly), "ValdaRix" when there is none.</summary>
		internal static string ApplicationName {
			get {
				Assembly entry = Assembly.GetEntryAssembly();
				return entry == null ? "ValdaRix" : entry.GetName().Name;
			}
		}

		public static string GetUserAppDataRoot() {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValdaRix");
		}

		public static string GetUserAppDataLogPath() {
			return Path.Combine(GetUserAppDataRoot(), "Logs");
		}

		public static string GetUserAppDataPath() {
			return Path.Combine(GetUserAppDataRoot(), ApplicationName);
		}

		/// <summary>A new, not yet created file name in the program's data folder.</summary>
		public static string GetUserTempFileName() {
			return Path.Combine(GetUserAppDataPath(), Guid.NewGuid().ToString("N") + ".tmp");
		}
	}
}
