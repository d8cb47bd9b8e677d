// One test for each of jobs 9 to 16 of ../shared/JOBS.md (levels, shop, characters, chests, coins, settings, purchases
// and the props), from its start to its result.
using System;
using System.IO;
using System.Linq;
using BaseGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BetweenRacesJobTests : GameTest
{
    /// <summary>
    /// Finds a descendant by a path of child names under the first object with the parent's name;
    /// Transform.Find includes inactive children, so hidden buttons and texts are reachable.
    /// </summary>
    static Transform Under(string parent, string path) => Named(parent).transform.Find(path);
    /// <summary>
    /// Reads the price label of a shop entry from the first Text under its priceBtn; an owned entry
    /// reads "Select" instead of a price.
    /// </summary>
    static string Label(int upgrade) => Under("Upgrade" + upgrade, "priceBtn").GetComponentInChildren<Text>().text;
    static string CoinsLabel(string page) => Under(page, "CoinsStatus/Text").GetComponent<Text>().text;
    /// <summary>
    /// Reads the saved ownership flags, one per shop entry and character, with false as the
    /// default.
    /// </summary>
    static bool[] Bought() => PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, Scenes.Upgrades);

    [Fact]
    public void Reset_next_level_and_skip_level_change_the_level_played()
    {
        // Race saves progress 1 before loading, so after a won race ResetGame must leave it at 1
        // and replay Level 1.
        Race(1);
        WinRace();
        Click("ResetGame");
        Wait(0.1f);
        Assert.Equal(1, Progress);
        Assert.Equal("Level 1", TextOf("LevelTxt"));

        WinRace();
        Click("NextLevel");
        Wait(0.1f);
        Assert.True(Shown("HUD"));
        Assert.Equal("Level 2", TextOf("LevelTxt"));

        // Makes three fails; whenever a fail shows the continue page, its video continue is
        // clicked before the next ShowFail.
        for (int i = 0; i < 3; i++)
        {
            Click("ShowFail");
            if (Shown("ContinuePage")) Click("VideoContinue");
        }
        // Leaving through the pause page after the third fail must bring the skip-level offer
        // within one second.
        Click("PauseGame");
        Click("ExitGame");
        Assert.True(RunUntil(() => Shown("SkipLevel"), 1), "no skip-level offer after three fails");
        Click("SkipLevel");
        // Skipping raises saved progress from 2 to 3 at once; the label is checked only after the
        // LevelSkipped notice has had 2.1 s.
        Assert.Equal(3, Progress);
        Assert.True(Shown("LevelSkipped"));
        Wait(2.1f);
        Assert.Equal("Level 3", TextOf("LevelTxt"));
    }

    [Fact]
    public void Upgrade_shop_sells_for_the_price_unlocks_by_video_and_saves_both()
    {
        PlayerPrefs.SetInt(GameEnums.totalCoins, 3000);
        Race(1);
        Click("PauseGame");
        Click("ShowPage5");
        // Entry 0 is owned from the start, and entries 1 to 3 show their prices.
        Assert.Equal(new[] { "Select", "2000", "2500", "4000" }, Enumerable.Range(0, 4).Select(Label));

        Click("Upgrade1/priceBtn");
        Assert.Equal(1000, StoreManager.GetCoins());
        // The upgrade page's coin label shows the new total with a leading plus: 3000 - 2000 gives
        // "+1000".
        Assert.Equal("+1000", CoinsLabel("UpgradePage"));
        Assert.Equal("Select", Label(1));
        Assert.Equal(new[] { true, true, false, false }, Bought());

        // The video button unlocks entry 2; one more frame runs after the click's own frame before
        // the saved flags are read, and the button then hides.
        Click("Upgrade2/VideoBtn");
        Engine.Frame();
        Assert.Equal(new[] { true, true, true, false }, Bought());
        Assert.Equal("Select", Label(2));
        Assert.False(Under("Upgrade2", "VideoBtn").gameObject.activeSelf);

        // The coin video raises 1000 to 2000 once the 2.1 s wait has passed, and its button then
        // stays non-interactable.
        Click("WatchToAddCoins");
        Wait(2.1f);
        Assert.Equal(2000, StoreManager.GetCoins());
        Assert.False(Named("WatchToAddCoins").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Character_selected_in_the_shop_runs_the_next_race()
    {
        // Characters 0 and 2 are owned before the race, which then shows only Fish1 among Fish0 to
        // Fish3.
        PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, new[] { true, false, true, false });
        PlayerPrefs.SetInt(GameEnums.totalCoins, 3000);
        Race(1);
        Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(i => Named("Fish" + i).activeSelf));

        Click("PauseGame");
        Click("ShowPage5");
        // Entry 2 is already owned, so its price button only selects it: the coins stay at 3000,
        // only Char2 shows, and the player's rigidbody becomes Char2's Body.
        Click("Upgrade2/priceBtn");
        Wait(0.1f);
        Assert.Equal(3000, StoreManager.GetCoins());
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => Shown("Char" + i)));
        Assert.Same(Under("Char2", "Body").GetComponent<Rigidbody>(), GameManager.Instance._player._rBody);

        // The fish button opens the continue page with the game stopped, and closing the fish
        // selection resumes it on the HUD.
        Click("FishBtn");
        Assert.True(Shown("ContinuePage"));
        Assert.False(GameManager.gameActive);
        Click("CloseFishSelection");
        Assert.True(Shown("HUD"));
        Assert.True(GameManager.gameActive);
    }

    [Fact]
    public void Chest_room_opens_a_chest_per_key_and_credits_its_prize()
    {
        // Two saved keys show as Key0 and Key1 in the race, with Key2 hidden.
        PlayerPrefs.SetInt(GameEnums.keysCollected, 2);
        Race(1);
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => Shown("Key" + i)));
        WinRace();
        Assert.True(Shown("ChestRoom"));

        // Each chest is opened alone and given 3.1 s before its prize, between 100 and 490, is
        // read; the coin total must then equal the sum of the three prizes.
        int prizes = 0;
        for (int i = 0; i < 3; i++)
        {
            Click("Chest" + i);
            Wait(3.1f);
            int prize = int.Parse(Under("Chest" + i, "prizeTxt").GetComponent<Text>().text);
            Assert.InRange(prize, 100, 490);
            prizes += prize;
        }
        Assert.Equal(prizes, StoreManager.GetCoins());
        Assert.Equal(0, PlayerPrefs.GetInt(GameEnums.keysCollected));
        Assert.True(Shown("WatchVideoToGetKeys"));
        // Each of three video rounds opens all three chests at once and needs every prize text
        // filled; after the third round the offer is gone and Chest3 stays disabled.
        for (int round = 1; round <= 3; round++)
        {
            Click("WatchVideoToGetKeys");
            for (int i = 0; i < 3; i++) Click("Chest" + i);
            Wait(3.1f);
            Assert.All(Enumerable.Range(0, 3), i => Assert.NotEqual("", Under("Chest" + i, "prizeTxt").GetComponent<Text>().text));
        }
        Assert.False(Shown("WatchVideoToGetKeys"));
        Assert.False(Named("Chest3").GetComponent<Button>().enabled, "a fourth chest opened after the third video");
        Click("ShowLC");
        Assert.True(RunUntil(() => Shown("LevelComplete"), 2));
    }

    [Fact]
    public void Coins_are_saved_shown_on_every_label_and_added_by_videos()
    {
        // With isFirstSess preset to 1, the Menu's home page shows the saved 500 as "+500".
        PlayerPrefs.SetInt(GameEnums.totalCoins, 500);
        PlayerPrefs.SetInt("isFirstSess", 1);
        Load("Menu");
        Assert.Equal("+500", CoinsLabel("HomePage"));

        Race(1);
        WinRace();
        // Winning the level credits 60 coins within 5 s, so 500 becomes 560.
        Assert.True(RunUntil(() => StoreManager.GetCoins() == 560, 5), "the level's 60 coins were not credited");
        // X2Coins raises 560 to 680, a gain of 120, which is twice the level's 60; the
        // level-complete label follows.
        Click("X2Coins");
        Wait(2.1f);
        Assert.Equal(680, StoreManager.GetCoins());
        Assert.Equal("+680", CoinsLabel("LevelComplete"));

        // After the reset, the store's two coin videos, each given 2.1 s, together raise 680 to
        // 2680.
        Click("ResetGame");
        Wait(0.1f);
        Click("PauseGame");
        Click("ShowPage5");
        Click("ShowStore");
        Click("WatchVideoCoins");
        Wait(2.1f);
        Click("NotifCoins");
        Wait(2.1f);
        Assert.Equal(2680, StoreManager.GetCoins());
        Assert.Equal("+2680", CoinsLabel("StorePage"));
    }

    [Fact]
    public void Settings_and_sound_buttons_switch_and_save_sound_music_and_vibration()
    {
        PlayerPrefs.SetInt("isFirstSess", 1);
        Load("Menu");
        SoundManager sm = SoundManager.obj;
        // One console capture covers every toggle and the rate button, so the vibration line and
        // the store link are both looked for in the same text.
        string log = Out(() => { Click("SoundToggle"); Click("MusicToggle"); Click("VibrationToggle"); Click("VibrationToggle"); Click("Rateit"); });
        // Sound and music switched off are saved as 0; the click source is muted, and the first
        // music source is muted and disabled; the two vibration clicks leave _vibration saved as
        // true.
        Assert.Equal(0, PlayerPrefs.GetInt("soundsIsOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("musicIsOn"));
        Assert.True(sm.SOURCE3.mute);
        Assert.True(sm.MUSICSOURCE[0].mute && !sm.MUSICSOURCE[0].enabled);
        Assert.True(PlayerPrefsX.GetBool("_vibration", false));
        Assert.Contains("[vibration]", log);
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=" + Scenes.AppId, log);

        // SoundOff and SoundOn swap which one is shown; switching sound on re-enables and restarts
        // the music and plays a click on SOURCE3.
        Click("SoundOff");
        Assert.True(Shown("SoundOn") && !Shown("SoundOff"));
        Click("SoundOn");
        Assert.True(Shown("SoundOff") && !Shown("SoundOn"));
        Assert.True(sm.MUSICSOURCE[0].enabled && sm.MUSICSOURCE[0].isPlaying);
        Assert.True(sm.SOURCE3.isPlaying, "no click sound");

        // In a race, a store opened from the pause page returns to it on close, and CloseStore
        // stays non-interactable until the store opens again.
        Race(1);
        Click("PauseGame");
        Click("OpenStore4");
        Wait(0.1f);
        Click("CloseStore");
        Assert.True(Shown("PausePage"));
        Assert.False(Named("CloseStore").GetComponent<Button>().interactable);
        Click("OpenStore4");
        Assert.True(Named("CloseStore").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Purchases_are_saved_hide_their_buttons_and_no_ads_stops_interstitials()
    {
        Load("Splash");
        Wait(5.5f);
        Race(1);
        WinRace();
        // The first mini ad shows MiniadButton1; once it is hidden, the next call shows
        // MiniadButton2 instead.
        Click("Callminiad");
        Assert.True(Shown("Miniad") && Shown("MiniadButton1"));
        Click("Hideminiad");
        Assert.False(Shown("Miniad"));
        Click("Callminiad");
        Assert.True(Shown("MiniadButton2") && !Shown("MiniadButton1"));

        Click("NextLevel");
        Wait(0.1f);
        Click("PauseGame");
        // In level 2, opening the upgrade page from pause shows and closes an interstitial, as
        // seen in the captured console lines.
        string interstitial = Out(() => Click("ShowPage5"));
        Assert.Contains("[ads] interstitial shown", interstitial);
        Assert.Contains("[ads] interstitial closed", interstitial);
        Click("ShowStore");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=" + Scenes.AppId, Out(() => Click("OpenLink")));
        Named("RemoveAdsButton").GetComponent<RemoveAdsButton>().OnPurchase();
        Named("UnlockallButton").GetComponent<UnlockallButton>().OnPurchase();
        Named("UnlockUpgradesButton").GetComponent<UnlockUpgradesButton>().OnPurchase();
        Named("UnlockLevelsButton").GetComponent<UnlockLevelsButton>().OnPurchase();
        Wait(0.3f);
        // After 0.3 s each purchase has saved its key as 1 and hidden its button.
        foreach (string key in new[] { "no_ads", "Unlock_all", "Unlock_Upgrade", "Unlock_Levels" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
        foreach (string b in new[] { "RemoveAdsButton", "UnlockallButton", "UnlockUpgradesButton", "UnlockLevelsButton" }) Assert.False(Shown(b), b);
        // With no_ads saved, closing the store prints no interstitial and returns to the upgrade
        // page.
        Assert.DoesNotContain("interstitial", Out(() => { Click("CloseStore"); Wait(0.1f); }));
        Assert.True(Shown("UpgradePage"));
    }

    [Fact]
    public void Props_turn_move_scroll_jump_and_expire()
    {
        Load("LoadingScene");
        Race(1);
        Assert.True(Shown("LoadingPage"), "the loading overlay did not stay over the game");
        Transform windmill = Named("Windmill").transform, cloud = Named("Cloud").transform, walker = Named("TestPlayer").transform;
        Material water = Named("Water").GetComponent<MeshRenderer>().sharedMaterial;
        Wait(0.4f);
        // A tap while the test player is AI must leave its body under 0.6; with isAi off, the same
        // tap must lift the body above 1 within 0.2 s.
        Click("Tap");
        Wait(0.1f);
        Assert.True(walker.Find("Body").position.y < 0.6f, "the AI test player jumped on the player's click");
        walker.GetComponent<TestPlayer>().isAi = false;
        Click("Tap");
        Wait(0.2f);
        Assert.True(walker.Find("Body").position.y > 1, "the test player did not jump on the click");
        walker.GetComponent<TestPlayer>().isAi = true;
        // The windmill's z angle is still 0 to one decimal place here.
        Assert.Equal(0, windmill.rotation.eulerAngles.z, 1);
        // A coin effect must appear within 2 s, still exist 1.9 s later and be gone 0.2 s after
        // that, so its lifetime is about 2 s.
        Assert.True(RunUntil(() => Engine.Objects.Any(g => g.name == "CoinEffect(Clone)"), 2), "no coin effect");
        GameObject effect = Engine.Objects.First(g => g.name == "CoinEffect(Clone)");
        Wait(1.9f);
        Assert.True(effect != null);
        Wait(0.2f);
        Assert.True(effect == null, "the coin effect outlived its 2 s");
        // The expected spin is 100 degrees per second, counted from 1 s after the level loaded; at
        // 3.5 s, for example, spun is 250 and the angle must lie between 230 and 255.
        float spun = (Time.timeSinceLevelLoad - 1) * 100;
        Assert.InRange(windmill.rotation.eulerAngles.z, spun - 20, spun + 5);
        Assert.InRange(cloud.position.x, -2.9f, 0f);
        Assert.InRange(water.mainTextureOffset.x, 0.5f, 1f);
        Assert.InRange(walker.position.z, 1.5f, 3f);
        Animator walkerAnimator = walker.GetComponentInChildren<Animator>();
        // Once the test player's idle flag is set, it must hold its place for 3 s and must not
        // complete the level for the player.
        Assert.True(RunUntil(() => walkerAnimator.GetBool("idle"), 40), "the test player did not reach its last point");
        float end = walker.position.z;
        Wait(3);
        Assert.Equal(end, walker.position.z);
        Assert.False(Shown("LevelComplete"), "the test player won the race of a player who has not finished");
    }
}
