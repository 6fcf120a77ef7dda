/*
 * Serves HTTP on a configured port. Configure must run before Start, since Start binds using the
 * stored port. Start binds a TcpListener on all local addresses and runs an accept loop on a
 * background thread. Each accepted socket is wrapped in a Connection and handled on a thread-pool
 * thread. That thread builds a Controller from this host and the connection, runs its process(),
 * flushes the response and closes the connection. Stop closes the listener, which makes the
 * pending accept throw and ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace iTunesLibraryManager.Welratra.WebHost
{
    /// <summary>
    /// Listens on the server's port and hands each connection's request to a Controller.
    /// </summary>
    public class Host
    {
        public Server _server;
        int _port;
        string _virtualPath;
        string _normalizedVirtualPath;
        string _physicalPath;
        IPAddress _address = IPAddress.Any;
        TcpListener _listener;

        public void Configure(Server server, int port, string virtualPath, string physicalPath, object unused)
        {
            _server = server;
            _port = port;
            _virtualPath = virtualPath;
            // Gives the path a trailing slash: "/app" becomes "/app/", while "/app/" stays as it
            // is.
            _normalizedVirtualPath = virtualPath.EndsWith("/") ? virtualPath : virtualPath + "/";
            _physicalPath = physicalPath;
        }

        public string Address { get { return _address.ToString(); } }
        public string VirtualPath { get { return _virtualPath; } }
        public string NormalizedVirtualPath { get { return _normalizedVirtualPath; } }
        public string PhysicalPath { get { return _physicalPath; } }

        public bool IsVirtualPathAppPath(string path)
        {
            // Case-insensitive, so "/APP" and "/App/" both match a virtual path of "/app".
            return String.Compare(path, _virtualPath, true) == 0 || String.Compare(path, _normalizedVirtualPath, true) == 0;
        }

        public bool IsVirtualPathInApp(string path)
        {
            // The trailing slash keeps "/application" out of "/app"; "/app" itself is not in the
            // app, only the paths under "/app/".
            return path.StartsWith(_normalizedVirtualPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Binds the port here, so that a port in use fails the caller, then accepts on a
        /// background thread.
        /// </summary>
        public void Start()
        {
            _listener = new TcpListener(_address, _port);
            _listener.Start();

            Thread thread = new Thread(Accept);
            // A background thread does not keep the process alive after the main thread exits.
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        void Accept()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = _listener.AcceptSocket();
                }
                catch (Exception)
                {
                    // Stop() closed the listener.
                    return;
                }
                // Handing the connection to the pool lets the loop go straight back to accepting.
                ThreadPool.QueueUserWorkItem(new WaitCallback(OnConnection), new Connection(socket));
            }
        }

        void OnConnection(object state)
        {
            Connection connection = (Connection)state;
            try
            {
                Controller controller = new Controller(this, connection);
                controller.process();
                // Sends the status line and headers even when process() wrote no body.
                controller.FlushResponse();
            }
            catch (Exception)
            {
                // A client that hangs up mid-response ends it.
            }
            finally
            {
                // Runs after both success and failure, so every accepted socket is closed.
                connection.Close();
            }
        }
    }
}
