// Stand-in for the game's server: an HttpListener on the loopback URL that it is given. It answers 200
// to the reachability verifier (GET verify) and to a member check (POST check_member), which it prints
// and keeps; anything else gets 404.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

public class GameServer
{
    private readonly HttpListener listener = new HttpListener();

    /// <summary>The device identifiers of the member checks received, in order.</summary>
    public List<string> Member_Checks { get; } = new List<string>();

    /// <param name="url">A prefix such as http://127.0.0.1:5000/</param>
    public GameServer(string url)
    {
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string path = context.Request.Url.AbsolutePath;
            context.Response.StatusCode = 404;
            if (path == "/verify")
            {
                context.Response.StatusCode = 200;
            }
            else if (path == "/check_member" && context.Request.HttpMethod == "POST")
            {
                string id = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (Member_Checks)
                {
                    Member_Checks.Add(id);
                }
                System.Console.WriteLine("server: member check from " + id);
                context.Response.StatusCode = 200;
            }
            context.Response.Close();
        }
    }
}
