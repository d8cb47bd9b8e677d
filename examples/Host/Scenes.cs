// The host that does Unity's part: the scene list (Splash, Menu, LoadingScene, Game, SetLevel) and the scenes other than
// Game, built as the editor's scene files hold them, with the parts several scenes share (AdManager, SoundManager, ...).
using BaseGame;
using PelnoRen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static string promo;
    static bool registered;

    /// Adds the scenes in build order (0 Splash, 1 Menu, LoadingScene, Game, SetLevel); XMLMenu's link is promoBaseUrl + "Apps.xml".
    /// A second call only changes the promo URL.
    public static void Register(string promoBaseUrl)
    {
        promo = promoBaseUrl;
        if (registered) return;
        registered = true;
        SceneManager.AddScene("Splash", Splash);
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("LoadingScene", Loading);
        SceneManager.AddScene(UIHandlerBase.GameSceneName, Game);
        SceneManager.AddScene("SetLevel", SetLevel);
    }

    /// Loads a registered scene by name and runs the frame that builds it (Start runs on the next frame).
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static void Splash()
    {
        AdMgr();
        var canvas = Go("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        var ad = Off(Ui("MenuAd", canvas, typeof(Image)));
        var xml = Go("XMLMenu", null).AddComponent<XMLMenu>();
        var close = Off(Btn("closemenuad", ad.transform, xml.closemenuad).gameObject);
        var prefabs = Off(Go("Prefabs", null)).transform;
        Set(xml, "_link", promo + "Apps.xml", "_promoButton", PromoButton("PromoButton", prefabs), "_parent", Ui("PromoPanel", ad.transform).transform,
            "_menuadd", ad, "_closemenuadbutton", close);
        Go("FirebaseInit", null, typeof(FirebaseInit));
        Set(Go("NotificationManager", null).AddComponent<NotificationManager>(), "_gameName", "Runner", "_notifications", new[] {
            new Notification { Message = "Your rivals are racing without you!", Delay = 24 },
            new Notification { Message = "New levels are waiting.", Delay = 72 } });
    }

    static void Menu()
    {
        var ms = Go("MenuScript", null).AddComponent<MenuScript>();
        var sm = Sound();
        AdMgr();
        var c = Go("Canvas", null, typeof(RectTransform), typeof(Canvas));
        var ui = c.AddComponent<UiHandler>();
        var home = Ui("HomePage", c.transform).transform;
        Btn("LoadGame", home, ms.LoadGame);
        Btn("ShowMoreGames", home, c.AddComponent<CommonUIActions>().ShowMoreGames);
        Coins(home);
        SoundButtons(home, ui);
        SettingsPanel(home);
        var retry = Off(Ui("RetryPage", c.transform)).transform;
        Btn("LoadGame", retry, ms.LoadGame);
        Coins(retry);
        Set(ui, "pages", new[] { home.gameObject, null, null, null, null, retry.gameObject }, "_soundManager", sm);
    }

    static void Loading()
    {
        var c = Go("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        var ll = Go("LaunchLoading", null).AddComponent<LaunchLoading>();
        ll.loadingBar = Img("LoadingBar", c);
        Btn("OpenToSetLevel", c, ll.OpenToSetLevel);
        // The loading overlay that stays over the game (DontDestroyOnLoad) until GoMenu or Retry destroys it.
        Img("Background", Go("LoadingPage", null, typeof(RectTransform), typeof(Canvas), typeof(DontDestroyOnLoad)).transform);
    }

    static void SetLevel() => Go("Main Camera", null, typeof(Camera)).tag = "MainCamera";

    // ---- parts several scenes hold ----

    /// AdManager with its popups and the mini ad (three PromoApp buttons and Hideminiad); a duplicate destroys itself in Awake.
    static AdManager AdMgr()
    {
        var go = Go("AdManager", null);
        var am = go.AddComponent<AdManager>();
        var c = Go("AdCanvas", go.transform, typeof(RectTransform), typeof(Canvas)).transform;
        am.Loadingpopup = Off(Txt("Loadingpopup", c, "Loading...").gameObject);
        am.Ratepopup = Off(Txt("Ratepopup", c, "Rate us").gameObject);
        var mini = Ui("Miniad", c).transform;
        am.Miniad = mini.gameObject;
        am.MiniadButton1 = PromoButton("MiniadButton1", mini);
        am.MiniadButton2 = PromoButton("MiniadButton2", mini);
        am.MiniadButton3 = PromoButton("MiniadButton3", mini);
        Btn("Hideminiad", mini, am.Hideminiad);
        am.PackageName = "com.example.runner";
        return Set(am, "_admobInterststial", "test-interstitial", "_admobRewarded", "test-rewarded");
    }

    static GameObject PromoButton(string name, Transform parent)
    {
        var b = Btn(name, parent);
        Set(b.gameObject.AddComponent<PromoApp>(), "_image", b.GetComponent<Image>());
        return b.gameObject;
    }

    /// SoundManager with its music source, four sound sources and blank clips.
    static SoundManager Sound()
    {
        var t = Go("SoundManager", null).transform;
        var sm = t.gameObject.AddComponent<SoundManager>();
        sm.MUSICSOURCE = new[] { Src("Music", t) };
        sm.SORUCE1 = Src("Source1", t); sm.SOURCE2 = Src("Source2", t); sm.SOURCE3 = Src("Source3", t); sm.SOURCE4 = Src("Source4", t);
        sm.source1clips = Clips("click", 1); sm.source2clips = Clips("fx", 6); sm.source3clips = Clips("jump", 2);
        sm.source4clips = Clips("engine", 1); sm.bg_music_clip = Clips("music", 3);
        return sm;
    }

    /// Buttons SoundOff (shown while sound is on) and SoundOn (shown while muted).
    static void SoundButtons(Transform p, UIHandlerBase ui)
        => Set(ui, "sounOn", Btn("SoundOff", p, ui.SoundOff).gameObject, "soundOff", Btn("SoundOn", p, ui.SoundOn).gameObject);

    /// Settings with its three toggles (OnOrOFF, then the setting's handler) and Rateit.
    static void SettingsPanel(Transform p)
    {
        var s = Ui("Settings", p).AddComponent<Settings>();
        Animator Toggle(string name, System.Action<Animator> then)
        {
            var b = Btn(name, s.transform);
            var a = b.gameObject.AddComponent<Animator>();
            b.onClick.AddListener(() => s.OnOrOFF(a));
            b.onClick.AddListener(() => then(a));
            return a;
        }
        Set(s, "soundBtn", Toggle("SoundToggle", s.OnOffSounds), "musicBtn", Toggle("MusicToggle", s.OnOffMuisc), "vibrationBtn", Toggle("VibrationToggle", s.OnOffVibration));
        Btn("Rateit", s.transform, s.Rateit);
        Btn("Privacypolicy", s.transform, s.Privacypolicyclicked);
    }

    static void Coins(Transform p)
    {
        var c = Ui("CoinsStatus", p).AddComponent<CoinsStatus>();
        c.txt = Txt("Text", c.transform);
    }
}
