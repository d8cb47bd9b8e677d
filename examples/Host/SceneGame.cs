// The host that does Unity's part: the Game scene (GameManager first, the levels and runners, the UI with its pages),
// built as the editor's scene file holds it.
using System.Collections.Generic;
using BaseGame;
using PelnoRen;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// Characters = upgrades (UpgradeHandler items, PlayerSelection characters, FishesHandler fishes).
    public const int Upgrades = 4;
    /// <summary>
    /// Only the store page's OpenLink button passes this id, to UiHandler.OpenLink; AdMgr writes
    /// the same text into AdManager.PackageName as a separate literal, so changing one leaves the
    /// other as it was.
    /// </summary>
    public const string AppId = "com.example.runner";

    /// <summary>
    /// Builds the scene in a fixed order: effect templates under Prefabs, then camera, sound, ads
    /// and timer, then the runners before the levels, and the UI last, because GameUi needs the
    /// SoundManager and the player made earlier.
    /// </summary>
    static void Game()
    {
        // Made before every other object of the scene, as the scene file holds it; the later steps
        // fill its fields.
        var gm = Go("GameManager", null).AddComponent<GameManager>();
        // Prefabs is switched off at once, so every object made under it (the effects here, the
        // spike ball in Levels) is inactive in the hierarchy and serves only as a template.
        var prefabs = Off(Go("Prefabs", null)).transform;
        gm.spawnEffect = Effect("SpawnEffect", prefabs).GetComponent<ParticleSystem>();
        gm.coinEffect = Effect("CoinEffect", prefabs);
        gm.blastEffect = Effect("BlastEffect", prefabs);
        // Four up and six behind the runners' start at z 0, pitched 20 degrees down, so it looks
        // along +z over the track.
        var cam = Go("Main Camera", null, new Vector3(0, 4, -6), typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(20, 0, 0);
        Go("RCCCanvas", null, typeof(RectTransform), typeof(Canvas));
        var sm = Sound();
        AdMgr();
        Go("Timer", null, typeof(Timer));
        // The trigger is 1 high around y -1, so it spans y -1.5..-0.5, 200 across and z -500..500;
        // ground boxes span y -0.5..0, so a runner reaches it only after dropping through a gap.
        Box("FailTrigger", null, new Vector3(0, -1, 0), new Vector3(200, 1, 1000), Vector3.zero, 0, true);
        // The player runs at 4; the two AI runners at 3.2 and 2.9 start level with it at z 0,
        // offset 0.6 to either side.
        gm._player = Runner("Player", false, 4f, Vector3.zero);
        gm.aiPlayers = new[] { Runner("AI1", true, 3.2f, new Vector3(-0.6f, 0, 0)), Runner("AI2", true, 2.9f, new Vector3(0.6f, 0, 0)) };
        // The spike ball template goes under the inactive Prefabs, and each level's ball generator
        // gets a reference to it.
        gm.levelsList = Levels(prefabs);
        Props();
        // The player is passed on so the HUD's Tap button can call its jump method directly.
        GameUi(sm, gm._player, prefabs);
    }

    /// <summary>
    /// AutoDestroy's duration is set by field name through Set, which throws ArgumentException if
    /// the field is renamed, so the scene then fails to build.
    /// </summary>
    static GameObject Effect(string name, Transform parent)
    {
        var e = Go(name, parent, typeof(ParticleSystem), typeof(AutoDestroy));
        Set(e.GetComponent<AutoDestroy>(), "duration", 2f);
        return e;
    }

    static void Props()
    {
        var p = Go("Props", null).transform;
        // Windmill turns about its forward axis at speed 2, after a 1 second delay.
        Set(Go("Windmill", p, new Vector3(-4, 2, 10)).AddComponent<Rotator>(), "rotationSpeed", 2f, "Axis", Vector3.forward, "beginDelay", 1f);
        var cloud = Go("Cloud", p, new Vector3(-3, 6, 15)).AddComponent<PingPongMove>();
        cloud.duration = 2; cloud.endPosVal = 3; cloud._dir = PingPongMove.direction.side;
        var water = Go("Water", p, new Vector3(0, -3, 15), typeof(MeshRenderer));
        // One material instance goes to both the renderer and TileOffsetMove, so the offset
        // TileOffsetMove changes is the one the renderer draws with.
        var mat = new Material { name = "Water" };
        water.GetComponent<MeshRenderer>().sharedMaterial = mat;
        Set(water.AddComponent<TileOffsetMove>(), "thisMat", mat, "speed", 0.2f);
    }

    /// <summary>
    /// Pages are built in order 0 to 8, matching their positions in the pages array set at the end;
    /// tf collects the text fields by fixed index: 0 score, 1..3 level complete, 4..6 fail page.
    /// </summary>
    static void GameUi(SoundManager sm, Player player, Transform prefabs)
    {
        var cgo = Go("Canvas", null, typeof(RectTransform), typeof(Canvas));
        var c = cgo.transform;
        var ui = cgo.AddComponent<UiHandler>();
        // The pages start active, as the editor holds them (GameManager.Start resets the level-complete stars), and
        // UiHandler.Start shows only the start page; the pause page starts hidden.
        var tf = new Text[7];

        // 0: HUD
        var hud = Ui("HUD", c).transform;
        var tap = Btn("Tap", hud, player.PlayerJumpCalculations);
        Btn("PauseGame", hud, ui.PauseGame);
        Btn("ShowFail", hud, () => ui.ShowFail());
        // Starts off; it is handed to UiHandler as resumeBtn at the end.
        var resume = Off(Btn("ResumeBtn", hud, ui.ContinueGame).gameObject);
        ui.levelTxt = Txt("LevelTxt", hud);
        ui.coinsTxt = Txt("CoinsTxt", hud, "0");
        tf[0] = Txt("ScoreTxt", hud);
        ui.coinDestin = Img("CoinIcon", hud).gameObject;
        var fishBtn = Btn("FishBtn", hud, ui.ShowFishSelection).gameObject;
        var normalTimer = Txt("NormalTimer", hud).gameObject;
        var keyRow = Ui("Keys", hud).transform;
        var starRow = Ui("Stars", c).transform;
        ui.keys = new GameObject[3];
        ui.stars = new GameObject[3];
        // Keys and stars start off. Each star gets a Glow particle child and a star Text child.
        for (int i = 0; i < 3; i++)
        {
            ui.keys[i] = Off(Img("Key" + i, keyRow).gameObject);
            ui.stars[i] = Off(Ui("Star" + i, starRow, typeof(Image), typeof(AudioSource)));
            Go("Glow", ui.stars[i].transform, typeof(ParticleSystem));
            Txt("Text", ui.stars[i].transform, "★");
        }

        // 1: fail page
        var fail = Ui("FailPage", c).transform;
        tf[4] = Txt("FailScore", fail); tf[5] = Txt("FailCoins", fail); tf[6] = Txt("FailTime", fail);
        Btn("Retry", fail, ui.Retry);
        Btn("OnlyRetry", fail, ui.OnlyRetry);
        Btn("GoMenu", fail, ui.GoMenu);
        // Kept so it can be handed to UiHandler as skipLevel.
        var skip = Btn("SkipLevel", fail, ui.SkipLevel).gameObject;

        // 2: level-complete page
        var lc = Ui("LevelComplete", c).transform;
        ui.lcLevelNumTxt = Txt("LevelNum", lc);
        tf[1] = Txt("Score", lc); tf[2] = Txt("Coins", lc); tf[3] = Txt("Time", lc);
        var starAnims = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            var a = Ui("StarAnim" + i, lc, typeof(Image), typeof(AudioSource), typeof(Animator));
            Go("Glow", a.transform, typeof(ParticleSystem));
            starAnims[i] = a.GetComponent<Animator>();
            // The star animators start disabled, so they do not run until something enables them.
            starAnims[i].enabled = false;
        }
        var boss1 = Ui("BossSet1", lc);
        // BossSet1 starts shown and BossSet2 hidden; their dots (4 and 7) become bossProgressDots
        // and bossProgressDots2.
        var boss2 = Off(Ui("BossSet2", lc));
        // This inactive coin template is shared by the x2 reward and UiHandler's coinRef; both fly
        // coins from CoinsFrom to CoinsTarget.
        var coinFly = CoinTemplate(lc);
        var to = Ui("CoinsTarget", lc);
        var from = Ui("CoinsFrom", lc);
        var x2 = Ui("X2CoinsReward", lc).AddComponent<WatchVideoCoins>();
        x2.is2xCoins = true; x2.genPoint = from.transform; x2.destinPoint = to.transform;
        Set(x2, "coinRef", coinFly);
        // The same button goes to UiHandler as both x2coinsBtn and watchVidBtnLc.
        var x2Btn = Btn("X2Coins", lc, x2.WatchVideoToGetCoins).gameObject;
        var next = Btn("NextLevel", lc, ui.NextLevel);
        next.gameObject.AddComponent<ScaleTween>();
        Btn("ResetGame", lc, ui.ResetGame);
        Btn("Callminiad", lc, () => AdManager.Instance.Callminiad());
        Coins(lc);
        // Field names such as destinatioPoint must match the component's fields exactly, or Set
        // throws during the build.
        Set(ui, "bossProgressDots", Dots(boss1.transform, 4), "bossProgressDots2", Dots(boss2.transform, 7),
            "bossProgressBar", Img("BossBar", lc), "bossEffectImg", Img("BossEffect", lc),
            "fishProgressBar", Img("FishBar", lc), "fishProgressTxt", Txt("FishBarTxt", lc),
            "coinRef", coinFly, "destinatioPoint", to, "creationPoint", from, "starAnimators", starAnims, "bossSet1", boss1, "bossSet2", boss2,
            "x2coinsBtn", x2Btn, "watchVidBtnLc", x2Btn);

        // 3: continue page (also the fish selection)
        var cont = Ui("ContinuePage", c).transform;
        // Both try-again variants start off; TimerTxt starts at "5".
        var try0 = Off(Ui("TryAgain0", cont)).transform;
        var try1 = Off(Ui("TryAgain1", cont));
        Set(ui, "timerTxt", Txt("TimerTxt", try0, "5"), "failtimer", Img("FailTimer", try0), "failTimer2", Img("FailTimer2", try0),
            "continueBtn", Btn("VideoContinue", try0, ui.VideoContinue), "TryAgainTypes", new[] { try0.gameObject, try1 });
        Btn("CloseFishSelection", cont, ui.CloseFishSelection);

        // 4: pause page (tweens out through UIBase)
        var pause = Off(Ui("PausePage", c)).transform;
        var res = Btn("ResumeGame", pause, ui.ResumeGame);
        var exit = Btn("ExitGame", pause, ui.ExitGame);
        Btn("ShowPage5", pause, () => ui.ShowPage(5));
        Btn("OpenStore4", pause, () => ui.OpenStore(4));
        SoundButtons(pause, ui);
        SettingsPanel(pause);
        // UIBase gets one element set holding the Resume and Exit buttons.
        pause.gameObject.AddComponent<UIBase>().elementSets = new[] { new UiElementSet { elements = new[] { res.transform, exit.transform } } };

        // 5: upgrade page
        var up = Ui("UpgradePage", c).transform;
        var uh = up.gameObject.AddComponent<UpgradeHandler>();
        var panel = Ui("Panel", up).GetComponent<RectTransform>();
        var items = new Transform[Upgrades];
        for (int i = 0; i < Upgrades; i++)
        {
            // k copies i because C# shares a for loop's variable across iterations: without it
            // every BuyChar closure would see i after the loop, 4.
            int k = i;
            // it is declared inside the loop, so each SelectFish and WatchToUnlockMe closure keeps
            // its own item.
            var it = items[i] = Btn("Upgrade" + i, panel).transform;
            it.GetComponent<Button>().onClick.AddListener(() => uh.SelectFish(it));
            Btn("priceBtn", "", it, () => uh.BuyChar(k));
            Btn("VideoBtn", it, () => uh.WatchToUnlockMe(it));
        }
        // UnlockAll is the store's callback after payment: the button keeps no click handler.
        var all = Btn("UnlockAllBtn", up);
        var wac = Btn("WatchToAddCoins", up);
        wac.onClick.AddListener(() => uh.WatchToAddCoins(wac));
        Btn("ShowStore", up, uh.ShowStore);
        Back(Btn("BackFromUpgrade", up, uh.BackFromUpgrade));
        Btn("CloseMe", up, uh.CloseMe);
        Coins(up);
        uh._upgradePanel = panel;
        // unlockAllBtn here is the same button the fish-unlock page's handler gets.
        Set(uh, "upgrades", items, "unlockAllBtn", all, "blackScreen", Img("BlackScreen", up), "unlockEffect", Go("UnlockEffect", up, typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
            "coinRef", CoinTemplate(up), "destinatioPoint", Ui("CoinsTarget", up));

        // 6: fish-unlock page
        var fu = Ui("FishUnlockPage", c).transform;
        var fh = fu.gameObject.AddComponent<FishesHandler>();
        fh.fishes = new GameObject[Upgrades];
        // Each fish starts off.
        for (int i = 0; i < Upgrades; i++) fh.fishes[i] = Off(Img("Fish" + i, fu).gameObject);
        Set(fh, "fishUnlockPage", true);
        Btn("ShowFishSelectionFromFishUnlock", fu, ui.ShowFishSelectionFromFishUnlock);
        // Btn adds listeners in order, so HideFishUnlock runs before ShowFishBtn(true).
        Btn("HideFishUnlock", fu, ui.HideFishUnlock, () => ui.ShowFishBtn(true));
        // The page's own UpgradeHandler unlocks the character the page shows (the shop's is off with page 5), with a row per
        // character for its labels.
        var fuh = fu.gameObject.AddComponent<UpgradeHandler>();
        fuh._chars = fh;
        fuh._upgradePanel = Ui("Rows", fu).GetComponent<RectTransform>();
        var rows = new Transform[Upgrades];
        for (int i = 0; i < Upgrades; i++)
        {
            // Each row holds a priceBtn Text and a plain VideoBtn object with no Button, only for
            // the handler's labels.
            rows[i] = Ui("Row" + i, fuh._upgradePanel).transform;
            Txt("priceBtn", rows[i]);
            Go("VideoBtn", rows[i]);
        }
        Set(fuh, "upgrades", rows, "unlockAllBtn", all);
        // Made after fuh has all its fields, and its click handler is added here with the button
        // itself as argument.
        var wuc = Btn("WatchToUnlockChar", "Watch to unlock", fu);
        wuc.onClick.AddListener(() => fuh.WatchToUnlockChar(wuc));

        // 7: store page; the purchase buttons' OnPurchase is the store's callback, wired to no click
        var st = Ui("StorePage", c).transform;
        // These buttons get no onClick listener; their purchase components are what respond.
        Btn("RemoveAdsButton", st).gameObject.AddComponent<RemoveAdsButton>();
        Btn("UnlockallButton", st).gameObject.AddComponent<UnlockallButton>();
        Btn("UnlockUpgradesButton", st).gameObject.AddComponent<UnlockUpgradesButton>();
        Btn("UnlockLevelsButton", st).gameObject.AddComponent<UnlockLevelsButton>();
        var wvc = Ui("CoinsReward", st).AddComponent<WatchVideoCoins>();
        var wTo = Ui("CoinsTarget", st);
        wvc.genPoint = Ui("CoinsFrom", st).transform; wvc.destinPoint = wTo.transform;
        Set(wvc, "coinRef", CoinTemplate(st));
        Btn("WatchVideoCoins", st, wvc.WatchVideoToGetCoins);
        Btn("NotifCoins", st, wvc.NotifCoinAnimation);
        Btn("OpenLink", st, () => ui.OpenLink(AppId));
        Back(Btn("CloseStore", st, ui.CloseStore));
        Coins(st);

        // 8: chest room
        var cr = Ui("ChestRoom", c).transform;
        var ch = cr.gameObject.AddComponent<ChestHandler>();
        var grid = Ui("ChestGrid", cr).transform;
        // More chests than keys: a key opens the chest picked, and the rest close after the third.
        ch.chests = new Transform[6];
        ch.keys = new Image[3];
        // Six chests and three keys; b is declared inside the loop, so each OpenChest closure
        // passes its own chest.
        for (int i = 0; i < 6; i++)
        {
            var b = Btn("Chest" + i, grid);
            b.onClick.AddListener(() => ch.OpenChest(b.transform));
            Img("coin icon", b.transform);
            Img("Lid", Ui("Box", b.transform, typeof(Animator)).transform);
            Img("Chest selection", b.transform);
            Txt("prizeTxt", b.transform);
            ch.chests[i] = b.transform;
            if (i < 3) ch.keys[i] = Img("ChestKey" + i, cr);
        }
        ch.chestGrid = grid.gameObject;
        ch.toHide = Txt("PickAChest", cr, "Open a chest with each key").gameObject;
        // Both buttons start hidden.
        ch.watchVideoForKeys = Off(Btn("WatchVideoToGetKeys", cr, ch.WatchVideoToGetKeys).gameObject);
        ch.backBtn = Off(Btn("ShowLC", cr, ch.ShowLC).gameObject);
        Btn("OpenRandomChest", cr, ch.OpenRandomChest);
        ch.rewardTxt = Txt("RewardTxt", cr);
        ch.effect = Effect("ChestEffect", prefabs).GetComponent<ParticleSystem>();
        // Blank 4x4 sprites stand for the reward icons.
        ch.coins = Blank("coins"); ch.chest = Blank("chest");
        Set(ch, "coinRef", CoinTemplate(cr), "destinatioPoint", Ui("CoinsTarget", cr));

        // canvas-wide parts: hints, flying key and coin templates, fade, popups
        var hh = Go("HelpHandler", null).AddComponent<HelpHandler>();
        hh.helps = new[] { Off(Txt("TapHint", c, "Tap to jump").gameObject), Off(Txt("DoubleJumpHint", c, "Tap to jump").gameObject),
            Off(Txt("SecondTapHint", c, "Tap again for a double jump").gameObject) };
        var fade = Ui("Fade", c, typeof(Image), typeof(Animator));
        // The fade animator starts disabled, like the star animators.
        fade.GetComponent<Animator>().enabled = false;
        ui.fadeScreen = fade.GetComponent<Image>();
        ui.fadeAnimator = fade.GetComponent<Animator>();
        // The flying key and in-game coin templates start off.
        ui.keyRef = Off(Ui("KeyFly", c, typeof(Image)));
        ui.coinRefIngame = Off(Ui("CoinFlyIngame", c, typeof(Image)));
        ui.keyOrgPoint = Ui("KeyOrigin", c).transform;
        ui.bossIntro = Off(Txt("BossIntro", c, "Bonus level!").gameObject);
        ui.helpPanel = Off(Ui("HelpPanel", c));
        ui._soundManager = sm;
        // The array order gives each page its index, 0 HUD to 8 chest room.
        Set(ui, "pages", new[] { hud.gameObject, fail.gameObject, lc.gameObject, cont.gameObject, pause.gameObject, up.gameObject, fu.gameObject, st.gameObject, cr.gameObject },
            "textfields", tf, "tapbtn", tap.gameObject, "resumeBtn", resume, "normalTimer", normalTimer, "skipLevel", skip, "FishBtn", fishBtn,
            "comingSoonPopup", Off(Txt("ComingSoon", c, "More levels coming soon").gameObject),
            "lvlSkippedInfo", Off(Txt("LevelSkipped", c, "Level skipped").gameObject));
    }

    /// <summary>
    /// Each call makes a new inactive template under p, so every page gets its own.
    /// </summary>
    static GameObject CoinTemplate(Transform p) => Off(Ui("CoinFly", p, typeof(Image), typeof(AudioSource)));

    /// <summary>
    /// Each of the n dots has a Green and a Tick image child, e.g. n = 4 gives Dot0..Dot3.
    /// </summary>
    static Transform[] Dots(Transform p, int n)
    {
        var d = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            d[i] = Ui("Dot" + i, p).transform;
            Img("Green", d[i]); Img("Tick", d[i]);
        }
        return d;
    }

    /// A back button: PageBackButton makes it non-interactable once clicked, and interactable again when its page shows.
    static void Back(Button b)
    {
        var pb = b.gameObject.AddComponent<PageBackButton>();
        // btn points back to the button's own Button component.
        pb.btn = b; pb.ActiveOnEnable = true;
    }
}
