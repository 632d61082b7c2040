// Stand-in for the game's resource/update server (the server behind AppConst.UrlVersion and
// UrlRes): a small HTTP server on 127.0.0.1 that serves the files of a folder by URL path. The game
// keeps its URLs and reaches it through the standard http_proxy and https_proxy settings, so a
// request line may carry a whole URL ("GET http://host/a/b HTTP/1.1"); only its path is used. An
// https request comes as "CONNECT host:443": the server answers it itself over TLS, with a
// certificate for that host signed by a certificate authority it makes when the process starts
// (CertificateFile, which the host has the process trust).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

public sealed class ResourceServer : IDisposable
{
    static readonly X509Certificate2 sAuthority = MakeCertificate("CN=Resource server stand-in", null);
    static readonly Dictionary<string, X509Certificate2> sHostCertificates = new Dictionary<string, X509Certificate2>();
    readonly TcpListener mListener;
    readonly string mRoot;

    /// <summary>The PEM file of the certificate authority that signs the https answers; removed when the process ends.</summary>
    public static readonly string CertificateFile = Path.Combine(Path.GetTempPath(), "resource-server-" + Environment.ProcessId + ".pem");

    static ResourceServer()
    {
        File.WriteAllText(CertificateFile, sAuthority.ExportCertificatePem());
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(CertificateFile);
    }

    /// <summary>The authority's own certificate when host is null, else one for host signed by it.</summary>
    static X509Certificate2 MakeCertificate(string subject, string host)
    {
        ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256);
        DateTimeOffset from = DateTimeOffset.UtcNow.AddDays(-1);
        if (host == null)
        {
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            return request.CreateSelfSigned(from, from.AddYears(10));
        }
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        return request.Create(sAuthority, from, from.AddYears(1), Guid.NewGuid().ToByteArray()).CopyWithPrivateKey(key);
    }

    static X509Certificate2 HostCertificate(string host)
    {
        lock (sHostCertificates)
        {
            if (!sHostCertificates.TryGetValue(host, out X509Certificate2 certificate))
            {
                certificate = sHostCertificates[host] = MakeCertificate("CN=" + host, host);
            }
            return certificate;
        }
    }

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
        {
            Stream stream = client.GetStream();
            string[] parts = ReadRequest(stream);
            if (parts == null) return;
            if (parts.Length == 3 && parts[0] == "CONNECT")
            {
                byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                stream.Write(established, 0, established.Length);
                var tls = new SslStream(stream);
                try
                {
                    tls.AuthenticateAsServer(HostCertificate(parts[1].Split(':')[0]));
                }
                catch (Exception)
                {
                    return;
                }
                stream = tls;
                parts = ReadRequest(stream);
                if (parts == null) return;
            }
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
            stream.Dispose();
        }
    }

    /// <summary>The words of the request line (null when the client sent none); the headers are read and dropped.</summary>
    static string[] ReadRequest(Stream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        string requestLine = reader.ReadLine();
        if (requestLine == null) return null;
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        return requestLine.Split(' ');
    }

    public void Dispose()
    {
        mListener.Stop();
    }
}
