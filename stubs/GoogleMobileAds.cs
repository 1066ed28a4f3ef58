// Stand-in for the Google mobile ads SDK (GoogleMobileAds.Api): a plain banner that prints what
// it loads, shows, hides and destroys.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int Width, Height;

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly string description;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            description = "Banner " + adUnitId + " " + size.Width + "x" + size.Height + " at " + position;
        }

        /// <summary>
        /// Requests nothing and loads no ad, only prints a line, unlike the SDK, which fetches an
        /// ad over the network.
        /// </summary>
        public void LoadAd(AdRequest request) { Console.WriteLine(description + ": loaded"); }
        public void Show() { Console.WriteLine(description + ": shown"); }
        public void Hide() { Console.WriteLine(description + ": hidden"); }
        public void Destroy() { Console.WriteLine(description + ": destroyed"); }
    }
}
