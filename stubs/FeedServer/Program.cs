// Stand-in for the ad feed server, whose address does not resolve here. Started by hand:
//   mono stubs/FeedServer/bin/Debug/net48/FeedServer.exe PORT "KEYWORD" "DEST_URL"
// It listens on 127.0.0.1:PORT and answers every request, whatever its host, path and query,
// with one ad as JSON ({"keyword": ..., "destUrl": ...}); the game reaches it as its HTTP proxy,
// with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class FeedServer
{
    public static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("Ad feed on 127.0.0.1:" + args[0]);
        byte[] body = Encoding.UTF8.GetBytes("{\"keyword\":" + Quote(args[1]) + ",\"destUrl\":" + Quote(args[2]) + "}");
        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                Console.WriteLine("Request " + reader.ReadLine());
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }

    private static string Quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
