using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using Welratra;
using System.Reflection;

namespace iTunesLibraryManager.Welratra.WebHost
{
	/// <summary>
    /// Generates the stream for the network callback that triggers the Zone Controller code
	/// </summary>
	public class Controller : Request
	{
        public Server Server;

		public Controller(Host host, Connection connection) : base(host, connection)
        {
            Server = _host._server;
		}

		/// <summary>
		/// Answers a zone command with an MP3 stream. When no zone player matches the caller's
		/// address, no command runs and the default OK sound is sent.
		/// </summary>
		public override void process()
		{
			string message = null;
            string sound = null;

            global::Welratra.ZonePlayer zp = null;

            // Use the assembly associated with this request class to find the
            // embedded resources.
            Assembly respAssembly = this.GetType().Assembly;

            try
            {
                zp = global::Welratra.ZonePlayer.Zones.FindByAddress(GetRemoteAddress());
            }
            catch (Exception) { /* Ignore */ }

            ZoneCommand cmd = null;
            if (zp != null)
            {
                try
                {
                    cmd = ZoneCommand.New(zp, FilePath, QueryString);
                    message = cmd.Message;
                    sound = cmd.Sound;

                    // Get the containing assembly for the actual command class.
                    // It may be different from the 'default' assembly if the
                    // command class has an embedded custom response sound.
                    respAssembly = cmd.GetType().Assembly;
                }
                catch (Exception)
                {
                    // A failed command still gets an audible reply, using the Error sound.
                    message = "ERROR";
                    sound = "Error";
                }
            }

			SendStatus(200, "OK");
            SendResponseHeader("Content-Type", "audio/mpeg");
            
		    // Number of audio bytes between metadata blocks. It is announced in Icy-MetaInt and
		    // must match the interval used by SoundResponse.
		    int interval = 1024;

            if (GetRequestHeader("Icy-MetaData") == "1")
            {
                SendResponseHeader("Icy-Name", "ZoneCommander Response");
                SendResponseHeader("Icy-MetaInt", interval.ToString());
                FlushResponse();
                // Every block must carry its length byte, so a missing message is sent as an empty title.
                if (message == null) message = "";
            }
            else
            {
                // Remove the status strings if the player doesn't support
                // Shoutcast repsonse headers
                message = null;
            }

            string soundName = sound != null ? sound : "OK";

            // Looks for the sound embedded in the command's own assembly first, then falls back to
            // a file under the server's Sounds folder. If both fail, the 200 headers have already
            // gone out and the response ends with no audio.
            System.IO.Stream file = respAssembly.GetManifestResourceStream("WelratraCmd.Sounds." + soundName + ".mp3");
            if (file == null)
            {
                soundName = Server.MapPath("Sounds/" + soundName + ".mp3");

                try
                {
                    file = File.Open(soundName, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (System.Exception)
                {
                    return;
                }
            }

            try
            {
                SoundResponse(file, message, interval);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
		}

		// Send the stream header and then loop infinitely
		// sending the shoutcast XML
		public void SoundResponse(System.IO.Stream stm, string message, int interval)
		{
            System.Byte[] audio = new System.Byte[interval];
            System.Byte[] messageData = new System.Byte[1000];
            System.Byte[] messageSize = new System.Byte[1];

            bool sendSongHeader = true;

            while(IsClientConnected())
            {
                int len = stm.Read(audio, 0, interval);
                if(len <= 0) break;

                SendResponseFromMemory(audio, len);

                // Check to see if we need to send an Icy-MetaData block
                if(message != null && len == interval)
                {
                    if(sendSongHeader)
                    {
                        // The cap keeps the encoded title within the 1000-byte buffer. At most 515
                        // characters round up to 528 bytes.
                        if(message.Length > 500)
                        {
                            message = message.Substring(0, 500);
                        }
                        
                        string msg = "StreamTitle='" + message + "';";
                        
                        // Must be a muliple of 16
                        len = System.Text.Encoding.ASCII.GetBytes(msg, 0, msg.Length, messageData, 0);
                        // The length is rounded up to whole 16-byte units, always adding one unit.
                        // For example, 30 bytes gives size 2, so 32 bytes are sent, and 32 bytes
                        // gives size 3, so 48 bytes are sent. Padding bytes come from the
                        // zero-filled buffer.
                        int size = len / 16 + 1;
                        messageSize[0] = (byte)size;
                        SendResponseFromMemory(messageSize, 1);
                        SendResponseFromMemory(messageData, size * 16);
                        
                        sendSongHeader = false;
                    }
                    else
                    {
                        messageSize[0] = 0; // None in this block
                        SendResponseFromMemory(messageSize, 1);
                    }
                }

                FlushResponse();
            }

            stm.Close();
		}
		
		public void ResponseWrite(string s)
		{
            // ASCII needs one byte per character, so this buffer is larger than needed.
            byte[] buffer = new byte[s.Length * 2];

            int len = Encoding.ASCII.GetBytes(s, 0, s.Length, buffer, 0);

            SendResponseFromMemory(buffer, len);
		}

		private void SendPlaylist()
		{
			SendResponseHeader("Content-Type", "audio/scpls");
			SendResponseHeader("Accept-Ranges", "bytes");
			SendResponseHeader("Content-Disposition", "attachment; filename=play.pls");

            ResponseWrite("[playlist]\r");
            ResponseWrite("Title1=Wake up now\r");
            ResponseWrite("Length1=-1\r");
            ResponseWrite("NumberOfEntries=1\r");
            ResponseWrite("Version=2\r");

            SendResponseHeader("Content-Length", "71");
        }
	}
}
