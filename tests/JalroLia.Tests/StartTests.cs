/*
 * Checks that the WPF start page is really built into the executable: StartupUri is read from the
 * App.xaml copy embedded in the test assembly, JalroLia.exe is loaded from the test's own folder,
 * and the keys of its g.resources are searched for the page.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Xunit;

namespace JalroLia.Tests
{
	public class StartTests
	{
		/// <summary>WPF opens App's StartupUri from JalroLia.g.resources, where the page lies
		/// compiled to BAML under its lower-case name.</summary>
		[Fact]
		public void StartupUri_NamesAPageCompiledIntoTheResources()
		{
			Assembly tests = typeof(StartTests).Assembly;
			string startup = XDocument.Load(tests.GetManifestResourceStream("App.xaml")).Root.Attribute("StartupUri").Value;
			Assembly exe = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(new System.Uri(tests.CodeBase).LocalPath), "JalroLia.exe"));
			var names = new List<string>();
			using (var reader = new ResourceReader(exe.GetManifestResourceStream("JalroLia.g.resources")))
				foreach (DictionaryEntry entry in reader)
					names.Add((string)entry.Key);
			// The resource keys are lower-case BAML paths, so a StartupUri of Views/Main.xaml must
			// appear as views/main.baml.
			Assert.Contains(Path.ChangeExtension(startup, ".baml").ToLowerInvariant(), names);
		}
	}
}
