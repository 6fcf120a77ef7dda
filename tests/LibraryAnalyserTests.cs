using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	public class LibraryAnalyserTests
	{
		[Fact]
		public void StoppingAnAnalysisShowsNoStatisticsAndLetsTheNextOneStart()
		{
			StringBuilder tracks = new StringBuilder();
			for (int i = 1; i <= 5000; i++)
				tracks.Append("<key>" + i + "</key><dict><key>Track ID</key><integer>" + i + "</integer>" +
					"<key>Location</key><string>file://localhost/music/" + i + ".mp3</string></dict>");
			string library = Path.Combine(TestFolder.Enter(), "Library.xml");
			File.WriteAllText(library, "<plist version=\"1.0\"><dict><key>Tracks</key><dict>" + tracks +
				"</dict><key>Playlists</key><array/></dict></plist>");
			LibraryAnalyser analyser = new LibraryAnalyser(library);
			analyser.Show();
			Button analyse = PlaylistDialogTests.Field<Button>(analyser, "btnStandardAnalysis");

			analyse.PerformClick();
			analyse.PerformClick();
			for (int i = 0; i < 50; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}

			Assert.Equal("Analyse", analyse.Text);
			Assert.False(PlaylistDialogTests.Field<ToolStripProgressBar>(analyser, "progressBar").Visible);
			Assert.Null(PlaylistDialogTests.Field<object>(analyser, "standardAnalysisPanel"));
			analyser.Dispose();
		}

		[Fact]
		public void ALibraryThatFailsToLoadIsReportedAndTheNextAnalysisCanStart()
		{
			string library = Path.Combine(TestFolder.Enter(), "Library.xml");
			File.WriteAllText(library, "<plist version=\"1.0\"><dict><key>Tracks</key><dict>");
			LibraryAnalyser analyser = new LibraryAnalyser(library);
			analyser.Show();
			Button analyse = PlaylistDialogTests.Field<Button>(analyser, "btnStandardAnalysis");
			string reported = null;

			analyse.PerformClick();
			for (int i = 0; i < 300 && analyse.Text != "Analyse"; i++)
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Assembly != typeof(LibraryAnalyser).Assembly)
					{
						reported = f.Text;
						f.Invoke(new MethodInvoker(f.Close));
						break;
					}
				Application.DoEvents();
				Thread.Sleep(10);
			}

			Assert.NotNull(reported);
			Assert.Equal("Analyse", analyse.Text);
			analyser.Dispose();
		}
	}
}
