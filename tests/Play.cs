using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh at StartScreen, as `dotnet run --project example` does, and types commands into it.
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The game state is static and shared, so every test starts from the same settings: volume 50,
    /// first track, intro seen, and only level 1 unlocked.
    /// </summary>
    protected Play()
    {
        (GlobalVolume.volume, GlobalVolume.useMusic1, GlobalVolume.IntroDone) = (50, true, true);
        (GlobalVolume.level2Unlock, GlobalVolume.level3Unlock) = (false, false);
        Engine.Out = output;
        Game.Open();
    }

    protected string Out => output.ToString();

    protected void Type(params string[] lines)
    {
        foreach (var line in lines) {
            Game.Do(line);
        }
    }

    protected static GameObject Obj(string name) => Engine.Objects.First(g => g.name == name);
    protected static string Pos(string name) => Obj(name).transform.position.ToString();
    /// <summary>
    /// Gives null when the renderer has no sprite, which tests use to check that a slash is hidden.
    /// </summary>
    protected static string Sprite(string name) => Obj(name).GetComponent<SpriteRenderer>().sprite?.name;

    protected static void Open(string scene)
    {
        Engine.Load(scene);
        Game.Run(1);
    }

    // Opens level n from the hub, the levels before it won.
    protected void Level(int n)
    {
        (GlobalVolume.level2Unlock, GlobalVolume.level3Unlock) = (n > 1, n > 2);
        Type("click Play", "click Continue", $"click Level{n}");
    }

    // Picks each block ("Move 4", "Repeat 1", ...) and drops it near the next cell of a grid row.
    protected void Program(params string[] blocks) => Program(-13, blocks);

    protected void Program(float row, params string[] blocks)
    {
        for (int i = 0; i < blocks.Length; i++) {
            var menu = blocks[i].Split(' ')[0];
            // The empty first entry makes Move 1, Attack 2 and Repeat 3. Any other menu name gives
            // -1.
            int pick = Array.IndexOf(new[] { "", "Move", "Attack", "Repeat" }, menu);
            // Block i is dropped at x = -19.8 + i and 0.2 below the row, so it snaps to the next
            // cell. With the default row -13, the third block goes to (-17.8, -13.2).
            Type($"choose Dropdown {pick}", $"choose {blocks[i]}", $"drag -26 -10 {-19.8 + i} {row - .2}");
        }
    }
}
