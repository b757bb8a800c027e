// Stand-in for the game's server (not available here): a small HTTP listener on 127.0.0.1 that
// accepts the posted JSON, keeps what it got, and answers success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly List<KeyValuePair<string, string>> received = new List<KeyValuePair<string, string>>();

    /// <summary>The base address requests go to, ending in "/".</summary>
    public string Address { get; }

    public GameServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>What was posted so far: the path after the address, and the body.</summary>
    public List<KeyValuePair<string, string>> Received
    {
        get { lock (received) return new List<KeyValuePair<string, string>>(received); }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            lock (received) received.Add(new KeyValuePair<string, string>(context.Request.Url.AbsolutePath.TrimStart('/'), body));
            byte[] answer = Encoding.UTF8.GetBytes("{\"success\":true}");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Close(); }
}
