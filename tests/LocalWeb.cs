// The internet check's web, on this machine: HTTP_PROXY points at a local port where nothing
// listens (the request fails as it does with no network) until Answer starts a listener there.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

sealed class LocalWeb : IDisposable
{
    readonly string saved = Environment.GetEnvironmentVariable("HTTP_PROXY");
    readonly int port;
    TcpListener listener;

    public LocalWeb()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
    }

    /// <summary>From now on every request is answered 200 OK.</summary>
    public void Answer()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                    using (var c = listener.AcceptTcpClient())
                    {
                        var s = c.GetStream();
                        s.ReadExactly(new byte[1], 0, 1);
                        var ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        s.Write(ok, 0, ok.Length);
                    }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        listener?.Stop();
        Environment.SetEnvironmentVariable("HTTP_PROXY", saved);
    }
}
