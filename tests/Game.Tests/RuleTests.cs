// The rules, branches and error paths the jobs rest on.
using System.Linq;
using BaseGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Facts here call UiHandler and GameManager members directly and preset static fields or saved
/// prefs, so each branch is reached without playing up to it.
/// </summary>
public class RuleTests : GameTest
{
    /// Plays the level at the saved progress and wins it.
    static void Win(int level)
    {
        Race(level);
        WinRace();
    }

    /// <summary>
    /// The true argument includes inactive children, so a hidden set still reports its lit dots.
    /// </summary>
    static int LitDots(string set) => Named(set).GetComponentsInChildren<Transform>(true)
        .Count(t => t.name == "Green" && t.GetComponent<Image>().enabled);

    [Fact]
    public void OnSkip_raises_progress_only_from_the_newest_level()
    {
        // With saved progress at 3, skipping level 3 raises it to 4, and about 2 seconds later
        // level 4 is the current level.
        Race(3);
        UiHandler.Instance.OnSkip();
        Assert.Equal(4, Progress);
        Assert.True(Shown("LevelSkipped"));
        Wait(2.1f);
        Assert.Equal(4, LevelSelectionHandler.currentLevel);

        // Once saved progress is ahead of the level being played, a skip leaves it as it is: 7
        // stays 7.
        PlayerPrefs.SetInt(GameEnums.levelsCompleted, 7);
        UiHandler.Instance.OnSkip();
        Assert.Equal(7, Progress);

        // On the last level progress stays at LevelCount and no skip banner appears.
        PlayerPrefs.SetInt(GameEnums.levelsCompleted, Scenes.LevelCount);
        Race(Scenes.LevelCount);
        UiHandler.Instance.OnSkip();
        Engine.Frame();
        Assert.Equal(Scenes.LevelCount, Progress);
        Assert.False(Shown("LevelSkipped"));
    }

    [Fact]
    public void Call_Upgradelf_raises_progress_only_from_the_newest_level()
    {
        Race(3);
        // From level 3 OnlyRetry leads to the level-complete page with progress 4 after 0.6
        // seconds.
        UiHandler.Instance.OnlyRetry();
        Wait(0.6f);
        Assert.Equal(4, Progress);
        Assert.True(Shown("LevelComplete"));

        // Asking for a level two past the last plays level LevelCount, while saved progress is
        // LevelCount + 2, so Call_Upgradelf leaves progress alone.
        Race(Scenes.LevelCount + 2);
        Assert.Equal(Scenes.LevelCount, LevelSelectionHandler.currentLevel);
        UiHandler.Instance.Call_Upgradelf();
        Assert.Equal(Scenes.LevelCount + 2, Progress);
    }

    [Fact]
    public void Fail_in_classic_mode_continues_on_odd_fails_and_offers_try_again_on_even_ones()
    {
        Race(1);
        UiHandler ui = UiHandler.Instance;
        // Fails alternate: odd ones keep the HUD, even ones open the continue page with TryAgain0
        // and disable the RCC canvas; with alwaysResume set, fails three and four still count
        // (totalFails 4) but no page opens.
        ui.ShowFail();
        Engine.Frame();
        Assert.True(Shown("HUD"));
        Assert.False(Shown("ContinuePage"));

        ui.ShowFail();
        Engine.Frame();
        Assert.True(Shown("ContinuePage") && Shown("TryAgain0"));
        Assert.False(Named("RCCCanvas").GetComponent<Canvas>().enabled);

        GameManager.alwaysResume = true;
        ui.ShowFail();
        ui.ShowFail();
        Engine.Frame();
        Assert.Equal(4, ui.totalFails);
        Assert.False(Shown("ContinuePage"));
    }

    [Fact]
    public void Fail_in_challenge_mode_offers_try_again_until_three_continues_then_the_fail_page()
    {
        // In challenge mode the first fail already opens the continue page; setting totalContinues
        // to 3 sends the next fail to the fail page within about a second.
        GameManager._mode = GameMode.challenge;
        Race(1);
        UiHandler ui = UiHandler.Instance;
        ui.ShowFail();
        Engine.Frame();
        Assert.True(Shown("ContinuePage"));
        Click("VideoContinue");
        Assert.False(Shown("ContinuePage"));

        Wait(2);
        ui.totalContinues = 3;
        ui.ShowFail();
        Wait(1.1f);
        Assert.False(Shown("ContinuePage"));
        Assert.True(Shown("FailPage"));
        // Coins are credited once; waiting 7 more seconds shows no second credit.
        int coins = StoreManager.GetCoins();
        Assert.True(coins > 0);
        Wait(7);
        Assert.Equal(coins, StoreManager.GetCoins());
    }

    [Fact]
    public void The_pause_page_shown_again_while_it_tweens_out_stays_shown_with_its_buttons_in_place()
    {
        // Pausing again 0.2 seconds after Resume catches the page while it is still leaving; once
        // it settles, the resume button must be back in place and resuming must still move the
        // player.
        Race(1);
        Click("PauseGame");
        Wait(1);
        Transform resume = Named("ResumeGame").transform;
        Vector3 inPlace = resume.position;
        Click("ResumeGame");
        Wait(0.2f);
        Click("PauseGame");
        Wait(2);
        Assert.True(Shown("PausePage"));
        Assert.Equal(inPlace, resume.position);
        Transform player = GameManager.Instance._player.transform;
        float z = player.position.z;
        Click("ResumeGame");
        Assert.True(RunUntil(() => Shown("HUD") && !Shown("PausePage"), 1));
        Wait(0.5f);
        Assert.True(player.position.z > z, "the race did not go on");
    }

    [Fact]
    public void Boss_progress_completes_a_set_of_4_then_counts_sets_of_7()
    {
        // With completesForChest preset to 3, winning level 5 lights 3 of BossSet1's dots, sets
        // bossLevel to 7 and resets the count to 0; the next win switches to BossSet2 with one dot
        // lit.
        GameManager.completesForChest = 3;
        Win(5);
        Wait(4);
        Assert.True(Shown("BossEffect"));
        Assert.Equal(3, LitDots("BossSet1"));
        Assert.Equal(7, GameManager.bossLevel);
        Assert.Equal(0, GameManager.completesForChest);

        Click("NextLevel");
        Wait(0.1f);
        WinRace();
        Wait(4);
        Assert.True(Shown("BossSet2"));
        Assert.False(Shown("BossSet1") || Shown("BossEffect"));
        Assert.Equal(1, LitDots("BossSet2"));
    }

    [Fact]
    public void A_full_fish_bar_opens_the_unlock_page_with_the_first_character_not_bought()
    {
        // With completesCount at 9 this win fills the fish bar; the page shows only Fish1, and the
        // count restarts at 1.
        GameManager.completesCount = 9;
        Win(1);
        Assert.True(RunUntil(() => Shown("FishUnlockPage"), 6));
        Assert.True(Shown("Fish1"));
        Assert.False(Shown("Fish0") || Shown("Fish2"));
        Assert.Equal(1, GameManager.completesCount);
    }

    [Fact]
    public void BuyChar_with_too_few_coins_buys_nothing()
    {
        // 3000 coins against a price of 4000: coins, bought flags and price label stay unchanged,
        // and the page stays open.
        StoreManager.AddCoins(3000);
        Race(1);
        UiHandler.Instance.ShowPage(5);
        Engine.Frame();
        Click("Upgrade3/priceBtn");
        Assert.Equal(3000, StoreManager.GetCoins());
        Assert.False(PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, Scenes.Upgrades)[3]);
        Assert.Equal("4000", Named("Upgrade3").transform.Find("priceBtn").GetComponentInChildren<Text>().text);
        Assert.True(Shown("UpgradePage"));
    }

    [Fact]
    public void A_promo_link_that_fails_goes_straight_on_without_the_menu_ad()
    {
        // Points the promo address at a failing path on the local promo server; the splash must
        // still move on within a second and leave Adsinpagesnum null.
        Scenes.Register(PromoServer.Start() + "missing/");
        Load("Splash");
        Assert.True(RunUntil(() => Scene != "Splash", 1));
        Assert.Null(AdManager.Instance.Adsinpagesnum);
    }

    [Fact]
    public void NextLevel_past_the_last_level_shows_the_coming_soon_popup()
    {
        Win(Scenes.LevelCount);
        GameManager game = GameManager.Instance;
        Wait(3);
        Click("NextLevel");
        Engine.Frame();
        Assert.True(Shown("ComingSoon"));
        // Unity's bool conversion on an Object is false once it is destroyed, so this checks the
        // game manager is still alive while the popup shows.
        Assert.True(game);
    }

    [Fact]
    public void NextLevel_after_level_10_plays_the_bonus_level_without_rivals()
    {
        // Level 11 follows level 10 as a bonus level with a boss intro and no AI rivals.
        Win(10);
        Wait(3);
        Click("NextLevel");
        Wait(0.1f);
        Assert.Equal(11, Progress);
        Assert.Equal("Level 11", TextOf("LevelTxt"));
        Assert.True(Shown("BossIntro"));
        Assert.False(Shown("AI1") || Shown("AI2"));
    }
}
