using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LooksTests
{
    [Fact]
    public void LeaderboardResendsTheHighScoreAndShowsIt()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("highscore", 77);
        Play.Start();
        Assert.True(Social.localUser.authenticated);
        string output = Play.Output(() => Play.Do("click Leaderboard"));
        Assert.Contains("Update Score Success", output);
        Assert.Contains("Leaderboard YOUR_ANDROID_LEADERBOARD_ID: Player 77", output);
    }

    [Fact]
    public void DragTiltsTheCameraAndReleaseBringsItBack()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 1.5", "touch 300 700");
        Play.Do("drag 300 200");
        Assert.Equal("(11.0, 0.0, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
        Play.Do("drag 100 900");
        Assert.Equal("(9.6, 0.4, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
        Play.Do("release", "wait 1");
        Assert.Equal("(10.0, 0.0, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
    }

    private static Image Part(AvatarCustomizor avatar, string name)
    {
        return (Image) typeof(AvatarCustomizor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(avatar);
    }

    [Fact]
    public void EachCustomerGetsANewLookMirroredOnTheID()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 4");
        AvatarCustomizor avatar = Play.Find<AvatarCustomizor>();
        Assert.NotNull(Part(avatar, "body").sprite);
        Assert.Same(Part(avatar, "facialExpression").sprite, Part(avatar, "IDFacialExpression").sprite);
        Assert.Same(Part(avatar, "haircut").sprite, Part(avatar, "IDHaircut").sprite);
        Assert.Equal(Part(avatar, "haircut").color, Part(avatar, "IDHaircut").color);
        Assert.Equal(Part(avatar, "body").sprite.name.Replace("bodies", "legs"), Part(avatar, "leg1").sprite.name);

        Color first = Part(avatar, "haircut").color;
        Play.Do("menu Customer Randomize");
        Color second = Part(avatar, "IDHaircut").color;
        Assert.NotEqual(first, second);
        Play.Do("wait 4", "click Refuse", "wait 7");
        Assert.NotEqual(second, Part(avatar, "IDHaircut").color);
    }
}
