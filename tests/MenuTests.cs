/*
 * Drives the main menu through Program's commands and checks what the scripts leave behind: menu
 * positions, image sprites and colours, PlayerPrefs values and the lines logged to the console.
 * The constructor body runs after SceneTest's reset, so every test starts from a freshly built
 * menu whose first frame has already run. A menu counts as shown at the origin and hidden at
 * Hidden. Timings are checked with wait, in frames of 0.1 s.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Fully transparent: the colour the tutorial pages that are not showing have.
    /// </summary>
    static readonly Color Clear = new Color(0, 0, 0, 0);

    public MenuTests()
    {
        Program.BuildMenu();
    }

    static bool MusicPlaying()
    {
        return GameObject.Find("AUDIO").GetComponent<AudioSource>().isPlaying;
    }

    [Fact]
    public void StartUpHidesTheMenusAndShowsTheSavedChoices()
    {
        // With bSplash reset to false, the first start loads the splash screen. The second build
        // below, with the level name cleared, loads none.
        Assert.Equal("splashScreen", Application.loadedLevelName);
        foreach (string menu in new[] { "MenuSettings", "MenuShop", "MenuTutorial", "MenuDailyRewards" })
            Assert.Equal(Hidden, Position(menu));
        Assert.Equal(Color.white, Img("imgTut1").color);
        Assert.Equal(Clear, Img("imgTut2").color);
        // Start writes the alerts choice as 0 into empty PlayerPrefs; the -1 default would show if
        // nothing had been written.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicAlert", -1));
        Assert.Equal("imgON", Img("imgSFX").sprite.name);
        Assert.Equal("imgON_music", Img("imgMusic").sprite.name);
        Assert.Equal("imgOFF_alert", Img("imgAlerts").sprite.name);
        Assert.Null(GameObject.Find("btnShop"));

        Application.loadedLevelName = "";
        // NewScene runs OnDestroy on the first menu's scripts before the second menu is built.
        Program.BuildMenu();
        Assert.Equal("", Application.loadedLevelName);
        Program.Run("click btnPlay");
        Assert.Equal(1, ClickCounter.clicks); // only the reloaded menu listens
    }

    [Fact]
    public void PlayLoadsTheRoomSelectAndStopsListening()
    {
        BtnClick settings = GameObject.Find("btnSettings").GetComponent<BtnClick>();
        Program.Run("click btnPlay");
        Assert.Equal("room_select", Application.loadedLevelName);
        // Program's Step builds the room select scene once the level name is room_select.
        Assert.NotNull(GameObject.Find("ScrollRectSnap"));
        Assert.Contains("Sound: btnClick", Said);
        Assert.Equal(1, ClickCounter.clicks);
        // The old button object still exists, but its click is no longer counted once the menu
        // scene is gone.
        settings.OnClick();
        Assert.Equal(1, ClickCounter.clicks);
    }

    [Fact]
    public void TutorialPagesThroughAndTheThirdNextClosesIt()
    {
        Program.Run("click btnTutorial");
        Assert.False(BtnClick.bEnabled);
        Assert.Equal(Vector2.zero, Position("MenuTutorial"));
        Program.Run("btnTutorialNextClick");
        Assert.Equal(Clear, Img("imgTut1").color);
        Assert.Equal(Color.white, Img("imgTut2").color);
        Program.Run("btnTutorialNextClick");
        Assert.Equal(Color.white, Img("imgTut3").color);
        Program.Run("btnTutorialNextClick");
        Assert.Contains("Ad: Back", Said);
        // Counting the closing click's own frame, the wait's three more frames keep the menu shown
        // for 0.4 s. The next frame, 0.5 s after the click, hides it.
        Program.Run("wait 0.3");
        Assert.Equal(Vector2.zero, Position("MenuTutorial"));
        Program.Run("wait 0.1");
        Assert.Equal(Hidden, Position("MenuTutorial"));
        Assert.True(BtnClick.bEnabled);
    }

    [Theory]
    [InlineData("click btnSettings", "btnSettingsCloseClick", "MenuSettings", false, true)]
    [InlineData("btnShopClick", "btnShopCloseClick", "MenuShop", true, false)]
    [InlineData("showDailyRewards", "btnCollectClick", "MenuDailyRewards", false, false)]
    public void MenuShowsThenHidesHalfASecondAfterClosing(string open, string close, string menu, bool buttonsOn, bool backAd)
    {
        Program.Run(open);
        Assert.Equal(Vector2.zero, Position(menu));
        Assert.Equal(buttonsOn, BtnClick.bEnabled);
        Program.Run(close);
        // The close command's frame plus the four frames of wait 0.4 make five, the half second in
        // the test's name.
        Program.Run("wait 0.4");
        Assert.Equal(Hidden, Position(menu));
        Assert.True(BtnClick.bEnabled);
        Assert.Equal(backAd, Said.Contains("Ad: Back"));
    }

    [Fact]
    public void SoundOffSilencesTheClickUntilTheNextStart()
    {
        Program.Run("btnSoundClick");
        Program.Run("btnFBClick");
        Assert.Equal("imgOFF", Img("imgSFX").sprite.name);
        // With effects off, PlayBtnClick plays no one-shot, so no Sound line is logged.
        Assert.DoesNotContain("Sound:", Said);
        Program.BuildMenu();
        Assert.Equal("imgOFF", Img("imgSFX").sprite.name);
    }

    [Fact]
    public void MusicOffStopsItUntilTheNextStart()
    {
        Assert.True(MusicPlaying());
        Program.Run("btnMusicClick");
        Assert.False(MusicPlaying());
        Assert.Equal("imgOFF_music", Img("imgMusic").sprite.name);
        Program.BuildMenu();
        // The rebuilt Audio's Start finds MusicEnabled off and leaves the source stopped.
        Assert.False(MusicPlaying());
        Assert.Equal("imgOFF_music", Img("imgMusic").sprite.name);
        Program.Run("btnMusicClick");
        Assert.True(MusicPlaying());
    }

    [Fact]
    public void AlertsChoiceIsSavedAndReadAtTheNextStart()
    {
        Program.Run("btnAlertsClick");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicAlert"));
        Program.BuildMenu();
        Assert.Equal("imgON_alert", Img("imgAlerts").sprite.name);
    }

    [Fact]
    public void LikeAndMoreGamesOpenTheirAddresses()
    {
        Program.Run("click btnLike");
        Program.Run("click btnMoreGames");
        Assert.Contains("Open URL: https://social.example/", Said);
        Assert.Contains("Open URL: https://store.example/", Said);
    }

    [Fact]
    public void FBClickSoundsAndIsCounted()
    {
        Program.Run("btnFBClick");
        Assert.Contains("Sound: btnClick", Said);
        Assert.Equal(1, ClickCounter.clicks);
    }

    [Fact]
    public void ShopRestoreAndPurchasesAnswerUnpaid()
    {
        Program.Run("btnRestoreClick");
        Program.Run("btnBuyRemoveAdsClick");
        Program.Run("btnBuyUnlockAllClick");
        Assert.Contains("Restore: unpaid", Said);
        Assert.Contains("BuyRemoveAds: unpaid", Said);
        Assert.Contains("BuyUnlockAll: unpaid", Said);
    }

    [Theory]
    [InlineData("click btnSettings", "btnShopClick", "MenuSettings", "MenuShop")]
    [InlineData("showDailyRewards", "btnTutorialClick", "MenuDailyRewards", "MenuTutorial")]
    public void EscapeClosesTheMenuFirstInOrder(string openLater, string openFirst, string later, string first)
    {
        Program.Run(openLater);
        Program.Run(openFirst);
        // Escape closes the menu named first even though it was opened after the other one. A
        // second Escape closes the other, and neither shows the exit ad.
        Program.Run("esc");
        Program.Run("wait 0.5");
        Assert.Equal(Hidden, Position(first));
        Assert.Equal(Vector2.zero, Position(later));
        Program.Run("esc");
        Program.Run("wait 0.5");
        Assert.Equal(Hidden, Position(later));
        Assert.DoesNotContain("Ad: Exit", Said);
    }

    [Fact]
    public void EscapeAndExitWithNoMenuOpenShowTheExitAd()
    {
        Program.Run("esc");
        Assert.Contains("Ad: Exit", Said);
        // Clears the captured output so the next check can only match a line from btnExitClick.
        output.GetStringBuilder().Clear();
        Program.Run("btnExitClick");
        Assert.Contains("Ad: Exit", Said);
    }

    [Fact]
    public void ClicksDoNothingWhileButtonsAreOffOrForAnUnknownName()
    {
        Program.Run("showDailyRewards");
        Program.Run("click btnSettings");
        // The open daily rewards menu turns buttons off, so this click opens nothing.
        Assert.Equal(Hidden, Position("MenuSettings"));
        BtnClick.bEnabled = true;
        new GameObject("btnUnknown").AddComponent<BtnClick>().OnClick();
        Assert.True(BtnClick.bEnabled);
        Assert.Equal(0, ClickCounter.clicks);
    }

    /// <summary>
    /// Undoes the game's AES encryption: the first 16 bytes are the IV and the rest is the CBC
    /// cipher text, keyed by the SHA-256 hash of the key text.
    /// </summary>
    static string Decrypt(string data)
    {
        byte[] bytes = Convert.FromBase64String(data);
        using Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("YOUR_CRYPTO_KEY"));
        return Encoding.UTF8.GetString(aes.DecryptCbc(bytes[16..], bytes[..16]));
    }

    [Fact]
    public void ResetPlayerPrefsRemovesEverySavedValue()
    {
        Program.Run("UnlockAll");
        Program.Run("ResetPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("MusicAlert"));
        Assert.False(PlayerPrefs.HasKey("data"));
    }

    [Fact]
    public void UnlockAllSavesAllItemsEncryptedAnewEachTime()
    {
        Program.Run("UnlockAll");
        string first = PlayerPrefs.GetString("data");
        Assert.Equal("AllItems", Decrypt(first));
        Program.Run("UnlockAll");
        // The IV is random on each call, so the same text gives a different string.
        Assert.NotEqual(first, PlayerPrefs.GetString("data"));
    }

    [Fact]
    public void DailyRewardAllFinishedSavesTodaysRecord()
    {
        Program.Run("DailyRewardAllFinished");
        DateTime today = DateTime.Today;
        // Month and day go in unpadded, because the ints are joined straight into the text.
        Assert.StartsWith("DailyRewards:" + today.Year + "_" + today.Month + "_" + today.Day + "_7@", Decrypt(PlayerPrefs.GetString("data")));
    }

    [Fact]
    public void SaveScreenShootWritesATimedPictureUnderDataSave()
    {
        string folder = Path.Combine(Application.dataPath, "DataSave");
        // Removed first so that Assert.Single sees only the file this run writes.
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        Program.Run("SaveScreenShoot");
        Assert.Matches(@"scr_\d+_\d+_\d+_\d+_\d+_\d+\.png$", Assert.Single(Directory.GetFiles(folder)));
    }
}
