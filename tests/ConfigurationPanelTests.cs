using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	public class ConfigurationPanelTests
	{
		/// <summary>
		/// Starts the main window on a config.xml holding one saved configuration, so its Load
		/// builds the tab and panel without asking to add one.
		/// </summary>
		static iTunesLibraryManager StartWithOneConfiguration(out LibraryTransformConfiguration config)
		{
			string dir = TestFolder.Enter();
			File.WriteAllText(Path.Combine(dir, "Library.xml"), "<plist/>");
			string xml = File.ReadAllText("config.xml").Replace("<LibraryTransformConfigurations />",
				"<LibraryTransformConfigurations><LibraryTransformConfiguration><Description>Mine</Description>" +
				"<SourceLibrary>" + Path.Combine(dir, "Library.xml") + "</SourceLibrary>" +
				"<DestinationLibrary>" + Path.Combine(dir, "Out.xml") + "</DestinationLibrary>" +
				"</LibraryTransformConfiguration></LibraryTransformConfigurations>");
			File.WriteAllText("config.xml", xml);
			iTunesLibraryManager main = new iTunesLibraryManager();
			main.Show();
			config = (LibraryTransformConfiguration)Config.getInstance().getLibraryTransformConfigurations().getEditableConfigurations()[0];
			return main;
		}

		static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Clicks Save and returns the caption of the message box it shows, or null. The box is
		/// modal, so a timer ticking inside its loop closes it.
		/// </summary>
		static string ClickSave(iTunesLibraryManager main)
		{
			string shown = null;
			Timer closer = new Timer();
			closer.Interval = 100;
			closer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!(f is iTunesLibraryManager))
					{
						shown = f.Text;
						f.Close();
						return;
					}
				}
			};
			closer.Start();
			Find<Button>(main, "btnSave").PerformClick();
			closer.Stop();
			return shown;
		}

		[Fact]
		public void EditingThroughThePanelMarksUnsavedAndSaveWritesWhatWasEntered()
		{
			LibraryTransformConfiguration config;
			iTunesLibraryManager main = StartWithOneConfiguration(out config);
			LibraryTransformConfigurationPanel panel = config.LibraryTransformConfigurationPanel;
			Assert.True(config.Saved);

			Find<TextBox>(panel, "tbDescription").Text = "Edited";
			Assert.False(config.Saved);
			Assert.Equal("Edited *", config.TabPage.Text);

			Find<CheckBox>(panel, "cbClearTrackRatings").Checked = true;
			Find<RadioButton>(panel, "rbExcludeAllPlaylists").Checked = true;
			Find<CheckBox>(panel, "cbDefineTransformationRules").Checked = true;
			Find<TextBox>(panel, "tbTrackMappingDataFile").Text = "map.tmd";
			IList rules = (IList)typeof(LibraryTransformConfigurationPanel)
				.GetField("transformRulePanelArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
			Button add = (Button)Find<Panel>(panel, "panelTransformRules").Controls[1].Controls[0];
			add.PerformClick();
			add.PerformClick();
			TransformRuleControls kept = (TransformRuleControls)rules[1];
			kept.sourceMediaTypeCombo.SelectedIndex = 0;
			kept.tbFind.Text = @"\src\";
			kept.tbReplace.Text = @"\dst\";
			kept.destinationMediaTypeCombo.SelectedIndex = 1;
			((TransformRuleControls)rules[0]).btnRemove.PerformClick();

			Assert.Null(ClickSave(main));
			Assert.True(config.Saved);
			Assert.Equal("Edited", config.TabPage.Text);
			XmlDocument saved = new XmlDocument();
			saved.Load("config.xml");
			XmlNode written = saved.SelectSingleNode("//LibraryTransformConfiguration");
			Assert.Equal("Edited", written["Description"].InnerText);
			Assert.Equal("true", written["ClearTrackRatings"].InnerText);
			Assert.Equal("ExcludeAllPlaylists", written["PlaylistFilteringMode"].InnerText);
			Assert.Equal("map.tmd", written["Transformation"]["TrackMappingDataFile"].InnerText);
			XmlNodeList writtenRules = written.SelectNodes("Transformation/TransformRules/TransformRule");
			Assert.Equal(1, writtenRules.Count);
			Assert.Equal(@"\src\", writtenRules[0]["Find"].InnerText);
			Assert.Equal(Constants.ANY_AUDIO_FORMAT_ID.ToString(), writtenRules[0]["SourceAudioType"].InnerText);
			Assert.Equal("2", writtenRules[0]["DestinationAudioType"].InnerText);
			main.Dispose();
		}

		[Fact]
		public void SaveFailingValidationShowsTheMessageAndLeavesConfigXmlAsItWas()
		{
			LibraryTransformConfiguration config;
			iTunesLibraryManager main = StartWithOneConfiguration(out config);
			byte[] before = File.ReadAllBytes("config.xml");
			Find<TextBox>(config.LibraryTransformConfigurationPanel, "tbSourceLibrary").Text = "missing.xml";

			Assert.NotNull(ClickSave(main));
			Assert.False(config.Saved);
			Assert.Equal(before, File.ReadAllBytes("config.xml"));
			main.Dispose();
		}

		static void ClickMenuItem(iTunesLibraryManager main, string name)
		{
			((ToolStripMenuItem)typeof(iTunesLibraryManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).PerformClick();
		}

		[Fact]
		public void SavingOneConfigurationKeepsAnotherAsItWasLastSaved()
		{
			LibraryTransformConfiguration mine;
			iTunesLibraryManager main = StartWithOneConfiguration(out mine);
			ClickMenuItem(main, "mainMenuAddNewITunesLibraryMenuItem");
			LibraryTransformConfiguration added = (LibraryTransformConfiguration)Config.getInstance().getLibraryTransformConfigurations().getEditableConfigurations()[1];
			Find<TextBox>(added.LibraryTransformConfigurationPanel, "tbDescription").Text = "Car Library";
			Find<TextBox>(added.LibraryTransformConfigurationPanel, "tbSourceLibrary").Text = mine.SourceLibrary;
			Find<TextBox>(added.LibraryTransformConfigurationPanel, "tbDestinationLibrary").Text = Path.GetFullPath("Car.xml");
			Assert.Null(ClickSave(main));
			Find<TextBox>(added.LibraryTransformConfigurationPanel, "tbDescription").Text = "Car Library 2";

			Find<TabControl>(main, "tabConfigurations").SelectedIndex = 0;
			Find<TextBox>(mine.LibraryTransformConfigurationPanel, "tbDescription").Text = "Mine 2";
			Assert.Null(ClickSave(main));

			XmlDocument saved = new XmlDocument();
			saved.Load("config.xml");
			XmlNodeList descriptions = saved.SelectNodes("//LibraryTransformConfiguration/Description");
			Assert.Equal(new[] { "Mine 2", "Car Library" }, new[] { descriptions[0].InnerText, descriptions[1].InnerText });
			Assert.Equal(2, descriptions.Count);
			main.Dispose();
		}

		[Fact]
		public void SavingSettingsThatTurnTheTrayOnKeepsOneTabPerConfiguration()
		{
			LibraryTransformConfiguration config;
			iTunesLibraryManager main = StartWithOneConfiguration(out config);
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is ApplicationSettingsForm)
					{
						Find<CheckBox>(f, "cbMinimizeToSystemTray").Checked = true;
						Find<Button>(f, "btnSaveSettings").PerformClick();
						return;
					}
				}
			};
			answer.Start();
			ClickMenuItem(main, "mainMenuSettingsMenuItem");
			answer.Stop();
			Application.DoEvents();

			Assert.True(ApplicationSettings.getInstance().MinimizeToSystemTray);
			Assert.Equal(1, Find<TabControl>(main, "tabConfigurations").TabCount);
			NotifyIcon tray = (NotifyIcon)typeof(iTunesLibraryManager).GetField("notifyIcon1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
			Assert.True(tray.Visible);
			main.Dispose();
		}
	}
}
