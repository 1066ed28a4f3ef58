/*
 * Tests the ad that AdController shows in two cases. In the first, a one-shot local HTTP server
 * sends a JSON reply that sets the ad's text and link. In the second there is no feed, and a
 * banner takes the ad's place. Each case restarts the game with Play.Fresh, drives it with Play.Do
 * and reads the console through Play.Output.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using RensaTo.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    /// <summary>Starts the game with this test answering the feed's request as its HTTP proxy.</summary>
    private static string StartWithFeed(string keyword, string destUrl)
    {
        // Port 0 lets the system pick a free port, and the URL given to Play.Fresh is built from
        // the port it chose.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Serves one connection only. A single Read of up to 8192 bytes is taken as the whole
        // request, and the HTTP/1.0 reply carries Content-Length and Connection: close so the
        // client knows where the body ends.
        Task<string> answer = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                byte[] buffer = new byte[8192];
                string request = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                byte[] body = Encoding.UTF8.GetBytes("{\"keyword\":\"" + keyword + "\",\"destUrl\":\"" + destUrl + "\"}");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
                return request;
            }
        });
        try
        {
            Play.Fresh("http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port);
            // Result waits for that one exchange and returns the raw request text, and the finally
            // block stops the listener whether or not the exchange happened.
            return answer.Result;
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void FeedAnswerShowsATextAdSizedByLength()
    {
        string request = StartWithFeed("Pills for the brave", "https://example.com/a");
        Assert.StartsWith("GET http://ads.bannerfeed.example/?p=u&d=", request);
        Text text = Play.Find<AdController>().Advertisment.GetComponentInChildren<Text>();
        Assert.Equal("Pills for the brave", text.text);
        // Keywords of 19, 35, 51 and 115 characters give font sizes 32, 28, 26 and 22 in turn, and
        // the two longest are split onto two lines at a space.
        Assert.Equal(32, text.fontSize);
        Assert.Equal("Application.OpenURL https://example.com/a", Play.Output(() => Play.Do("click Advertisment")).Trim());

        StartWithFeed("Thirty-five characters of pure ad!!", "ftp://example.com/b");
        text = Play.Find<AdController>().Advertisment.GetComponentInChildren<Text>();
        Assert.Equal(28, text.fontSize);
        Assert.Equal("Thirty-five characters of pure ad!!", text.text);
        // The ftp link, unlike the https ones, makes the click print nothing.
        Assert.Equal("", Play.Output(() => Play.Do("click Advertisment")));

        StartWithFeed("Fresh pills at the corner shop, open all night long", "https://example.com/c");
        text = Play.Find<AdController>().Advertisment.GetComponentInChildren<Text>();
        Assert.Equal(26, text.fontSize);
        Assert.Equal("Fresh pills at the corner\nshop, open all night long", text.text);

        string longest = "Our pharmacy has every pill you need and many you never knew you wanted, delivered by drone to your door in minutes";
        StartWithFeed(longest, "https://example.com/d");
        text = Play.Find<AdController>().Advertisment.GetComponentInChildren<Text>();
        Assert.Equal(22, text.fontSize);
        Assert.Equal("Our pharmacy has every pill you need and many you never\nknew you wanted, delivered by drone to your door in minutes", text.text);
    }

    [Fact]
    public void FailedFeedFallsBackToTheBannerThatHidesDuringAnOrder()
    {
        string output = Play.Output(() => Play.Fresh());
        Assert.Contains("Banner banner-unit 320x50 at Bottom: loaded", output);
        Assert.Contains("Banner banner-unit 320x50 at Bottom: shown", output);
        // With no feed, Play.Fresh() falls back to the banner, which hides once an order starts
        // and shows again after Sell.
        Assert.EndsWith("hidden", Play.Output(() => Play.Do("click Start", "wait 8")).Trim());
        Assert.EndsWith("shown", Play.Output(() => Play.Do("click Sell")).Trim());

        AdController ads = Play.Find<AdController>();
        Assert.Equal(new Vector2(0.5f, 0), ads.Advertisment.GetComponent<RectTransform>().pivot);
        ads.AdPosition = AdPosition.TopLeft;
        ads.SetCustomAdPosition();
        Assert.Equal(new Vector2(0, 1), ads.Advertisment.GetComponent<RectTransform>().anchorMin);
    }
}
