/*
 * Checks the leaderboard call, the camera's drag tilt, and the customer avatar's random look. Part
 * and KeepFirst read and cut AvatarCustomizor's private fields by reflection. This lets the tests
 * compare the customer with its ID picture and shrink sprite pools to force or rule out repeats.
 * Camera angles are compared through Vector3.ToString, which rounds each angle to one decimal.
 */
using System.Linq;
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
        // The user is signed in at start, before any click.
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
        // Dragging from y 700 to y 200 moves the pitch from its rest value of 10 to 11.
        Assert.Equal("(11.0, 0.0, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
        Play.Do("drag 100 900");
        Assert.Equal("(9.6, 0.4, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
        Play.Do("release", "wait 1");
        // After release, one second is enough to return to the rest rotation.
        Assert.Equal("(10.0, 0.0, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());

        Play.Do("touch 300 700", "drag 500 700");
        // A 200-pixel drag to the right turns the yaw to -0.4, which reads 359.6 once wrapped into
        // 0 to 360.
        Assert.Equal("(10.0, 359.6, 0.0)", Camera.main.transform.rotation.eulerAngles.ToString());
        Play.Do("release", "wait 0.1");
        // After 0.1 seconds the yaw is on its way back: still between 359.6 and 360.
        Assert.InRange(Camera.main.transform.rotation.eulerAngles.y, 359.6f, 360f);
    }

    private static Image Part(AvatarCustomizor avatar, string name)
    {
        // GetField returns null for an unknown name, so a renamed field makes this throw.
        return (Image) typeof(AvatarCustomizor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(avatar);
    }

    private static void KeepFirst(AvatarCustomizor avatar, string name, int count)
    {
        FieldInfo field = typeof(AvatarCustomizor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        // The first count sprites are copied into a new array and stored back, so the pool stays
        // shrunk for the rest of the game.
        field.SetValue(avatar, ((Sprite[]) field.GetValue(avatar)).Take(count).ToArray());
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
        // Each body sprite is paired with the leg sprite whose name swaps bodies for legs.
        Assert.Equal(Part(avatar, "body").sprite.name.Replace("bodies", "legs"), Part(avatar, "leg1").sprite.name);

        Color first = Part(avatar, "haircut").color;
        Play.Do("menu Customer Randomize");
        Color second = Part(avatar, "IDHaircut").color;
        Assert.NotEqual(first, second);
        Play.Do("wait 4", "click Refuse", "wait 7");
        Assert.NotEqual(second, Part(avatar, "IDHaircut").color);

        foreach (string name in new[] { "legs", "bodies", "handsBack", "handsFront", "haircuts" }) KeepFirst(avatar, name, 1);
        KeepFirst(avatar, "facialExpressions", 2);
        Play.Do("menu Customer Randomize");
        // With two expressions left, twenty rolls in a row must each change the face, so a roll
        // never repeats the one shown.
        for (int roll = 0; roll < 20; roll++)
        {
            Sprite shown = Part(avatar, "facialExpression").sprite;
            Play.Do("menu Customer Randomize");
            Assert.NotSame(shown, Part(avatar, "facialExpression").sprite);
        }
        // With only one expression left a repeat cannot be avoided, and the ID picture must still
        // mirror the face.
        KeepFirst(avatar, "facialExpressions", 1);
        Play.Do("menu Customer Randomize", "menu Customer Randomize");
        Assert.Same(Part(avatar, "facialExpression").sprite, Part(avatar, "IDFacialExpression").sprite);
    }
}
