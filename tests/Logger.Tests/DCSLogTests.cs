/*
 * Logs one Error, one SEV_WARNING and one DEBUG message into a fresh temporary folder. Only the
 * first two may reach the single .log file, as tab-separated lines.
 */
using System.IO;
using ValdaRix.Common.Logger;
using Xunit;

namespace Logger.Tests
{
	public class DCSLogTests
	{
		[Fact]
		public void LogMessage_WritesWhatReachesTheLimit_DropsTheRest()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			DCSLog.serviceInteractive = false;
			DCSLog.LogFileLocation = folder;
			try {
				// DEBUG must rank above LowerLimit, so the DEBUG message below is expected to be
				// dropped.
				Assert.True(DCSLog.LowerLimit < DCSLog.LogMessageType.DEBUG);
				DCSLog.LogMessage(DCSLog.LogMessageType.Error, "Load", "bad disc");
				DCSLog.LogMessage(DCSLog.LogMessageType.SEV_WARNING, "odd markup");
				DCSLog.LogMessage(DCSLog.LogMessageType.DEBUG, "StartAll", "chatter");

				string[] lines = File.ReadAllLines(Assert.Single(Directory.GetFiles(folder, "*.log")));
				Assert.Equal(2, lines.Length);
				Assert.EndsWith("\tERROR\tLoad\tbad disc", lines[0]);
				// The two-argument call has no source, which leaves an empty field between the two
				// tabs.
				Assert.EndsWith("\tWARNING\t\todd markup", lines[1]);
			} finally {
				// LogFileLocation is static, so it is reset here so that later tests do not log
				// into the deleted folder.
				DCSLog.LogFileLocation = null;
				Directory.Delete(folder, true);
			}
		}
	}
}
