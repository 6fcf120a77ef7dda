/*
 * Runs the program's zone commands through ZoneCommand.New against the zone found at 127.0.0.1.
 * Each test checks HasExecuted, Message, Sound and the zone's own state. A command set for a later
 * time does not execute at once, so it is removed from ZoneCommand.Queue. SleepCommand._Sleeper is
 * cleared before and after each sleep test, so pending sleeps from other tests cannot be extended.
 */
using System;
using iTunesLibraryManager.Welratra;
using Welratra;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	/// <summary>
	/// The program's zone commands, run through ZoneCommand.New as the web host's Controller runs
	/// them for a request from the zone at this machine's address.
	/// </summary>
	[Collection("Welratra")]
	public class WelratraCommandTests
	{
		/// <summary>
		/// Registration and discovery both come before the lookup; without discovery, FindByAddress
		/// would have no zones to search.
		/// </summary>
		static ZonePlayer Zone()
		{
			ZoneCommand.RegisterCommands(typeof(WakeCommand).Assembly);
			ZonePlayer.WaitForDiscovery();
			return ZonePlayer.Zones.FindByAddress("127.0.0.1");
		}

		[Fact]
		public void QueueLengthAnswersTheSummedDurationsOfTheZonesQueue()
		{
			ZoneCommand cmd = ZoneCommand.New(Zone(), "/queuelength", "");
			Assert.True(cmd.HasExecuted);
			// The queue's durations add up to 7 minutes 30 seconds, written as hh:mm:ss.
			Assert.Equal("00:07:30", cmd.Message);
		}

		[Fact]
		public void WakeNowUnmutesAndRaisesTheVolumeToItsLevelWhileALaterTimeOnlySetsTheAlarm()
		{
			ZonePlayer zone = Zone();
			zone.Mute = true;
			// The argument is a time, then a volume: "now" runs at once and sets the volume to 2.
			WakeCommand now = (WakeCommand)ZoneCommand.New(zone, "/wake", "now,2");
			Assert.True(now.HasExecuted);
			Assert.False(zone.Mute);
			Assert.Equal(2, zone.Volume);
			Assert.Equal("Silence", now.Sound);
			Assert.True(zone.Shuffle); // its queue was replaced with its saved queue Wake, shuffled

			// "+30,9" means 30 minutes after CreateTime. Volume 9 is not applied yet, so the
			// volume stays at 2.
			WakeCommand later = (WakeCommand)ZoneCommand.New(zone, "/wake", "+30,9");
			ZoneCommand.Queue.Remove(later);
			Assert.False(later.HasExecuted);
			Assert.Equal(2, zone.Volume);
			Assert.Equal("Alarm Set: " + later.CreateTime.AddMinutes(30).ToString("M/dd/yy h:mmtt"), later.Message);
			Assert.Equal("Alarm Set", later.Sound);
		}

		[Fact]
		public void ASecondSleepExtendsThePendingOne()
		{
			ZonePlayer zone = Zone();
			SleepCommand._Sleeper.Clear();
			SleepCommand first = (SleepCommand)ZoneCommand.New(zone, "/sleep", "+5");
			// The first sleep is still pending, so the second one adds its 15 minutes to the first
			// one's 5. first.When becomes CreateTime plus 20 minutes, and second's message reports
			// that time.
			SleepCommand second = (SleepCommand)ZoneCommand.New(zone, "/sleep", "+15");
			ZoneCommand.Queue.Remove(first);
			SleepCommand._Sleeper.Clear();

			Assert.Equal(TimeSpan.FromMinutes(20), first.When - first.CreateTime);
			Assert.Equal("Sleep @ " + first.When.ToString("M/dd/yy h:mmtt"), second.Message);
			Assert.Equal("Sleep5", first.Sound);
			Assert.Equal("Sleep15", second.Sound);
			Assert.False(first.HasExecuted);
		}

		[Fact]
		public void ASleepOfAnHourOrMoreKeepsItsHours()
		{
			SleepCommand._Sleeper.Clear();
			// At 75 minutes the sleep keeps its full length of 1 hour 15 minutes, and the sound is
			// "OK" rather than one named after the minutes.
			SleepCommand sleep = (SleepCommand)ZoneCommand.New(Zone(), "/sleep", "+75");
			ZoneCommand.Queue.Remove(sleep);
			SleepCommand._Sleeper.Clear();

			Assert.Equal(TimeSpan.FromMinutes(75), sleep.When - sleep.CreateTime);
			Assert.Equal("OK", sleep.Sound);
		}
	}
}
