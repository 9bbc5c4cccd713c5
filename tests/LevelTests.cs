/*
 * Drives the three levels through Play's typed commands and checks what the game shows after each
 * step. The areas covered are the block dropdowns, dragging and snapping, deleting, the timed run,
 * Repeat, wins and deaths, attacks, totems, Reset and the music. Most cases open a level from the
 * hub with Level, lay blocks with Program, then click Start and wait. They then assert on
 * positions, sprites, active flags and the printed output. As the positions below show, Move 4
 * steps the player one unit right, Move 3 one unit left and Move 1 one unit up.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Lists the names of the non-null entries of dropdown_funct.codeBlocks, in list order.
    /// </summary>
    static string[] Blocks() => dropdown_funct.codeBlocks.Where(b => b != null).Select(b => b.name).ToArray();

    // Opens the level, runs the blocks for a second and a half, and returns what the run printed.
    string RunIn(string scene, params string[] blocks)
    {
        Open(scene);
        Program(blocks);
        // Marks how much output already exists, so the returned text holds only this run and not
        // earlier runs in the same case.
        int from = Out.Length;
        // At one block every half second, 1.5 s covers up to three blocks.
        Type("click Start", "wait 1.5");
        return Out.Substring(from);
    }

    [Fact]
    public void DropdownsSpawnBlocksAndOptionFourRepeatsTheLast()
    {
        Level(1);
        // Option 2 swaps the first dropdown for the Attack one. Attack 3 then spawns
        // AttackLeft_Func at (-26, -10) and brings the first dropdown back.
        Type("choose Dropdown 2");
        Assert.True(Obj("Attack").activeSelf);
        Assert.False(Obj("Dropdown").activeSelf);
        Type("choose Attack 3");
        Assert.Equal("(-26, -10, 0)", Pos("AttackLeft_Func(Clone)"));
        Assert.True(Obj("Dropdown").activeSelf);
        Assert.False(Obj("Attack").activeSelf);
        // Option 4 opens no menu and instead spawns a second copy of the last block picked.
        Type("choose Dropdown 4");
        Assert.Equal(new[] { "AttackLeft_Func(Clone)", "AttackLeft_Func(Clone)" }, Blocks());
    }

    [Fact]
    public void DraggedBlockStaysInTheCameraAndSnapsOnlyToAFreeCell()
    {
        Level(1);
        Type("choose Dropdown 1", "choose Move 4");
        var block = Obj("MoveRight_Func(Clone)");
        // Presses at the spawn point to grab the block, then pulls far left. The block is expected
        // to stop at x -34.22 instead of following to -100.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-26, -10));
        Engine.mouse = true;
        Game.Run(1);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-100, -10));
        Game.Run(2);
        Assert.Equal(-34.22f, block.transform.position.x, 2);
        Engine.mouse = false;
        // Dropped at (-21.1, -13.1), Move 1 is expected to snap to (-20, -13) and play clickInto.
        Type("choose Dropdown 1", "choose Move 1", "drag -26 -10 -21.1 -13.1");
        Assert.Equal("(-20, -13, 10)", Pos("MoveUp_Func(Clone)"));
        Assert.EndsWith("SnapSpeaker plays clickInto", Out.TrimEnd());
        // Dropped at (-19.9, -13.1), beside that taken cell, Move 2 is expected to stay where it
        // fell and play clickOver.
        Type("choose Dropdown 1", "choose Move 2", "drag -26 -10 -19.9 -13.1");
        Assert.Equal(-19.9f, Obj("MoveDown_Func(Clone)").transform.position.x, 3);
        Assert.EndsWith("SnapSpeaker plays clickOver", Out.TrimEnd());
    }

    [Fact]
    public void DeleteLastRemovesOneBlockAndKeysEraseOnlyWhileResetIsDisabled()
    {
        Level(1);
        Program("Move 1", "Move 2", "Move 3");
        // While Reset's Button is enabled, Backspace and Space leave all three blocks in place.
        Type("key Backspace", "key Space");
        Assert.Equal(3, Blocks().Length);
        Obj("Reset").GetComponent<Button>().enabled = false;
        // Once that Button is disabled, Space removes the last block, Move 3.
        Type("key Space");
        Assert.Equal(new[] { "MoveUp_Func(Clone)", "MoveDown_Func(Clone)" }, Blocks());
        // DeleteLast then removes Move 2.
        Type("click DeleteLast");
        Assert.Equal(new[] { "MoveUp_Func(Clone)" }, Blocks());
        Program("Move 4");
        // With Reset still disabled, Backspace erases too, and afterwards no block is left.
        Type("key Backspace");
        Assert.Empty(Blocks());
    }

    [Fact]
    public void StartRunsTheBlocksOneEveryHalfSecond()
    {
        Level(1);
        Program("Move 4", "Move 4");
        // The first block acts just after 0.5 s: at 0.4 s the player is still at 0, at 0.6 s it is
        // at 1 and at 1.1 s it is at 2.
        Type("click Start", "wait 0.4");
        Assert.Equal("(0, 0, 0)", Pos("Player"));
        Type("wait 0.2");
        Assert.Equal("(1, 0, 0)", Pos("Player"));
        Type("wait 0.5");
        Assert.Equal("(2, 0, 0)", Pos("Player"));
    }

    [Fact]
    public void BlocksRunRowByRowNotInTheOrderPlaced()
    {
        Level(1);
        // Move 3 goes on a row at y -16.2, placed before two Move 4 blocks on the row at y -13.2.
        // Move 3 first would step left into a death, as the Move 3 run below shows. Ending alive
        // at x 1 therefore means the y -13.2 row ran first.
        Program(-16, "Move 3");
        Program("Move 4", "Move 4");
        Type("click Start", "wait 2");
        Assert.Equal(("(1, 0, 0)", "norm"), (Pos("Player"), Sprite("Player")));
    }

    [Fact]
    public void RepeatRunsTheBlocksBeforeItNearestFirst()
    {
        Level(1);
        // Traced: Move 4 takes x to 1, the first Repeat 1 to 2, and the second Repeat 1 to 3.
        Program("Move 4", "Repeat 1", "Repeat 1");
        Type("click Start", "wait 3");
        Assert.Equal("(3, 0, 0)", Pos("Player"));
        // Move 4 and Move 3 leave x at 0. Repeat 2 then runs Move 3 first, stepping to -1, where
        // the player is expected dead.
        RunIn("Level_1", "Move 4", "Move 3", "Repeat 2");
        Type("wait 1");
        Assert.Equal(("(-1, 0, 0)", "dead"), (Pos("Player"), Sprite("Player")));
    }

    [Fact]
    public void RepeatWithNothingBeforeItStopsTheRunWithError()
    {
        Level(1);
        // Repeat as the first block has nothing to repeat, so the Error object shows and the Move
        // 4 after it never moves the player.
        Program("Repeat 1", "Move 4");
        Type("click Start", "wait 1.5");
        Assert.True(Obj("Error").activeSelf);
        Assert.Equal("(0, 0, 0)", Pos("Player"));
        // Repeat 3 with nothing before it also goes to Error, and no exception text is printed.
        Assert.DoesNotContain("Exception", RunIn("Level_1", "Repeat 3", "Move 4"));
        Assert.True(Obj("Error").activeSelf);
    }

    [Fact]
    public void WinStopsTheRunAndUnlocksOnlyTheNextLevel()
    {
        Level(1);
        // Move 4, Repeat 1 and Repeat 2 reach x 4. The last Move 4 would make it 5, so x 4 shows
        // the win ended the run.
        Program("Move 4", "Repeat 1", "Repeat 2", "Move 4");
        Type("click Start", "wait 5");
        Assert.Equal("(4, 0, 0)", Pos("Player"));
        Assert.True(Obj("WinText").activeSelf && Obj("WinButton").activeSelf);
        Assert.Contains("FXSpeaker plays win", Out);
        // Winning alone leaves Level 2 locked. Clicking WinButton unlocks it, while Level 3 stays
        // locked.
        Assert.False(GlobalVolume.level2Unlock);
        Type("click WinButton");
        Assert.True(Obj("Level2").GetComponent<Button>().interactable);
        Assert.False(Obj("Level3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void LavaBlockedTilesCoversAndGuardsKillButTotemsDoNot()
    {
        Level(1);
        // Each RunIn reloads the level, so every death starts fresh: lava in Level_1 going up,
        // blocked deaths going left and two steps right, and a stab one step right in Level_2.
        Assert.Contains("FXSpeaker plays lavaDeath", RunIn("Level_1", "Move 1"));
        Assert.Equal("dead", Sprite("Player"));
        Assert.Contains("FXSpeaker plays blockedDeath", RunIn("Level_1", "Move 3"));
        Assert.Contains("FXSpeaker plays blockedDeath", RunIn("Level_3", "Move 4", "Move 4"));
        Assert.Contains("FXSpeaker plays stabDeath", RunIn("Level_2", "Move 4"));
        Assert.Equal("step1", Sprite("Guard2"));
        // In Level_3, Move 1 kills nothing and leaves the player alive at (0, 1).
        Assert.DoesNotContain("Death", RunIn("Level_3", "Move 1"));
        Assert.Equal(("(0, 1, 0)", "norm"), (Pos("Player"), Sprite("Player")));
    }

    [Fact]
    public void AttackPlaysSlashesOnThatSideThenTheSound()
    {
        Level(1);
        Program("Attack 4", "Move 4");
        // By 0.6 s the slash sprite shows on AtkRt only, with no sound yet. By 0.9 s the sprite is
        // cleared and the attack sound has played.
        Type("click Start", "wait 0.6");
        Assert.StartsWith("slash", Sprite("AtkRt"));
        Assert.Null(Sprite("AtkUp"));
        Assert.DoesNotContain("plays attack", Out);
        Type("wait 0.3");
        Assert.Null(Sprite("AtkRt"));
        Assert.Contains("FXSpeaker plays attack", Out);
        Type("wait 0.5");
        // After Move 4 puts the player at x 1, AtkRt is expected 0.86 further right.
        Assert.Equal("(1.86, 0, 0)", Pos("AtkRt"));
        Assert.Equal((0f, 180f), (Obj("AtkRt").transform.rotation.z, Obj("AtkLf").transform.rotation.z));
    }

    [Fact]
    public void AttackRemovesAGuardAndItsJoinedGuard()
    {
        Level(2);
        // The first attack removes only Guard2 within a second. Guard1 and Guard3 are gone by 3 s,
        // with guardDie played three times in all.
        Program("Attack 4", "Move 4", "Move 4", "Attack 4");
        Type("click Start", "wait 1");
        Assert.False(Obj("Guard2").activeSelf);
        Assert.True(Obj("Guard3").activeSelf && Obj("Guard1").activeSelf);
        Type("wait 2");
        Assert.False(Obj("Guard3").activeSelf || Obj("Guard1").activeSelf);
        Assert.Equal(3, Regex.Matches(Out, "SFXSpeaker plays guardDie").Count);
    }

    [Fact]
    public void DestroyingAllThreeTotemsOpensTheExits()
    {
        Level(3);
        // The attacks start at 0.5, 1.0 and 1.5 s. Covers still show at 1.5 s, all three exits
        // show by 2.2 s, and the two moves reach FinalWinScene within another second.
        Program("Attack 1", "Attack 2", "Attack 3", "Move 4", "Move 4");
        Type("click Start", "wait 1.5");
        Assert.True(Obj("Cover1").activeSelf);
        Assert.False(Obj("Exit1").activeSelf);
        Type("wait 0.7");
        Assert.False(Obj("Cover1").activeSelf || Obj("Cover2").activeSelf || Obj("Cover3").activeSelf);
        Assert.True(Obj("Exit1").activeSelf && Obj("Exit2").activeSelf && Obj("Exit3").activeSelf);
        Type("wait 1");
        Assert.Contains("scene FinalWinScene", Out);
    }

    [Fact]
    public void ResetRestoresTheLevelAndALevelOpensClean()
    {
        Level(3);
        // After the three attacks, Move 1 takes the player to (0, 1), with PlayerCam and Exit2
        // showing.
        Program("Attack 1", "Attack 2", "Attack 3", "Move 1");
        Type("click Start", "wait 2.6");
        Assert.Equal("(0, 1, 0)", Pos("Player"));
        Assert.True(Obj("PlayerCam").activeSelf && Obj("Exit2").activeSelf);
        // Reset is expected to put back the start tile, normal sprite, WorldCam, totem and cover,
        // and to hide the exit and PlayerCam.
        Type("click Reset");
        Assert.Equal(("(0, 0, 0)", "norm"), (Pos("Player"), Sprite("Player")));
        Assert.True(Obj("WorldCam").activeSelf && Obj("Totem1").activeSelf && Obj("Cover2").activeSelf);
        Assert.False(Obj("PlayerCam").activeSelf || Obj("Exit2").activeSelf);
        // A death in one load must not carry into the next: a fresh Level_1 run of Move 4 ends
        // alive at x 1.
        RunIn("Level_1", "Move 1");
        RunIn("Level_1", "Move 4");
        Assert.Equal(("(1, 0, 0)", "norm"), (Pos("Player"), Sprite("Player")));
    }

    [Fact]
    public void LevelMusicFollowsEditingRunningAndSettings()
    {
        // Volume 30 is set before the level, so all three level speakers are expected at 0.3.
        Type("slide Volume 30");
        Level(1);
        var music = Obj("MusicSpeaker").GetComponent<AudioSource>();
        Assert.Equal(("codeMusic", true), (music.clip.name, music.isPlaying));
        Program("Move 4");
        // The clip moves from codeMusic while editing to playMusic on Start and back on Reset.
        // SwitchMusic then selects codeMusic1.
        Type("click Start");
        Assert.Equal("playMusic", music.clip.name);
        Type("click Reset");
        Assert.Equal("codeMusic", music.clip.name);
        Type("click SwitchMusic");
        Assert.Equal("codeMusic1", music.clip.name);
        Assert.All(new[] { "MusicSpeaker", "FXSpeaker", "SFXSpeaker" }, s => Assert.Equal(0.3f, Obj(s).GetComponent<AudioSource>().volume));
    }
}
