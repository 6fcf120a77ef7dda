/*
 * Hosts a web application on a chosen or generated port by wrapping a Host object built from the
 * virtual path and physical folder. The constructor normalises the folder, creates the host and
 * records itself in the static _server field. Start and Stop forward to the host, Restart builds
 * and starts a new host on a thread pool thread, and MapPath turns request paths into file paths
 * under the host's folder.
 */
using System;
using System.Net;
using System.Security.Permissions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace iTunesLibraryManager.Welratra.WebHost
{
    public class Server
    {
        int _port;
        string _virtualPath;
        string _physicalPath;
        WaitCallback _restartCallback;
        /// <summary>
        /// A port of 0 draws from this shared counter, so the first two such servers get 50406 and
        /// 50407.
        /// </summary>
        static int _portNext = 50406;

        Host _host;

        public Server(int port, string virtualPath, string physicalPath)
        {
            if (port == 0)
                _port = _portNext++;
            else
                _port = port;

            _virtualPath = virtualPath;
            // Adds a trailing backslash so the folder can be joined directly with relative paths.
            _physicalPath = physicalPath.EndsWith(@"\") ? physicalPath : physicalPath + @"\";
            
            _restartCallback = new WaitCallback(RestartCallback);
            CreateHost();

            // Each new instance replaces the one stored here.
            Server._server = this;
        }

        public string PhysicalPath { get { return _physicalPath; } }
        public string Address
        {
            get
            {
                // The host's own address is used only when the host name is null.
                return Dns.GetHostName() ?? _host.Address;
            }
        }

        public string IPAddress
        {
            get
            {
                string strHostName = Dns.GetHostName();
                IPAddress[] ipAddresses = Dns.GetHostEntry(strHostName).AddressList;
                // Returns on the first address in the list, or null when the list is empty.
                foreach (IPAddress ip in ipAddresses)
                {
                    // An IPv6 address is bracketed, as RootUrl follows it with the port.
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                        return "[" + ip + "]";
                    return ip.ToString();
                }
                return null;
            }
        }


        public int Port { get { return _port; } }
        public string RootUrl { get { return "http://" + IPAddress + ":" + _port + _virtualPath; } }
        public string VirtualPath { get { return _virtualPath; } }

        void CreateHost()
        {
            _host = new Host();
            _host.Configure(this, _port, _virtualPath, _physicalPath, null);
        }

        public void Restart()
        {
            // The rebuild runs on a pool thread, so Restart returns at once.
            ThreadPool.QueueUserWorkItem(_restartCallback);
        }

        void RestartCallback(object unused)
        {
            CreateHost();
            Start();
        }

        public void Start()
        {
            if (_host != null)
                _host.Start();
        }

        public void Stop()
        {
            if (_host != null)
            {
                try
                {
                    // Exceptions from the host's Stop are swallowed, so Stop never throws.
                    _host.Stop();
                }
                catch
                {
                }
            }
        }

        public string MapPath(string path)
        {
            string mapped = String.Empty;
            // Maps the root to the host folder only when the app sits at "/", and otherwise to the
            // system directory.
            if (path == null || path.Length == 0 || path.Equals("/"))
            {
                if (_host.VirtualPath == "/")
                {
                    mapped = _host.PhysicalPath;
                }
                else
                {
                    mapped = Environment.SystemDirectory;
                }
            }
            else if (_host.IsVirtualPathAppPath(path))
            {
                mapped = _host.PhysicalPath;
            }
            else if (_host.IsVirtualPathInApp(path))
            {
                // Drops the app prefix; with PhysicalPath "C:\site\" and path "/app/img/a.png"
                // under NormalizedVirtualPath "/app/", this gives "C:\site\img/a.png".
                mapped = _host.PhysicalPath + path.Substring(_host.NormalizedVirtualPath.Length);
            }
            else if (path.StartsWith("/"))
            {
                mapped = _host.PhysicalPath + path.Substring(1);
            }
            else
            {
                mapped = _host.PhysicalPath + path;
            }
            // Turns forward slashes into backslashes, then trims one trailing backslash unless it
            // follows a drive colon: "C:\site\" becomes "C:\site", but "C:\" stays.
            mapped = mapped.Replace( '/', '\\');
            if( mapped.EndsWith("\\") && !mapped.EndsWith(":\\"))
            {
                mapped = mapped.Substring(0, mapped.Length-1);
            }
            return mapped;
        }


        public static Server _server;
    }
}
