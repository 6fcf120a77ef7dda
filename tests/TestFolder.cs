using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iTunesLibraryManager.Tests
{
	/// <summary>
	/// Gives a test its own current directory holding copies of the shipped config.xml and
	/// AppSettings.xml, as the program finds them at start, and drops the loaded singletons so
	/// they are read from there.
	/// </summary>
	public static class TestFolder
	{
		static readonly string shipped = AppDomain.CurrentDomain.BaseDirectory;

		public static string Enter()
		{
			string dir = Path.Combine(Path.GetTempPath(), "itlm-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(shipped, "config.xml"), Path.Combine(dir, "config.xml"));
			File.Copy(Path.Combine(shipped, "AppSettings.xml"), Path.Combine(dir, "AppSettings.xml"));
			Environment.CurrentDirectory = dir;
			typeof(Config).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(ApplicationSettings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			return dir;
		}
	}
}
