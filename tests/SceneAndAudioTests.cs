/*
 * Checks the menu buttons, the level exit, music shuffling and the stress track. Each test builds
 * its objects with the Level helpers and checks their state after Run calls with set durations.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneAndAudioTests : FrameTest
{
    [Fact]
    public void MenuLoadsLevelTogglesHelpAndQuits()
    {
        var menu = new GameObject("Menu").AddComponent<MenuButtons>();
        menu.helpPanel = new GameObject("Help panel");
        // The panel starts active, so the first Help call hides it and the second shows it again.
        menu.Help();
        Assert.False(menu.helpPanel.activeSelf);
        menu.Help();
        Assert.True(menu.helpPanel.activeSelf);
        menu.QuitGame();
        Assert.True(Engine.quit);
        menu.LoadLevel(3);
        // The level index is checked only after a Run call.
        Run(0.02f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ExitHidesButtonsPlaysLoadingMusicAndLoadsLevel()
    {
        var audio = Level.MakeAudio();
        Level.MakePlayer();
        var exit = Level.MakeExit(new Vector3(0.8f, 0), audio.gameObject);
        exit.menuButtons = new[] { new GameObject("Level button") };
        var log = new StringWriter();
        // Console output is captured so the last assertion can search it for "0.6".
        Console.SetOut(log);
        Run(0.02f);
        Assert.False(exit.menuButtons[0].activeSelf);
        Assert.True(exit.loadingScreen.activeSelf);
        Assert.Contains(audio.audioSourceMain.clip, audio.loadingClips);
        Assert.Equal(0.5f, audio.audioSourceMain.volume);
        // By this point 0.12 has been run in total, and scene 2 is expected to be active.
        Run(0.1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("0.6", log.ToString());
    }

    [Fact]
    public void MusicIsShuffledAndPlaysEachTrackInTurn()
    {
        var audio = Level.MakeAudio();
        // The copy is taken before the shuffle. It must already be in name order, because the
        // shuffled list sorted by name has to equal it.
        var tracks = audio.musicList.ToArray();
        Run(0.02f);
        Assert.Equal(tracks, audio.musicList.OrderBy(t => t.name));
        Assert.Same(audio.musicList[0], audio.audioSourceMain.clip);
        Assert.Equal(0.5f, audio.audioSourceMain.volume);
        Run(1.1f);
        Assert.Same(audio.musicList[1], audio.audioSourceMain.clip);
        // Playback then goes back to the first track in the list.
        Run(2f);
        Assert.Same(audio.musicList[0], audio.audioSourceMain.clip);
    }

    [Fact]
    public void EatingPlaysStressTrackThenMainMusicFadesBack()
    {
        var audio = Level.MakeAudio();
        Level.MakePlayer();
        Level.MakeEnemy("Civilian", new Vector3(0.5f, 0));
        Input.HoldMouseButton(0, true);
        Run(0.1f);
        Assert.Equal(0f, audio.audioSourceMain.volume);
        Assert.True(audio.audioSourceStress.isPlaying);
        // The stress clip should be 4 to 4.1 into its length after this 0.1 run.
        Assert.InRange(audio.audioSourceStress.time, 4f, 4.1f);
        Assert.Equal(0.5f, audio.audioSourceStress.volume);
        Run(2.8f);
        Assert.Equal(0f, audio.audioSourceMain.volume);
        Run(1f);
        // After 3.9 in total, the main volume is within 0.05 of 0.5.
        Assert.Equal(0.5f, audio.audioSourceMain.volume, 0.05f);
        Assert.False(audio.audioSourceStress.isPlaying);
        audio.audioSourceStress = null;
        // There is no assertion here, so the test passes as long as Stress does not throw when the
        // stress source is null.
        audio.Stress();
    }
}
