/*
 * Gives the offer tests a local web server that answers 200 to every request. The constructor
 * finds a free port, starts an HttpListener on it and answers requests on a background thread
 * until Dispose closes the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>A small web server on 127.0.0.1 that answers 200 to every request.</summary>
public class WebServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url;

    public WebServer()
    {
        // Binding to port 0 lets the OS pick a free port, which is read and then released for the
        // HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                // Closing the listener makes GetContext throw, and the empty catch ends the
                // thread.
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    c.Response.StatusCode = 200;
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public void Dispose() { listener.Close(); }
}
