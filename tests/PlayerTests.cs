/*
 * PlayerMovement and FollowPlayer: moving, rising, the mode's model, health from the tile under the
 * player and the mode, losing past a bound, the health colour at its borders, and the camera.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Expected health changes are worked out from the centre tile's tag and the mode, rather than
/// being fixed numbers.
/// </summary>
public class PlayerTests : Play
{
    /// <summary>The sign each plain type gives in modes 0 to 5: Volcano, Toxic, Electro, Magic.</summary>
    private static readonly int[][] Signs =
    {
        new[] { 1, 1, 1, -1, -1, -1 },
        new[] { 1, -1, -1, 1, 1, -1 },
        new[] { -1, 1, -1, 1, -1, 1 },
        new[] { -1, -1, 1, -1, 1, 1 },
    };

    /// <summary>A plain tile gives its sign; a mixed one twice the sign both its types share, else 0.</summary>
    private static int Change(string tag, int mode)
    {
        int type = Array.FindIndex(new[] { "V", "T", "E", "M" }, tag.StartsWith);
        // A tag whose last character is upper case is a mixed tile, and that letter names its
        // second type. For example, in mode 0, Volcano and Toxic both give +1, so a V…T tile gives
        // 2, while a V…E tile gives 0 because Electro gives -1.
        if (tag.Length > 0 && char.IsUpper(tag[^1]))
        {
            int other = "VTEM".IndexOf(tag[^1]);
            return Signs[type][mode] == Signs[other][mode] ? 2 * Signs[type][mode] : 0;
        }
        return Signs[type][mode];
    }

    private static int CentreChange()
    {
        // Tiles()[0] is the centre of the cross, the tile under the player at the start.
        return Change(Tiles()[0].gameObject.tag, Generator.instance.GetCurretnGameModeIndex());
    }

    [Fact]
    public void PlayerMovesRisesAndShowsTheModesModel()
    {
        Load(1);
        var player = GameObject.Find("Player");
        int mode = Generator.instance.GetCurretnGameModeIndex();
        // After one frame, of the objects named Model 0 to Model 5, only the one for the current
        // mode can be found.
        Engine.Frame();
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(i == mode, GameObject.Find($"Model {i}") != null);
        }

        Engine.Hold("Horizontal", 1);
        Engine.Frames(30);
        Engine.Hold("Horizontal", 0);
        // Thirty frames of full right input move the player about 5 units along x, within 0.25.
        Assert.Equal(5, player.transform.position.x, 0.25f);

        Engine.Frames(120);
        // With no input, 120 more frames leave the player risen to a y between 13 and 13.2.
        Assert.InRange(player.transform.position.y, 13, 13.2f);
    }

    [Fact]
    public void StandingOnATileChangesHealthAndPastABoundLoses()
    {
        Load(1);
        var text = Find<TextMeshProUGUI>("HealthText");
        int change = CentreChange();
        // The seed must give a centre tile with a non-zero change, or the health text would never
        // change.
        Assert.NotEqual(0, change);

        // Within 40 frames, health moves by exactly one change, and the text stays green.
        RunUntil(() => text.text != $"Health: {Scenes.StartingHealth}", 40);
        Assert.Equal($"Health: {Scenes.StartingHealth + change}", text.text);
        Assert.Equal(Color.green, text.color);

        var player = GameObject.Find("Player").GetComponent<PlayerMovement>();
        // With both bounds set to the current health, the next step crosses a bound and loses. The
        // text still shows the value from before that step.
        Engine.Set(player, "minHealth", Scenes.StartingHealth + change);
        Engine.Set(player, "maxHealth", Scenes.StartingHealth + change);
        RunUntil(() => GameManager.instance.gameStatus == GameManager.GameStatus.Lose, 40);
        Assert.Equal($"Health: {Scenes.StartingHealth + change}", text.text);
    }

    [Fact]
    public void HealthStillChangesAfterThePlayerEntersABorder()
    {
        Load(1);
        var text = Find<TextMeshProUGUI>("HealthText");
        var body = GameObject.Find("Player").GetComponent<Rigidbody>();
        Assert.NotEqual(0, CentreChange());

        Engine.Hold("Horizontal", 1);
        Engine.Hold("Vertical", 1);
        // The player goes out diagonally until gravity is on, keeps going for 45 frames, then
        // comes back for 45. Once it stands still, health must change again within 40 frames while
        // the game is still Gaming.
        RunUntil(() => body.useGravity, 120);
        Engine.Frames(45);
        Engine.Hold("Horizontal", -1);
        Engine.Hold("Vertical", -1);
        Engine.Frames(45);
        Engine.Hold("Horizontal", 0);
        Engine.Hold("Vertical", 0);
        string before = text.text;
        RunUntil(() => text.text != before, 40);
        Assert.Equal(GameManager.GameStatus.Gaming, GameManager.instance.gameStatus);
    }

    [Fact]
    public void HealthIsGreenOnlyMoreThanTenInsideTheBounds()
    {
        Load(1);
        var player = GameObject.Find("Player").GetComponent<PlayerMovement>();
        var text = Find<TextMeshProUGUI>("HealthText");
        int change = CentreChange();

        foreach (int health in new[] { 10, 11, 39, 40 })
        {
            // Health is set to the target minus the change, so one step shows the target. At 10
            // and 40 the text and FillArea are red, and at 11 and 39 they are green.
            Engine.Set(player, "health", health - change);
            RunUntil(() => text.text == $"Health: {health}", 40);
            var colour = health is 11 or 39 ? Color.green : Color.red;
            Assert.Equal(colour, text.color);
            Assert.Equal(colour, Find<Image>("FillArea").color);
        }
    }

    [Fact]
    public void CameraKeepsItsStartingOffsetFromThePlayer()
    {
        Load(1);
        var player = GameObject.Find("Player").transform;
        var camera = GameObject.Find("Main Camera").transform;

        // After 90 frames of -z input, the player has left the origin, but the camera's offset
        // from it still equals CameraStart on each axis, within 0.001.
        Engine.Hold("Vertical", -1);
        Engine.Frames(90);
        var now = camera.position - player.position;
        Assert.NotEqual(Vector3.zero, player.position);
        Assert.Equal(Scenes.CameraStart.x, now.x, 0.001f);
        Assert.Equal(Scenes.CameraStart.y, now.y, 0.001f);
        Assert.Equal(Scenes.CameraStart.z, now.z, 0.001f);
    }
}
