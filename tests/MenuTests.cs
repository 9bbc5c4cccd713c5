/*
 * Walks the menu scenes by clicking their buttons and checks which scene loads, the quit flag and
 * the shared GlobalVolume settings. It covers StartScreen's Play and Quit, the volume slider and
 * music switch, the intro, the hub's locked and unlocked levels and the final win screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void StartScreenPlaysAndQuits()
    {
        Type("click Play");
        Assert.Contains("scene Intro", Out);
        Assert.False(Engine.quit);
        // Game.Open returns to StartScreen. Quit must set Engine.quit and print quit last, and
        // carriage returns are stripped so Windows line endings still match.
        Game.Open();
        Type("click Quit");
        Assert.True(Engine.quit);
        Assert.EndsWith("quit\n", Out.Replace("\r", ""));
    }

    [Fact]
    public void SettingsSetVolumeAndMusicAcrossScenes()
    {
        // Volume 80 and the music switch set on StartScreen carry into the hub, whose speaker
        // plays music2 at 0.8. A second switch in the hub goes back to music1.
        Type("slide Volume 80", "click SwitchMusic", "click Play", "click Continue");
        Assert.Equal("80", Obj("VolumeName").GetComponent<TMPro.TextMeshProUGUI>().text);
        var hub = Obj("HubSpeaker").GetComponent<AudioSource>();
        Assert.Equal(("music2", 0.8f, true), (hub.clip.name, hub.volume, hub.isPlaying));
        Type("click SwitchMusic");
        Assert.Equal("music1", hub.clip.name);
        Assert.Contains("HubSpeaker plays music1", Out);
    }

    [Fact]
    public void IntroContinuesToTheHub()
    {
        Type("click Play", "click Continue");
        Assert.Contains("scene LevelHub", Out);
        // Continuing leaves IntroDone false, though Play starts it true.
        Assert.False(GlobalVolume.IntroDone);
    }

    [Fact]
    public void HubLoadsOnlyUnlockedLevels()
    {
        // Both unlock flags start false, so the Level2 and Level3 clicks load nothing.
        Type("click Play", "click Continue", "click Level2", "click Level3");
        Assert.False(Obj("Level2").GetComponent<Button>().interactable);
        Assert.DoesNotContain("scene Level_", Out);
        Assert.Contains("HubSpeaker plays music1", Out);
        Type("click Level1");
        Assert.Contains("scene Level_1", Out);
    }

    [Fact]
    public void FinalWinGoesToStartOrQuits()
    {
        // ToStart is expected to set IntroDone back to true.
        GlobalVolume.IntroDone = false;
        Open("FinalWinScene");
        Type("click ToStart");
        Assert.Contains("scene StartScreen", Out);
        Assert.True(GlobalVolume.IntroDone);
        Open("FinalWinScene");
        Type("click ToExit");
        Assert.True(Engine.quit);
    }
}
