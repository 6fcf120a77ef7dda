/*
 * Parses one HTTP request head when constructed. It splits on CRLF, takes the URL from the first
 * line, and stores each later "name: value" line in a case-insensitive table, where a repeated
 * name keeps its last value. The response side only buffers a status and headers until
 * FlushResponse writes them once. A SendStatus or SendResponseHeader after that first flush never
 * reaches the client. process() does nothing here and is meant to be overridden.
 */
using System;
using System.Collections;
using System.Text;

namespace iTunesLibraryManager.Welratra.WebHost
{
    /// <summary>
    /// One HTTP request read from a connection, and its response; a subclass's process() answers
    /// it. The status line and headers go out once, before the first body bytes or at the first
    /// flush.
    /// </summary>
    public class Request
    {
        public Host _host;
        Connection _connection;
        string _filePath;
        string _queryString;
        Hashtable _requestHeaders = new Hashtable(StringComparer.OrdinalIgnoreCase);
        string _status = "200 OK";
        StringBuilder _responseHeaders = new StringBuilder();
        bool _headersSent;

        public Request(Host host, Connection connection)
        {
            _host = host;
            _connection = connection;

            string[] lines = connection.ReadRequestHeaders().Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // "GET /a/b?x=1 HTTP/1.1" yields "/a/b?x=1". A first line with fewer than two
            // space-separated fields throws.
            string url = lines[0].Split(' ')[1];
            int query = url.IndexOf('?');
            _filePath = query < 0 ? url : url.Substring(0, query);
            // Splits at the first '?': path "/a/b", query "x=1"; with no '?' the query is "".
            _queryString = query < 0 ? "" : url.Substring(query + 1);

            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                // Requiring colon > 0 skips blank lines and lines with no name. "Host: h:80"
                // splits at the first colon into "Host" and "h:80".
                if (colon > 0)
                {
                    _requestHeaders[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
            }
        }

        public string FilePath { get { return _filePath; } }
        public string QueryString { get { return _queryString; } }

        public virtual void process()
        {
        }

        public string GetRemoteAddress()
        {
            return _connection.RemoteIP;
        }

        public string GetRequestHeader(string name)
        {
            // Returns null when the header was not sent.
            return (string)_requestHeaders[name];
        }

        public bool IsClientConnected()
        {
            return _connection.Connected;
        }

        public void SendStatus(int code, string text)
        {
            // SendStatus(404, "Not Found") stores "404 Not Found".
            _status = code + " " + text;
        }

        public void SendResponseHeader(string name, string value)
        {
            _responseHeaders.Append(name + ": " + value + "\r\n");
        }

        public void FlushResponse()
        {
            if (!_headersSent)
            {
                _headersSent = true;
                // The head is the status line, then each buffered header with its own CRLF, then
                // an empty line that ends it.
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + _status + "\r\n" + _responseHeaders + "\r\n");
                _connection.Write(head, head.Length);
            }
        }

        public void SendResponseFromMemory(byte[] data, int length)
        {
            FlushResponse();
            // The length lets a caller send only the front part of a larger buffer.
            _connection.Write(data, length);
        }
    }
}
