/*
 * Checks the main menu that Play's constructor starts: its music, the buttons that load each mode,
 * the link buttons and the settings panel. Outside effects such as URLs, analytics and click
 * sounds are checked through the lines the run prints, read with Printed. Because PlayerPrefs are
 * emptied for each test, the settings start switched on.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuStartPlaysTheMainMenuTrack()
    {
        // One frame lets the menu start its music before the clip is read.
        Frames(1);
        AudioSource music = SoundManager.Instance.mMusicSource;
        Assert.Equal("MainMenu", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SinglePlayerButtonLoadsTheSceneAndLogsPlay()
    {
        Do("click MainMenuManager.ButtonSinglePlayer");
        Assert.Equal("SinglePlayer", Host.CurrentScene);
        Assert.Contains("[analytics] event Play mode=SinglePlayer", Printed());
        Assert.NotNull(GameManager.Instance);
    }

    [Fact]
    public void TwoPlayerButtonLoadsTheSceneAndLogsPlay()
    {
        Do("click MainMenuManager.ButtonTwoPlayer");
        Assert.Equal("TwoPlayer", Host.CurrentScene);
        Assert.Contains("[analytics] event Play mode=TwoPlayer", Printed());
        Assert.NotNull(TwoPlayerManager.Instance);
    }

    [Fact]
    public void LinkButtonsOpenTheirUrlsAndLeaderBoardLogs()
    {
        // The five clicks run in one Do, so a single Printed call holds every line they print.
        Do("click MainMenuManager.ButtonRate", "click MainMenuManager.ButtonFaceBook", "click MainMenuManager.ButtonTwitter",
            "click MainMenuManager.ButtonMoreGame", "click MainMenuManager.LeaderBoard");
        string printed = Printed();
        Assert.Contains("[url] market://details?id=com.example.archersfunny", printed);
        Assert.Contains("[url] https://www.facebook.com/ExampleStudio", printed);
        Assert.Contains("[url] https://twitter.com/", printed);
        Assert.Contains("[url] market://search?q=pub:ExampleStudio", printed);
        Assert.Contains("[analytics] event ClickButton button=BtnLeaderboard", printed);
        // Each button click also plays the Click sound once.
        Assert.Contains("plays once Click", printed);
    }

    [Fact]
    public void SettingsShowSavedStatesAndToggleThem()
    {
        // Init shows the saved state. Index 1 of each sprite array is the on sprite that the empty
        // prefs lead to.
        Do("click PanelSetting.Init");
        var setting = Find<PanelSetting>();
        Assert.Same(setting.arrSpriteBtnSound[1], setting.btnSound.sprite);
        Assert.Same(setting.arrSpriteBtnMusic[1], setting.btnMusic.sprite);

        // One click on each button turns it off: both prefs become 0, both volumes become 0 and
        // the sound sprite switches to index 0.
        Do("click PanelSetting.BtnSoundClick", "click PanelSetting.BtnMusicClick");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, SoundManager.Instance.mSfxSource.volume);
        Assert.Equal(0, SoundManager.Instance.mMusicSource.volume);
        Assert.Same(setting.arrSpriteBtnSound[0], setting.btnSound.sprite);

        // A second click turns them back on, with different volumes: 0.5 for effects and 1 for
        // music.
        Do("click PanelSetting.BtnSoundClick", "click PanelSetting.BtnMusicClick");
        Assert.Equal(0.5f, SoundManager.Instance.mSfxSource.volume);
        Assert.Equal(1f, SoundManager.Instance.mMusicSource.volume);

        Do("click PanelSetting.FadeOut", "frames 2");
        Assert.False(setting.gameObject.activeSelf);
    }
}
