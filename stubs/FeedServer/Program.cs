// Stand-in for the ad feed server, whose address does not resolve here. Started by hand:
//   mono stubs/FeedServer/bin/Debug/net48/FeedServer.exe PORT "KEYWORD" "DEST_URL"
// It answers every request on 127.0.0.1:PORT, whatever its path and query, with one ad as JSON
// ({"keyword": ..., "destUrl": ...}); the game reaches it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.Net;
using System.Text;

public static class FeedServer
{
    public static void Main(string[] args)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Ad feed on 127.0.0.1:" + args[0]);
        string json = "{\"keyword\":" + Quote(args[1]) + ",\"destUrl\":" + Quote(args[2]) + "}";
        byte[] body = Encoding.UTF8.GetBytes(json);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Console.WriteLine("Request " + context.Request.RawUrl);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private static string Quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
