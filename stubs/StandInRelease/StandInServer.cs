/*
 * Stand-in for the release server: serves the files of one folder, by name, over HTTP on
 * 127.0.0.1 at a free port, until it is disposed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

internal sealed class StandInServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder;
    /// <summary>
    /// The server's address, ending in '/'.
    /// </summary>
    internal readonly string BaseUrl;

    internal StandInServer(string folder)
    {
        this.folder = folder;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start(); BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/"; probe.Stop();
        listener.Prefixes.Add(BaseUrl); listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync().ConfigureAwait(false); } catch (Exception) { return; }
            try
            {
                string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                if (!File.Exists(path)) context.Response.StatusCode = 404;
                else using (var file = File.OpenRead(path)) { context.Response.ContentLength64 = file.Length; await file.CopyToAsync(context.Response.OutputStream).ConfigureAwait(false); }
                context.Response.Close();
            }
            // A client that stops reading, as the installer does on a refused download, only
            // ends its own response.
            catch (Exception) { context.Response.Abort(); }
        }
    }

    public void Dispose() { listener.Close(); }
}
