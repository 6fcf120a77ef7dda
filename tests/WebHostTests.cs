/*
 * Starts the web host on port 50405, serving files from the test folder. Each test sends raw HTTP
 * GET requests from a chosen loopback address and checks the MP3 stream that comes back, with ICY
 * metadata inserted into it. Every test starts its own server and stops it in a finally block, so
 * the port is free for the next test. Tests in the Welratra collection run one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using iTunesLibraryManager.Welratra.WebHost;
using Welratra;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	/// <summary>
	/// The web host started as Program and the main window start it, answering zone players.
	/// </summary>
	[Collection("Welratra")]
	public class WebHostTests
	{
		static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

		static Server StartServer()
		{
			Server server = new Server(50405, "/", folder);
			ZoneCommand.RegisterCommands(typeof(Server).Assembly);
			server.Start();
			ZonePlayer.WaitForDiscovery();
			return server;
		}

		static byte[] Get(string from, string path, out string head)
		{
			// Binding the client to the from address makes the server see that address as the
			// caller. The caller's address decides which zone, if any, the request belongs to.
			TcpClient client = new TcpClient(new IPEndPoint(IPAddress.Parse(from), 0));
			client.Connect("127.0.0.1", 50405);
			byte[] request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: localhost\r\nIcy-MetaData: 1\r\n\r\n");
			client.GetStream().Write(request, 0, request.Length);
			MemoryStream response = new MemoryStream();
			// This reads until the server closes the connection, so every response must end the
			// connection.
			client.GetStream().CopyTo(response);
			client.Close();
			// ASCII decoding turns each byte into one character, so offsets found in the text line
			// up with offsets in the byte array.
			string text = Encoding.ASCII.GetString(response.ToArray());
			// Adding 4 skips past the blank line, so end points at the first body byte.
			int end = text.IndexOf("\r\n\r\n") + 4;
			head = text.Substring(0, end);
			byte[] body = new byte[response.Length - end];
			Array.Copy(response.ToArray(), end, body, 0, body.Length);
			return body;
		}

		/// <summary>
		/// Icy-MetaInt 1024 means 1024 audio bytes come first. Byte 1024 then gives the metadata
		/// length in 16-byte blocks, and the NUL-padded title follows. For example,
		/// "StreamTitle='Hello';" has 20 characters, so 20/16+1 gives 2 blocks, which is 32 bytes,
		/// and TrimEnd removes the 12 NULs.
		/// </summary>
		static void AssertSoundWithTitle(byte[] body, string sound, string title)
		{
			byte[] mp3 = File.ReadAllBytes(Path.Combine(folder, "Sounds", sound + ".mp3"));
			Assert.Equal(new ArraySegment<byte>(mp3, 0, 1024), new ArraySegment<byte>(body, 0, 1024));
			Assert.Equal(title.Length / 16 + 1, body[1024]);
			Assert.Equal(title, Encoding.ASCII.GetString(body, 1025, body[1024] * 16).TrimEnd('\0'));
		}

		[Fact]
		public void CommandFromAZoneIsAnsweredWithItsSoundAndMessageAsStreamTitle()
		{
			Server server = StartServer();
			try
			{
				string head;
				byte[] body = Get("127.0.0.1", "/test", out head);
				Assert.StartsWith("HTTP/1.1 200 OK\r\n", head);
				Assert.Contains("Content-Type: audio/mpeg\r\n", head);
				Assert.Contains("Icy-Name: ZoneCommander Response\r\n", head);
				Assert.Contains("Icy-MetaInt: 1024\r\n", head);
				AssertSoundWithTitle(body, "Hello", "StreamTitle='Hello';");
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ASoundThatIsOpenForReadingElsewhereIsStillSent()
		{
			Server server = StartServer();
			try
			{
				string head;
				// The file stays open with FileShare.Read, so the server can send it only if it
				// opens the file for reading alone.
				using (File.Open(Path.Combine(folder, "Sounds", "Hello.mp3"), FileMode.Open, FileAccess.Read, FileShare.Read))
					AssertSoundWithTitle(Get("127.0.0.1", "/test", out head), "Hello", "StreamTitle='Hello';");
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void UnknownCommandAnswersErrorAndACallerWithoutAZoneGetsOkWithAnEmptyTitle()
		{
			Server server = StartServer();
			try
			{
				string head;
				AssertSoundWithTitle(Get("127.0.0.1", "/nosuchcommand?1", out head), "Error", "StreamTitle='ERROR';");

				byte[] body = Get("127.0.0.2", "/test", out head);
				Assert.StartsWith("HTTP/1.1 200 OK\r\n", head);
				AssertSoundWithTitle(body, "OK", "StreamTitle='';");
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
