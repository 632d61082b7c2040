// Stand-in for the game's resource/update server (the server behind AppConst.UrlVersion and
// UrlRes): a small HTTP server on 127.0.0.1 that serves the files of a folder by URL path. The game
// keeps its URLs and reaches it through the standard http_proxy setting, so a request line may carry
// a whole URL ("GET http://host/a/b HTTP/1.1"); only its path is used. An https request (CONNECT)
// cannot be served here and is refused.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class ResourceServer : IDisposable
{
    readonly TcpListener mListener;
    readonly string mRoot;

    /// <summary>The folder whose files are served; the files under stubs/ResourceServer/files by default.</summary>
    public ResourceServer(string root, int port = 0)
    {
        mRoot = Path.GetFullPath(root);
        mListener = new TcpListener(IPAddress.Loopback, port);
        mListener.Start();
        Task.Run(Accept);
    }

    public int Port
    {
        get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
    }

    /// <summary>The value for http_proxy that sends the game's requests here.</summary>
    public string ProxyUrl
    {
        get { return "http://127.0.0.1:" + Port; }
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await mListener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            if (requestLine == null) return;
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
            string[] parts = requestLine.Split(' ');
            byte[] body = null;
            string status = "404 Not Found";
            if (parts.Length < 2 || parts[0] != "GET")
            {
                status = "405 Method Not Allowed";
            }
            else
            {
                string path = parts[1];
                if (Uri.TryCreate(path, UriKind.Absolute, out Uri url)) path = url.AbsolutePath;
                string file = Path.GetFullPath(Path.Combine(mRoot, Uri.UnescapeDataString(path).TrimStart('/')));
                if (file.StartsWith(mRoot + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                    status = "200 OK";
                }
            }
            body = body ?? Encoding.ASCII.GetBytes(status);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    public void Dispose()
    {
        mListener.Stop();
    }
}
