/*
 * Wraps one accepted client socket: request headers are read byte by byte up to the blank line,
 * and replies are sent as raw bytes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace iTunesLibraryManager.Welratra.WebHost
{
    /// <summary>
    /// An accepted client socket.
    /// </summary>
    public class Connection
    {
        Socket _socket;

        public Connection(Socket socket)
        {
            _socket = socket;
        }

        public bool Connected { get { return _socket.Connected; } }

        public string RemoteIP
        {
            get { return ((IPEndPoint)_socket.RemoteEndPoint).Address.ToString(); }
        }

        /// <summary>
        /// Reads the request line and headers, up to the blank line that ends them.
        /// </summary>
        public string ReadRequestHeaders()
        {
            StringBuilder sb = new StringBuilder();
            // A one-byte buffer means no byte after the blank line is consumed, so any request
            // body stays unread in the socket.
            byte[] buffer = new byte[1];
            // Stops at CRLFCRLF, or when Receive returns 0 because the peer closed; the partial
            // text is then returned.
            while (!sb.ToString().EndsWith("\r\n\r\n") && _socket.Receive(buffer) > 0)
            {
                // Each byte becomes one char unchanged, so multi-byte UTF-8 text is not decoded.
                sb.Append((char)buffer[0]);
            }
            return sb.ToString();
        }

        public void Write(byte[] data, int length)
        {
            // Sends only the first length bytes of data.
            _socket.Send(data, length, SocketFlags.None);
        }

        public void Close()
        {
            _socket.Close();
        }
    }
}
