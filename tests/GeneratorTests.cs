/*
 * Generator: the cross and null tiles laid around the player's cell, laid again after gen_Delay, the
 * level counter and its speed-ups, and the aliasing rule that sets how many tiles are bad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTests : Play
{
    /// <summary>
    /// Types keeps the order of the game-mode pairs. A tile's type is the first name here that its
    /// tag begins with.
    /// </summary>
    private static readonly string[] Types = { "Volcano", "Toxic", "Electro", "Magic" };

    /// <summary>The two tile types that help in each game mode.</summary>
    private static readonly int[][] GoodPairs = { new[] { 0, 1 }, new[] { 0, 2 }, new[] { 0, 3 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 3 } };

    /// <summary>
    /// The expected cross, in the order Tiles() returns it: centre, +x, -x, +z, -z, each arm 20
    /// away. For example, Cross(20, 0) gives (20,0,0), (40,0,0), (0,0,0), (20,0,20), (20,0,-20).
    /// </summary>
    private static Vector3[] Cross(float x, float z)
    {
        return new[] { new Vector3(x, 0, z), new Vector3(x + 20, 0, z), new Vector3(x - 20, 0, z), new Vector3(x, 0, z + 20), new Vector3(x, 0, z - 20) };
    }

    [Fact]
    public void TilesAreLaidAroundThePlayersCellAndTheLevelRises()
    {
        Load(1);
        var player = GameObject.Find("Player").GetComponent<PlayerMovement>();
        // Bounds of ±1000 keep health changes from ending this long run.
        Engine.Set(player, "minHealth", -1000);
        Engine.Set(player, "maxHealth", 1000);

        Assert.Equal(Cross(0, 0), Tiles().Select(t => t.transform.position));
        var nulls = Tiles(true).Select(t => t.transform).ToArray();
        // There are eight null tiles: four 20 by 20 tiles on the diagonals, two stretched to 60
        // along x at z = ±40, and two stretched to 60 along z at x = ±40.
        Assert.Equal(new[] { 20f, 20, -20, -20, 0, 0, 40, -40 }, nulls.Select(t => t.position.x));
        Assert.Equal(new[] { 20f, -20, 20, -20, 40, -40, 0, 0 }, nulls.Select(t => t.position.z));
        Assert.Equal(new[] { 20f, 20, 20, 20, 60, 60, 20, 20 }, nulls.Select(t => t.localScale.x));
        Assert.Equal(new[] { 20f, 20, 20, 20, 20, 20, 60, 60 }, nulls.Select(t => t.localScale.z));

        Engine.Hold("Horizontal", 1);
        // Past x = 12 the player is nearer the cell at x = 20. Once Time.time reaches GenDelay
        // (within 0.05 s), the old cross is gone and a new one is laid around that cell, again
        // with eight null tiles.
        RunUntil(() => player.transform.position.x > 12, 120);
        Engine.Hold("Horizontal", 0);
        var first = Tiles()[0];
        RunUntil(() => !Tiles().Contains(first), 300);
        Assert.InRange(Time.time, Scenes.GenDelay, Scenes.GenDelay + 0.05f);
        Assert.Equal(Cross(20, 0), Tiles().Select(t => t.transform.position));
        Assert.Equal(8, Tiles(true).Length);

        var levelText = Find<TMPro.TextMeshProUGUI>("LevelText");
        Assert.Equal("Level: 1", levelText.text);
        var risenAt = new List<float>();
        for (int level = 2; level <= 6; level++)
        {
            RunUntil(() => levelText.text == $"Level: {level}", 300);
            risenAt.Add(Time.time);
            // The speed-up text is printed in the frames that lead up to level 5 and to no other
            // level.
            Assert.Equal(level == 5, Printed().Contains("SpeedUpText is animated"));
        }
        // risenAt[0] is level 2, so index 3 is level 5. Levels 4 to 5 are GenDelay apart, but
        // levels 5 to 6 are GenDelay - 0.2 apart, because the speed-up shortens the delay by 0.2
        // s.
        Assert.Equal(Scenes.GenDelay, risenAt[3] - risenAt[2], 0.05f);
        Assert.Equal(Scenes.GenDelay - 0.2f, risenAt[4] - risenAt[3], 0.05f);
    }

    [Fact]
    public void AliasingLeavesExactlyAliasingTriggerBadTilesInEveryMode()
    {
        var modes = new HashSet<int>();
        // Sixty seeds are tried. Under every seed, the number of cross tiles whose type is not in
        // the mode's good pair must equal AliasingTrigger, and across the seeds all six modes must
        // appear.
        for (int seed = 0; seed < 60; seed++)
        {
            Load(1, seed);
            int mode = Generator.instance.GetCurretnGameModeIndex();
            modes.Add(mode);
            int bad = Tiles().Count(t => !GoodPairs[mode].Contains(Array.FindIndex(Types, t.gameObject.tag.StartsWith)));
            Assert.Equal(Scenes.AliasingTrigger, bad);
        }
        Assert.Equal(6, modes.Count);
    }
}
