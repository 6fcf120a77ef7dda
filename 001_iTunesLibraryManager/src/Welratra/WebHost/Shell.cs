// SHELL ONLY (issue 6 open): the members Server and Controller use, so the build passes.
using System;

namespace iTunesLibraryManager.Welratra.WebHost
{
    public class Connection { }
    public class Host
    {
        public Server _server;
        public string Address;
        public string VirtualPath;
        public string PhysicalPath;
        public string NormalizedVirtualPath;
        public void Configure(Server server, int port, string virtualPath, string physicalPath, object x) { _server = server; VirtualPath = virtualPath; PhysicalPath = physicalPath; NormalizedVirtualPath = virtualPath; }
        public bool IsVirtualPathAppPath(string path) { return false; }
        public bool IsVirtualPathInApp(string path) { return false; }
        public void Start() { }
        public void Stop() { }
    }
    public class Request
    {
        public Host _host;
        public string FilePath;
        public string QueryString;
        public Request(Host host, Connection connection) { _host = host; }
        public virtual void process() { }
        public string GetRemoteAddress() { return null; }
        public string GetRequestHeader(string name) { return null; }
        public void SendStatus(int code, string text) { }
        public void SendResponseHeader(string name, string value) { }
        public void FlushResponse() { }
        public void SendResponseFromMemory(byte[] data, int length) { }
        public bool IsClientConnected() { return false; }
    }
}
