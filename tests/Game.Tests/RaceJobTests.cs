// Job tests for jobs 1 to 8 of ../shared/JOBS.md, from launch to the race's end: each drives the host's scenes from the
// job's start to its result.
using System;
using System.Linq;
using BaseGame;
using Firebase.Analytics;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact drives the scenes through the GameTest helpers (Load, Click, Wait, RunUntil) and then
/// reads live objects found by name, so renaming a UI object breaks these checks.
/// </summary>
public class RaceJobTests : GameTest
{
    /// <summary>
    /// Both properties read GameManager.Instance on every access, so after Race or Load swaps
    /// scenes they point at the current player and rivals, not at ones from an earlier race.
    /// </summary>
    static Player P => GameManager.Instance._player;
    static Player[] Ais => GameManager.Instance.aiPlayers;
    /// <summary>
    /// Reads fillAmount from the Image on the named object; an object without an Image makes the
    /// call throw instead of passing quietly.
    /// </summary>
    static float Fill(string name) => Named(name).GetComponent<Image>().fillAmount;

    /// <summary>
    /// Waits up to 8 seconds for the animator's idle flag, which these tests treat as the player
    /// standing blocked at a step, and only then taps; on timeout the message names the step that
    /// stalled.
    /// </summary>
    static void TapWhenBlocked()
    {
        Assert.True(RunUntil(() => P._animator.GetBool("idle"), 8), "player never blocked");
        Click("Tap");
    }

    /// <summary>
    /// Pauses, presses the given pause-page button, then waits half a second so what the button
    /// starts has time to run before the caller asserts.
    /// </summary>
    static void PauseAnd(string button)
    {
        Click("PauseGame");
        Click(button);
        Wait(0.5f);
    }

    [Fact]
    public void Launch_reads_the_promo_schedules_notifications_and_goes_on_to_the_menu()
    {
        // Collection is switched off first so the later check proves that launch turns it back on.
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
        PlayerPrefs.SetInt("isFirstSess", 1);
        Load("Splash");
        // Two windows pin the timing: the close button must not appear within 4.8 seconds yet must
        // appear in the next 0.5, so it shows between about 4.8 and 5.3 seconds after the load.
        Assert.False(RunUntil(() => Shown("closemenuad"), 4.8f));
        Assert.True(RunUntil(() => Shown("closemenuad"), 0.5f));
        var ad = AdManager.Instance;
        // Compared as one tuple, so a failure reports all four promo values together.
        Assert.Equal(("1", "1", 3, "Enjoying the race? Rate us 5 stars!"), (ad.Adsinpagesnum, ad.miniadnum, ad.Ratelvlnum, ad.Ratetext));
        Assert.True(Shown("MenuAd"));
        Assert.True(FirebaseAnalytics.CollectionEnabled);
        Assert.Contains(AndroidNotificationCenter.Channels, c => c.Id == "channel_id");
        // Each scheduled notification maps to (Id, hours until it fires) rounded to the nearest
        // hour; a fire time 23.6 hours ahead rounds to 24, so the schedule must be id 1 after one
        // day and id 2 after three days, in that order.
        Assert.Equal(new[] { (1, 24), (2, 72) }, AndroidNotificationCenter.Scheduled.Select(s =>
            (s.Id, (int)Math.Round((s.Notification.FireTime - DateTime.Now).TotalHours))));
        // Out captures the console output of the clicks, where each opened store link is logged
        // with a [url] prefix.
        string log = Out(() =>
        {
            Click("PromoButton(Clone)");
            // Callminiad is called directly so that MiniadButton1 can be clicked next.
            ad.Callminiad();
            Click("MiniadButton1");
            Click("closemenuad");
        });
        // Closing the menu ad is the step that leaves Splash for Menu.
        Assert.Equal("Menu", Scene);
        Assert.Contains("[url] https://example.com/store/promo-runner", log);
        Assert.Contains("[url] https://example.com/store/mini-game-1", log);
    }

    [Fact]
    public void Menu_sends_the_first_session_to_loading_which_fills_and_loads_the_game()
    {
        // The first Menu load redirects to LoadingScene within the same call, before any frame
        // runs.
        Load("Menu");
        Assert.Equal("LoadingScene", Scene);
        // At 2.5 seconds the bar is about half full and the scene has not changed; Game must
        // follow within 3 more seconds.
        Wait(2.5f);
        Assert.InRange(Fill("LoadingBar"), 0.45f, 0.55f);
        Assert.Equal("LoadingScene", Scene);
        Assert.True(RunUntil(() => Scene == "Game", 3));
        // A second Menu load stays on Menu, so the redirect happens only once; LoadGame and
        // OpenToSetLevel then switch scene without any waiting.
        Load("Menu");
        Assert.Equal("Menu", Scene);
        Click("LoadGame");
        Assert.Equal("LoadingScene", Scene);
        Click("OpenToSetLevel");
        Assert.Equal("SetLevel", Scene);
    }

    [Fact]
    public void Race_tap_at_the_step_wins_raises_progress_and_shows_level_complete()
    {
        // A win moves saved progress from 1 to 2; positions are compared exactly, so player and
        // camera must sit at the first podium and the end camera spot rather than still be moving
        // toward them.
        Race(1);
        WinRace();
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(2, Progress);
        Assert.False(Shown("FailPage"));
        Assert.Equal("1", P.rankTxt.text);
        Assert.Equal(GameManager.currentLevel.endPodiums[0].transform.position, P.transform.position);
        Assert.Equal(GameManager.currentLevel.endCamPos.position, Camera.main.transform.position);
    }

    [Fact]
    public void Race_tap_only_after_the_AIs_finish_loses_and_opens_the_fail_page()
    {
        Race(1);
        // Waits until both rivals stop, then sorts their ranks so the check does not depend on
        // which one finished first.
        Assert.True(RunUntil(() => Ais.All(a => !a.playerActive), 15));
        Assert.Equal(new[] { "1", "2" }, Ais.Select(a => a.rankTxt.text).OrderBy(r => r));
        // Tapping only now leaves the player third, on endPodiums[2], with progress still at 1.
        Click("Tap");
        Assert.True(RunUntil(() => Shown("FailPage"), 10));
        Assert.False(Shown("LevelComplete"));
        Assert.Equal(1, Progress);
        Assert.Equal("3", P.rankTxt.text);
        Assert.Equal(GameManager.currentLevel.endPodiums[2].transform.position, P.transform.position);
    }

    [Fact]
    public void Pickups_count_coins_and_hazards_blast_then_respawn_two_points_on()
    {
        Race(1);
        // Each coin is worth 20: the count reads 20 when the first fly effect appears and 40
        // shortly after, and exactly one coin is still active.
        Assert.True(RunUntil(() => Shown("CoinFlyIngame(Clone)"), 2));
        Assert.Equal("20", TextOf("CoinsTxt"));
        Assert.True(RunUntil(() => TextOf("CoinsTxt") == "40", 2));
        Assert.Single(Engine.Objects, g => g.name == "Coin" && g.activeInHierarchy);

        // On level 3 the fail trigger sits at y = -2, and a vertical speed above 7 after the tap
        // is taken as the spring launch.
        Race(3);
        Assert.Equal(-2f, Named("FailTrigger").transform.position.y);
        TapWhenBlocked();
        Assert.True(RunUntil(() => P._rBody.velocity.y > 7, 3), "no spring jump");
        Assert.True(RunUntil(() => !Engine.Objects.Any(g => g.name == "Barrel"), 3), "barrel not blown up");
        Assert.True(Shown("Ragdoll(Clone)"));
        // While the ragdoll shows, the player's body object is off; it must come back within 1.5
        // seconds at the z of the path point after the one where the player died.
        Assert.False(P._rBody.gameObject.activeSelf);
        int point = P.currentPoint;
        Assert.True(RunUntil(() => P._rBody.gameObject.activeSelf, 1.5f));
        Assert.Equal(P._rHandler.pathObjects[point + 1].position.z, P.transform.position.z, 2);
        // One tap after the respawn moves currentPoint to two past the death point, point + 1
        // being where the player reappeared.
        Click("Tap");
        Assert.Equal(point + 2, P.currentPoint);

        Race(1);
        // After the blocking step the player reaches the podium on its own, and the final tap
        // leaves it on the last path point.
        TapWhenBlocked();
        Assert.True(RunUntil(() => !P.playerActive, 20), "no podium");
        Click("Tap");
        Assert.True(RunUntil(() => Shown("LevelComplete"), 5));
        Assert.Equal(P._rHandler.pathObjects.Last().position.z, P.transform.position.z, 2);
    }

    [Fact]
    public void Tutorial_hints_wait_for_the_tap_and_finish()
    {
        Race(1);
        // The tap hint hides on the tap, and help1 is saved to prefs.
        Assert.True(RunUntil(() => Shown("TapHint"), 5));
        Click("Tap");
        Assert.False(Shown("TapHint"));
        Assert.True(PlayerPrefsX.GetBool("help1"));

        Race(2);
        // The double-jump hint freezes time (timeScale 0) until a tap, then the second hint
        // freezes it again; the two taps must carry the player over the wall past z = 12 and save
        // helpsFinished.
        Assert.True(RunUntil(() => Shown("DoubleJumpHint"), 5));
        Assert.Equal(0f, Time.timeScale);
        Click("Tap");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RunUntil(() => Shown("SecondTapHint"), 2));
        Assert.Equal(0f, Time.timeScale);
        Click("Tap");
        Assert.False(Shown("SecondTapHint"));
        Assert.True(RunUntil(() => P.transform.position.z > 12, 2), "no double jump over the wall");
        Assert.True(RunUntil(() => PlayerPrefsX.GetBool("helpsFinished"), 3));

        Race(2);
        // With helpsFinished saved, a fresh level 2 shows no help object.
        Assert.False(Shown("HelpObj"));
    }

    [Fact]
    public void Pause_holds_the_race_resume_goes_on_and_exit_opens_the_fail_page()
    {
        Race(1);
        // A second of running first so the player is moving; the z is read only after the page
        // appears, so frames before the pause do not count.
        Wait(1);
        Click("PauseGame");
        Assert.True(RunUntil(() => Shown("PausePage"), 0.5f));
        float z = P.transform.position.z;
        Wait(1);
        // Exact equality: the player must not move at all while paused.
        Assert.Equal(z, P.transform.position.z);
        Click("ResumeGame");
        Assert.True(RunUntil(() => Shown("HUD") && !Shown("PausePage"), 1));
        Assert.True(P.transform.position.z > z);
        PauseAnd("ExitGame");
        Assert.True(Shown("FailPage"));
    }

    [Fact]
    public void Fail_continues_or_counts_down_to_the_fail_page_that_credits_coins()
    {
        // bestScore is preset to 70 so the last checks show that a failed race leaves it
        // unchanged.
        PlayerPrefs.SetInt("isFirstSess", 1);
        PlayerPrefs.SetInt(GameEnums.bestScore, 70);
        Race(4);
        Assert.True(RunUntil(() => TextOf("CoinsTxt") == "40", 2));
        // The first fail only keeps the HUD; the second opens the continue page.
        Click("ShowFail");
        Wait(0.1f);
        Assert.True(Shown("HUD"));
        Assert.False(Shown("ContinuePage"));
        Click("ShowFail");
        Wait(0.1f);
        Assert.True(Shown("ContinuePage"));
        // Waiting for the timer to read 2 and then reading the fill checks that the ring drains
        // along with the digits.
        Assert.True(RunUntil(() => TextOf("TimerTxt") == "2", 3));
        Assert.InRange(Fill("FailTimer"), 0.3f, 0.5f);
        Click("VideoContinue");
        Assert.True(RunUntil(() => Shown("HUD") && !Shown("ContinuePage"), 1));
        // Two more fails reopen the page; with no tap the continue button turns inert at 0, and
        // the fail page appears only afterwards, within 2.1 seconds.
        Click("ShowFail");
        Click("ShowFail");
        var cont = Named("VideoContinue").GetComponent<Button>();
        Assert.True(RunUntil(() => !cont.interactable, 5));
        Assert.Equal("0", TextOf("TimerTxt"));
        Assert.False(Shown("FailPage"));
        Assert.True(RunUntil(() => Shown("FailPage"), 2.1f));
        Assert.True(Shown("SkipLevel"));
        // FailCoins counts up to the 40 collected, and the same 40 are credited to the store.
        Assert.True(RunUntil(() => TextOf("FailCoins") == "40", 3));
        Assert.Equal(40, StoreManager.GetCoins());
        Assert.Equal(70, PlayerPrefs.GetInt(GameEnums.bestScore));
        // Retry switches to Menu at once, and Menu then shows RetryPage.
        Click("Retry");
        Assert.Equal("Menu", Scene);
        Assert.True(RunUntil(() => Shown("RetryPage"), 0.5f));
    }

    [Fact]
    public void Fail_page_OnlyRetry_replays_and_GoMenu_opens_the_menu()
    {
        PlayerPrefs.SetInt("isFirstSess", 1);
        Race(1);
        // Coins are collected first so the replay can show them reset to 0.
        Assert.True(RunUntil(() => TextOf("CoinsTxt") == "40", 3));
        PauseAnd("ExitGame");
        // Reached through the pause page, the fail page shows no SkipLevel, unlike the countdown
        // path above.
        Assert.False(Shown("SkipLevel"));
        Click("OnlyRetry");
        Wait(0.1f);
        Assert.True(Shown("HUD"));
        Assert.Equal(("Game", "0", "Level 1"), (Scene, TextOf("CoinsTxt"), TextOf("LevelTxt")));
        // A z under 1 means the replay restarts at the start of the track.
        Assert.True(P.transform.position.z < 1);
        PauseAnd("ExitGame");
        Click("GoMenu");
        Wait(0.1f);
        Assert.Equal("Menu", Scene);
        Assert.True(Shown("HomePage"));
    }

    [Fact]
    public void Level_complete_collects_a_key_and_shows_stars_scores_and_progress_bars()
    {
        Race(1);
        WinRace();
        Assert.True(Shown("LevelComplete"));
        // All three stars show at once; everything after is read 6 seconds later, once the end
        // sequence has finished.
        Assert.True(Enumerable.Range(0, 3).All(i => Shown("Star" + i)));
        Wait(6);
        Assert.Equal(1, PlayerPrefs.GetInt(GameEnums.keysCollected));
        Assert.True(Named("Key0").activeSelf);
        Assert.Equal("Level 1", TextOf("LevelNum"));
        // The score lands between 50 and 99 and is saved as bestScore.
        Assert.InRange(int.Parse(TextOf("Score")), 50, 99);
        Assert.Equal(int.Parse(TextOf("Score")), PlayerPrefs.GetInt(GameEnums.bestScore));
        Assert.Equal("60", TextOf("Coins"));
        Assert.Equal(60, StoreManager.GetCoins());
        Assert.True(Enumerable.Range(0, 3).All(i => Named("StarAnim" + i).GetComponent<Animator>().enabled));
        // Green children of BossSet1 in hierarchy order: one lit of four, matching a boss bar
        // filled to 0.25.
        var dots = Named("BossSet1").GetComponentsInChildren<Transform>().Where(t => t.name == "Green").Select(t => t.GetComponent<Image>().enabled);
        Assert.Equal(new[] { true, false, false, false }, dots);
        Assert.Equal(0.25f, Fill("BossBar"), 3);
        Assert.Equal("10%", TextOf("FishBarTxt"));
        Assert.Contains("level_up level=1", FirebaseAnalytics.Logged);
    }
}
