/*
 * Drives the game's page-based UI. It shows one entry of the pages array at a time and picks the
 * background music for it. It also runs the fail, continue and retry flow and the level-complete
 * score, star, boss-progress and fish-progress animations. Other scripts reach it through the
 * static Instance set in Awake. Static fields such as StartPageIndex, the page indices and the
 * counters outlive a scene load, so Retry, OnlyRetry and GoMenu set StartPageIndex before loading,
 * and Start shows that page in the new scene. Fail starts a countdown that Update advances each
 * frame; ContinueGame or the timeout ends it, and the timeout opens the fail page through
 * ShowRetryPage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace BaseGame
{
    public class UIHandlerBase : MonoBehaviour
    {
        /// <summary>
        /// Set to the most recently awakened handler, so it points at the one in the current scene.
        /// </summary>
        public static UIHandlerBase Instance;
        /// <summary>
        /// Page that Start shows first; it is static, so a value set just before a scene load is
        /// read by the next scene's handler.
        /// </summary>
        [SerializeField]
        public static int StartPageIndex = 0;
        public static string GameSceneName = "Game";
        public static string menuScene = "Menu";
        /// <summary>
        /// lcIndex, lfIndex and preLf are indices into pages: lfIndex is the page ShowRetryPage
        /// opens and preLf the continue offer that Fail opens.
        /// </summary>
        public static int lcIndex = 2;
        /// <summary>
        /// Index of the highest-numbered page found active by the last ShowPageFun call, or -1
        /// before any page change.
        /// </summary>
        public int lastPageIndex = -1;
        public int currentPageIndex = -1;
        public static int lfIndex = 1;
        public static int preLf = 3;
        public static int starsCollected = 0;
        /// <summary>
        /// Seconds left on the continue countdown; Update lowers it from 5 and cancelTimer is the
        /// only place that sets it back to 5.
        /// </summary>
        float timerVal = 5;
        /// <summary>
        /// Completions that fill the fish progress bar; it is a float so the progress divisions in
        /// CalcFishProgress are not integer divisions.
        /// </summary>
        float levelsToShow = 10;
        static bool showBossIntro = false;
        /// <summary>
        /// Static, so retries made through Retry and OnlyRetry keep adding up across scene reloads.
        /// </summary>
        public static int totalRetrys = 0;

        public Text levelTxt, lcLevelNumTxt, ingameDetail, dummyTxt, countdownTimer;
        public Text coinsTxt;
        public Button settingsBtn;
        public SoundManager _soundManager;

        [SerializeField]
        Button testVideoButton;
        [SerializeField]
        private GameObject[] pages;
        [SerializeField]
        public Text[] textfields;
        [SerializeField]
        Image failtimer;
        [SerializeField]
        Image failTimer2;
        [SerializeField]
        public GameObject tapbtn;
        [SerializeField]
        public GameObject resumeBtn;
        [SerializeField]
        public GameObject normalTimer;
        [SerializeField]
        public GameObject skipLevel;
        [SerializeField]
        public GameObject FishBtn;
        [SerializeField]
        public GameObject bossLvlBtn;
        [SerializeField]
        public GameObject chestBtn;
        [SerializeField]
        public GameObject x2coinsBtn;
        [SerializeField]
        public GameObject x2SkipBtn;

        [SerializeField]
        public GameObject watchVidBtnLc;
        [SerializeField]
        public GameObject comingSoonPopup;
        [SerializeField]
        public GameObject lvlSkippedInfo;

        [SerializeField]
        public Text timerTxt;
        [SerializeField]
        GameObject[] TryAgainTypes;
        [SerializeField]
        Animator[] starAnimators;
        [SerializeField]
        GameObject bossSet1, bossSet2;
        [SerializeField]
        Transform[] bossProgressDots, bossProgressDots2;

        [SerializeField]
        Image bossProgressBar, bossEffectImg, fishProgressBar;
        [SerializeField]
        Text fishProgressTxt;
        /// <summary>
        /// Fails in this scene; Start zeroes it, Fail increments it, and ShowRetryPage offers a
        /// level skip from three fails on.
        /// </summary>
        public int totalFails = 0;
        /// <summary>
        /// Continues used; in challenge mode only three are offered, and showing page 0 resets it.
        /// </summary>
        public int totalContinues = 0;
        public int bonusCoinsCollected;
        [SerializeField]
        GameObject coinRef;
        [SerializeField]
        GameObject destinatioPoint, creationPoint;
        public GameObject bossIntro;


        bool startTimer;


        public static int skinIndex = 0;
        [SerializeField]
        private Button continueBtn;
        [SerializeField]
        private GameObject sounOn, soundOff;
        public GameObject[] stars;
        public GameObject[] keys;
        public GameObject keyRef;
        public GameObject coinRefIngame;
        public GameObject coinDestin;
        public Transform keyOrgPoint;

        public Image fadeScreen;
        public Animator fadeAnimator;
        public static bool showFishUnlockOnLc = false;

        /// <summary>
        /// Virtual so a derived handler can extend it; it registers Instance and syncs the sound
        /// icons before any Start runs.
        /// </summary>
        public virtual void Awake()
        {
            Instance = this;
            CheckSoundBtn();
        }
        void Start()
        {

            Debug.Log(" StartPageIndex " + StartPageIndex);
            // Uses the single-argument overload, which C# prefers over the one with a default
            // delay.
            ShowPage(StartPageIndex);

            if (SceneManager.GetActiveScene().name == GameSceneName && testVideoButton)
            {
                testVideoButton.gameObject.SetActive(false);
            }
            PlayerPrefs.GetInt(GameEnums.ProfilePic);

            totalFails = 0;
        }


        /// <summary>
        /// Page changes go through a coroutine so the new page can appear after a delay while the
        /// old ones tween out at once.
        /// </summary>
        public void ShowPage(int index, float delay = 0)
        {
            StartCoroutine(ShowPageFun(index, delay));
        }
        public void ShowPage(int index)
        {
            StartCoroutine(ShowPageFun(index, 0));
        }
        IEnumerator ShowPageFun(int index, float _delay)
        {
            currentPageIndex = index;
            // An interstitial is requested whenever page 5 is shown, but only while the ad
            // manager's page setting is the string "1".
            if (currentPageIndex == 5 && AdManager.Instance.Adsinpagesnum == "1")
            {
                   AdManager.Instance.ShowInterstitial();
            }
            Debug.Log("ShowPageFun " + index);
            // Every active page is hidden, not just one; pages with a UIBase tween out instead of
            // being switched off directly.
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] != null)
                {
                    if (pages[i].activeSelf)
                    {
                        if (pages[i].GetComponent<UIBase>())
                        {
                            pages[i].GetComponent<UIBase>().TweenOutAllElements();
                        }
                        else
                        {
                            pages[i].SetActive(false);
                        }
                        lastPageIndex = i;
                    }
                }
            }

            // Hiding happens before this yield and showing after it, so during the delay no page
            // is newly activated.
            yield return new WaitForSeconds(_delay);
            if (pages[index] != null)
            {
                pages[index].SetActive(true);
                // Any script on the shown page may implement OnPageShown; a page without one is
                // not an error.
                pages[index].SendMessage("OnPageShown", SendMessageOptions.DontRequireReceiver);
            }
            if (index == 0)
            {
                totalContinues = 0;

            }
            // Music choice depends on both the page and whether the active scene name contains
            // GameSceneName; page 3 in the game scene stops the music.
            if (index == 0)
            {
                _soundManager.PlayBgOf(0, true);
            }
            else if (index == 1)
            {
                if (SceneManager.GetActiveScene().name.Contains(GameSceneName))
                {
                    _soundManager.PlayBgOf(1, false);
                }
                else
                {
                    _soundManager.PlayBgOf(1, true);
                }
            }
            else if (index == 4)
            {
                if (!SceneManager.GetActiveScene().name.Contains(GameSceneName))
                {
                    _soundManager.PlayBgOf(1, false);
                }
            }
            else if (index == 2)
            {
                Debug.Log("current Scene " + SceneManager.GetActiveScene().name + " pageIndex " + index);
                if (SceneManager.GetActiveScene().name.Contains(GameSceneName))
                {
                    _soundManager.PlayBgOf(2, false);
                }
            }
            else if (index == 3)
            {
                if (SceneManager.GetActiveScene().name.Contains(GameSceneName))
                {
                    _soundManager.StopBgM();
                }
            }
        }


        public void call_ingame()
        {
  
        }
        public void PauseGame()
        {
            GameManager.isPause = true;
            ShowPage((int)Pages.PausePage);
        }
        public void ResumeGame()
        {

            GameManager.isPause = false;
            ShowPage((int)Pages.GamePlayPage);
        }

        /// <summary>
        /// Each fail starts the countdown; what shows next depends on mode. Outside challenge mode
        /// with alwaysResume off, odd-numbered fails continue at once and even ones show the
        /// continue offer. For example, fail 1 continues, fail 2 opens page preLf, fail 3
        /// continues.
        /// </summary>
        public void Fail()
        {
            Debug.Log("Fail " + GameManager.Score + " totalContinues " + totalContinues);
            totalFails += 1;
            if (GameManager._mode == GameMode.challenge)
            {
                startTimer = true;
                  // Challenge mode offers a continue for the first three continues only; after
                  // that the countdown is stopped and the fail page follows one second later.
                  if (totalContinues < 3)
                  {
                      // Hides the canvas of the object named RCCCanvas; this throws if no such
                      // object is in the scene.
                      GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
                      ShowPage(preLf);
                      foreach (GameObject gob in TryAgainTypes)
                      {
                          gob.SetActive(false);
                      }
                      // Only the first entry of TryAgainTypes is shown; the others are always
                      // switched off here.
                      TryAgainTypes[0].SetActive(true);
                  }
                  else
                  {
                      cancelTimer();
                      StartCoroutine(ShowRetryPage(1));
                  }
            }
            else
            {
                startTimer = true;
                if (GameManager.alwaysResume)
                {
                    // ContinueGame calls cancelTimer, so the countdown started just above is
                    // stopped again at once.
                    ContinueGame();
                    return;
                }
                Debug.Log("totalFails : " + totalFails);
                if (totalFails % 2 == 0)
                {

                    GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
                    ShowPage(preLf);
                    foreach (GameObject gob in TryAgainTypes)
                    {
                        gob.SetActive(false);
                    }
                    TryAgainTypes[0].SetActive(true);
                }
                else
                {
                    ContinueGame();
                }
            }

        }
        /// <summary>
        /// Runs the level-complete sequence. It waits 0.5 s, then starts the star, boss and fish
        /// animations side by side. Two seconds later it counts the result fields up and pays out
        /// the coins.
        /// </summary>
        public IEnumerator ShowScores()
        {
            yield return new WaitForSeconds(0.5f);

            Debug.Log("TimeSpent" + Timer.TimeSpent());
            Debug.Log("Show Scores" + GameManager.Score);
            // The displayed and stored score is replaced by a random integer from 50 to 99, since
            // the int overload of Random.Range excludes its upper bound.
            GameManager.Score=UnityEngine.Random.Range(50,100);
            StartCoroutine(ShowStars());
            StartCoroutine(ShowBossLevelProgress());
            StartCoroutine(CalcFishProgress());
            yield return new WaitForSeconds(2);


            if (textfields.Length > 0)
            {
                // iTween calls the onupdate methods by name on this object each step, so renaming
                // OnUpdateVal, OnUpdateCash or OnFlipUpdate breaks these count-ups silently.
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GameManager.Score, "onupdate", "OnUpdateVal", "time", 2, "delay", 1f));
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GameManager.coinsCollected, "onupdate", "OnUpdateCash", "time", 2, "delay", 2f));
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Timer.TimeSpent(), "onupdate", "OnFlipUpdate", "time", 1.5f, "delay", 2.5f));
            }


            // A boss level pays out without the flying-coin effect and clears the flag so the next
            // level is not treated as a boss level.
            if (GameManager.isBossLevel)
            {
                GameManager.isBossLevel = false;
                StartCoroutine(AddCoins());
            }
            else
            {
                CollectCoinAnimation();
            }

            // The best score is kept in PlayerPrefs and only raised, never lowered.
            if (GameManager.Score > PlayerPrefs.GetInt(GameEnums.bestScore))
                PlayerPrefs.SetInt(GameEnums.bestScore, GameManager.Score);

        }

        /// <summary>
        /// The two-second wait lets the flying coins land before the balance changes.
        /// </summary>
        IEnumerator AddCoins()
        {

            yield return new WaitForSeconds(2);
            StoreManager.AddCoins(GameManager.coinsCollected);
        }
        /// <summary>
        /// Spawns ten coin clones around creationPoint within a radius of 5, grows them from zero
        /// and flies each to destinatioPoint after a random 0.9 to 1.3 s delay. Each clone is
        /// destroyed after 3 s. Sounds are staggered at 2.0, 2.1 and so on up to 2.9 s.
        /// </summary>
        void CollectCoinAnimation()
        {
            for (int i = 0; i < 10; i++)
            {


                GameObject gob = Instantiate(coinRef, coinRef.transform.parent);
                gob.SetActive(true);
                gob.transform.position = creationPoint.transform.position + Random.insideUnitSphere * 5f;
                gob.transform.DOScale(Vector3.zero, Random.Range(0.25f, 0.6f)).From();
                float randomWindow = Random.Range(0.4f, 0.8f);
                gob.transform.DOMove(destinatioPoint.transform.position, 1f).SetDelay(0.5f + randomWindow).SetEase(Ease.InBack);
                gob.GetComponent<Image>().DOFade(0, 1).SetDelay(1);
                // Sound here depends on the PlayerPrefs key soundsIsOn being 1, not on
                // SoundManager.ismutesound as elsewhere.
                if (PlayerPrefs.GetInt("soundsIsOn") == 1)
                    gob.GetComponent<AudioSource>().PlayDelayed(2 + 0.1f * i);
                Destroy(gob, 3);
            }
            StartCoroutine(AddCoins());
        }
        /// <summary>
        /// Enables one star animator every 0.5 s after a one-second wait; starsCollected must not
        /// exceed the length of starAnimators.
        /// </summary>
        IEnumerator ShowStars()
        {
            yield return new WaitForSeconds(1);
            Debug.Log("ShowStars " + starsCollected);
            for (int i = 0; i < starsCollected; i++)
            {

                starAnimators[i].enabled = true;
                if (SoundManager.obj && !SoundManager.ismutesound)
                {
                    starAnimators[i].GetComponent<AudioSource>().Play();
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        /// <summary>
        /// Shows how far the player is toward the next boss level. The bar runs on a four-dot set
        /// while bossLevel is 4 and on a seven-dot set while it is 7. For example,
        /// completesForChest 6 with bossLevel 4 lights 2 dots and fills the bar to 0.5.
        /// </summary>
        IEnumerator ShowBossLevelProgress()
        {
            // The remainder is computed on ints and only then stored as a float, so the later
            // division by bossLevel gives a fraction.
            float dotsFilled = GameManager.completesForChest % GameManager.bossLevel;

            Debug.LogError("DotsFilled" + dotsFilled + " barFilled " + dotsFilled / GameManager.bossLevel);
            bossEffectImg.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);

            // Only bossLevel values 4 and 7 update the dots; any other value leaves both dot sets
            // as they were.
            if (GameManager.bossLevel == 4)
            {
                bossSet1.SetActive(true);
                bossSet2.SetActive(false);
                for (int i = 0; i < bossProgressDots.Length; i++)
                {
                    bossProgressDots[i].Find("Green").GetComponent<Image>().enabled = false;
                    bossProgressDots[i].Find("Tick").GetComponent<Image>().enabled = false;

                }
                for (int i = 0; i < dotsFilled; i++)
                {
                    bossProgressDots[i].Find("Green").GetComponent<Image>().enabled = true;
                    bossProgressDots[i].Find("Tick").GetComponent<Image>().enabled = true;  
                }


            }
            else if (GameManager.bossLevel == 7)
            {
                bossSet1.SetActive(false);
                bossSet2.SetActive(true);
                for (int i = 0; i < bossProgressDots2.Length; i++)
                {
                    bossProgressDots2[i].Find("Green").GetComponent<Image>().enabled = false;
                    bossProgressDots2[i].Find("Tick").GetComponent<Image>().enabled = false;
                   
                }
                for (int i = 0; i < dotsFilled; i++)
                {
                    bossProgressDots2[i].Find("Green").GetComponent<Image>().enabled = true;
                    bossProgressDots2[i].Find("Tick").GetComponent<Image>().enabled = true;
                }
            }
            yield return new WaitForSeconds(1f);
            // The bar is not reset first; it rises 0.2 per second from its current fill, so 0 to
            // 0.5 takes about 2.5 s, and a bar already past the target skips straight to the snap
            // below.
            while (bossProgressBar.fillAmount < dotsFilled / GameManager.bossLevel)
            {
                bossProgressBar.fillAmount += Time.deltaTime * 0.2f;
                yield return new WaitForEndOfFrame();
            }

            bossProgressBar.fillAmount = dotsFilled / GameManager.bossLevel;
            Debug.LogError("    " + LevelSelectionHandler.currentLevel % GameManager.bossLevel);
            bossEffectImg.gameObject.SetActive(false);
            // A count that is an exact multiple of bossLevel, including 0, is treated as reaching
            // the boss. The dots show full except the last one, and the boss flags are raised.
            // After the first boss at level 4, the cycle switches to 7 and completesForChest
            // restarts from 0.
            if (GameManager.completesForChest % GameManager.bossLevel == 0)
            {
                bossEffectImg.gameObject.SetActive(true);
                if (GameManager.bossLevel == 4)
                {
                    for (int i = 0; i < bossProgressDots.Length - 1; i++)
                    {
                        bossProgressDots[i].Find("Green").GetComponent<Image>().enabled = true;
                        bossProgressDots[i].Find("Tick").GetComponent<Image>().enabled = true;
                    }
                    GameManager.bossLevel = 7;
                    GameManager.completesForChest = 0;

                }
                else if (GameManager.bossLevel == 7)
                {
                    for (int i = 0; i < bossProgressDots2.Length - 1; i++)
                    {
                        bossProgressDots2[i].Find("Green").GetComponent<Image>().enabled = true;
                        bossProgressDots2[i].Find("Tick").GetComponent<Image>().enabled = true;
                    }

                }
                showBossIntro = true;
                GameManager.isBossLevel = true;
            }


            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Called by name through Invoke from FadeInGame two seconds after the intro is shown.
        /// </summary>
        void HideBossIntro()
        {
            bossIntro.SetActive(false);
        }



        /// <summary>
        /// Returns the level-complete stars to hidden: images off, animators off and their child
        /// particles stopped.
        /// </summary>
        public void ResetLCStars()
        {
            for (int i = 0; i < starAnimators.Length; i++)
            {
                starAnimators[i].GetComponent<Image>().enabled = false;
                starAnimators[i].enabled = false;
                starAnimators[i].GetComponentInChildren<ParticleSystem>().Stop();
            }
        }
        /// <summary>
        /// Fail-page version of the score count-up, writing into textfields 4 to 6. Unlike
        /// ShowScores, it credits the coins immediately.
        /// </summary>
        public void ShowFailScores()
        {
            Debug.Log("Show Scores" + Timer.TimeSpent());
            if (textfields.Length > 0)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", GameManager.Score, "onupdate", "OnUpdateVal2", "time", 2, "delay", 0.5f));
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", GameManager.coinsCollected, "onupdate", "OnUpdateCash2", "time", 2, "delay", 0.5f));
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", Timer.TimeSpent(), "onupdate", "OnFlipUpdate2", "time", 2, "delay", 0.5f));
            }
            StoreManager.AddCoins(GameManager.coinsCollected);
            if (GameManager.Score > PlayerPrefs.GetInt(GameEnums.bestScore))
                PlayerPrefs.SetInt(GameEnums.bestScore, GameManager.Score);
        }
        /// <summary>
        /// Ignores the tweened value and writes the final coin count on each step, so this field
        /// shows the total from the first step.
        /// </summary>
        void OnUpdateCash(int val)
        {
            textfields[2].text = GameManager.coinsCollected + "";
        }
        void OnFlipUpdate(int val)
        {

            textfields[3].text = val + " Sec";
        }
        void OnUpdateVal(int val)
        {

            textfields[1].text = val + "";
        }
        void OnUpdateVal2(int val)
        {

            textfields[4].text = val + "";
        }
        void OnUpdateCash2(int val)
        {
            textfields[5].text = GameManager.coinsCollected + "";
        }
        void OnFlipUpdate2(int val)
        {

            textfields[6].text = val + " Sec";
        }


        /// <summary>
        /// Stops the countdown and refills it, ready for the next Fail.
        /// </summary>
        public void cancelTimer()
        {
            startTimer = false;
            timerVal = 5;
        }

        /// <summary>
        /// Runs the continue countdown while startTimer is set. For example, with 2.4 s left the
        /// timer images are at 0.48 and the text shows 2. Continue stops working at 0, and two
        /// seconds past zero the fail page opens.
        /// </summary>
        void Update()
        {
            if (startTimer)
            {
                timerVal -= Time.deltaTime;

                failtimer.fillAmount = timerVal / 5;
                failTimer2.fillAmount = timerVal / 5;
                int val = Mathf.RoundToInt(timerVal);
                // The rounded value is clamped to 0 to 10, so the text shows 0 throughout the
                // grace period below zero.
                val = Mathf.Clamp(val, 0, 10);
                timerTxt.text = val + "";
                if (timerVal <= 0)
                {
                    if (continueBtn)
                        continueBtn.interactable = false;
                }


                if (timerVal <= -2)
                {
                    startTimer = false;
                    // Drops any pending Invoke of Fail so it cannot fire after the fail page is
                    // already on its way.
                    CancelInvoke("Fail");
                    StartCoroutine(ShowRetryPage(0));
                }

                // Picks between the resume button and the tap button each frame while the
                // countdown runs, following GameManager.alwaysResume.
                resumeBtn.SetActive(GameManager.alwaysResume);
                tapbtn.SetActive(!GameManager.alwaysResume);
            }

            // CheckBack is called every frame, countdown or not.
            CheckBack();
        }
        /// <summary>
        /// Shows the fail page after val seconds; the skip-level button appears from the third fail
        /// on, and only when the current level is 2 or higher.
        /// </summary>
        public IEnumerator ShowRetryPage(int val)
        {
            Debug.Log("totalFails " + totalFails);
            if (totalFails >= 3 && LevelSelectionHandler.currentLevel >= 2)
            {
                skipLevel.SetActive(true);
            }
            else
            {
                skipLevel.SetActive(false);
            }
            yield return new WaitForSeconds(val);
            Debug.Log("ShowRetryPage ");
           
            ShowPage(lfIndex);
            ShowFailScores();
            GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
        }

        public void VideoContinue()
        {
            ContinueGame();
        }

        /// <summary>
        /// Counts the continue toward the challenge-mode limit and stops the countdown before
        /// returning to play.
        /// </summary>
        public void ContinueGame()
        {
            Debug.Log("Continue Game ");
            totalContinues++;
            cancelTimer();
            // The gameplay page is shown through UiHandler.Instance rather than this instance.
            UiHandler.Instance.ShowPage((int)Pages.GamePlayPage);
        }
        /// <summary>
        /// Goes back to the Menu scene opening on page 5, the page that can trigger an interstitial
        /// in ShowPageFun. The object named LoadingPage is destroyed before loading.
        /// </summary>
        public void Retry()
        {
            Time.timeScale = 1;
            totalRetrys += 1;
            StartPageIndex = 5;
            Time.timeScale = 1;
            Destroy(GameObject.Find("LoadingPage"));
            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Reloads the current scene straight into the gameplay page.
        /// </summary>
        public void OnlyRetry()
        {
            UnityEngine.Debug.LogError("currentLvl" + LevelSelectionHandler.currentLevel);
            Time.timeScale = 1;
            totalRetrys += 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            // This assignment after LoadScene still takes effect, because LoadScene finishes
            // loading in a later frame, before the new scene's Start runs.
            StartPageIndex = (int)Pages.GamePlayPage;
        }

        public void GoMenu()
        {
            StartPageIndex = (int)Pages.HomePage;
            Time.timeScale = 1;
            Destroy(GameObject.Find("LoadingPage"));
            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Field 0 of textfields is the in-game score display.
        /// </summary>
        public void ShowScoreIngame(string str)
        {
            textfields[0].text = str;
        }

        public void SoundOn()
        {
            SoundManager.obj.EnableSounds();
            SoundManager.obj.EnableMusic();
            CheckSoundBtn();
        }

        public void SoundOff()
        {
            SoundManager.obj.DisableMusic();
            SoundManager.obj.DisableSounds();
            CheckSoundBtn();
        }
        /// <summary>
        /// Swaps the on and off icons to match SoundManager.ismutesound; either icon may be
        /// unassigned in a scene.
        /// </summary>
        void CheckSoundBtn()
        {
            if( sounOn)
            sounOn.SetActive(!SoundManager.ismutesound);
            if (soundOff)
                soundOff.SetActive(SoundManager.ismutesound);
        }
        //----------challenge mode Methods----------

        public void ShowFail(string str = "")
        {
            Fail();
        }

        /// <summary>
        /// Clears the star count and hides both the in-game stars and the level-complete stars
        /// before a level starts.
        /// </summary>
        public void HideStars()
        {
            starsCollected = 0;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
            ResetLCStars();
        }
        /// <summary>
        /// Shows star i with particles and a punch-scale entry; i must be a valid index into stars.
        /// </summary>
        public void ShowStar(int i)
        {
            stars[i].SetActive(true);
            stars[i].GetComponentInChildren<ParticleSystem>().Play();
            stars[i].transform.DOPunchScale(Vector3.one * 3, 0.5f, 1, 2).From();
            if (SoundManager.obj && !SoundManager.ismutesound)
            {
                stars[i].GetComponent<AudioSource>().Play();
            }
        }

        /// <summary>
        /// Hides every key slot, then shows the first N, where N is the key count in PlayerPrefs; N
        /// must not exceed keys.Length.
        /// </summary>
        public void ShowStoredKeys()
        {
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i].SetActive(false);
            }
            UnityEngine.Debug.LogError("keysCollected " + PlayerPrefs.GetInt(GameEnums.keysCollected, 0));
            for (int i = 0; i < PlayerPrefs.GetInt(GameEnums.keysCollected, 0); i++)
            {
                keys[i].SetActive(true);
            }
        }
        /// <summary>
        /// Animates a key from the player to slot indx over about 3.5 s. The clone is parented to
        /// the root canvas, and its anchors are set to the player's viewport position, which uses
        /// the same 0 to 1 space as anchors. The slot is revealed only after the clone is
        /// destroyed.
        /// </summary>
        public IEnumerator CollectAKey(int indx)
        {
            GameObject gob = Instantiate(keyRef, keyOrgPoint.root);
            yield return new WaitForSeconds(1f);
            Vector2 pos = Camera.main.WorldToViewportPoint(GameManager.Instance._player.transform.position);
            gob.GetComponent<RectTransform>().anchorMin = pos;
            gob.GetComponent<RectTransform>().anchorMax = pos;
            gob.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            gob.transform.DOMove(keys[indx].transform.position, 1f);
            gob.transform.DOScale(Vector3.one, 1f);
            yield return new WaitForSeconds(1f);

            Destroy(gob);
            keys[indx].SetActive(true);
        }

        /// <summary>
        /// Same flight as CollectAKey but immediate and faster: 0.4 s to coinDestin, with the clone
        /// destroyed after 1 s.
        /// </summary>
        public IEnumerator CollectCoin()
        {
            GameObject gob = Instantiate(coinRefIngame, keyOrgPoint.root);
            Vector2 pos = Camera.main.WorldToViewportPoint(GameManager.Instance._player.transform.position);
            gob.GetComponent<RectTransform>().anchorMin = pos;
            gob.GetComponent<RectTransform>().anchorMax = pos;
            gob.SetActive(true);
            gob.transform.DOMove(coinDestin.transform.position, 0.4f).SetEase(Ease.InOutCirc);
            gob.transform.DOScale(Vector3.one, 0.4f);
            yield return new WaitForSeconds(1f);
            Destroy(gob);
        }

        public void FadeInGame()
        {
            // The in trigger is sent only if the animator was already enabled before this call.
            if (fadeAnimator.enabled)
            {
                fadeAnimator.SetTrigger("in");
            }
            fadeAnimator.enabled = true;
            Debug.Log("FadeInGame is boss?? " + showBossIntro);
            // On a bonus level, AI players are disabled and the boss intro is shown for two
            // seconds, whatever showBossIntro holds.
            if (GameManager.currentLevel.isBonusLevel)
            {
                GameManager.Instance.DisableAiPlayers();
                showBossIntro = false;
                bossIntro.SetActive(true);
                Invoke("HideBossIntro", 2);
            }
        }

        public void FadeOutGame()
        {
            // The animator is enabled first, so the out trigger is always sent.
            fadeAnimator.enabled = true;
            if (fadeAnimator.enabled)
            {
                fadeAnimator.SetTrigger("out");
            }
        }

        #region Fish box

        /// <summary>
        /// Animates the fish-unlock bar from the previous completion to the current one out of 10.
        /// For example, completesCount 4 starts at 0.3 (30%) and rises to 0.4 in about 0.5 s at 0.2
        /// per second.
        /// </summary>
        IEnumerator CalcFishProgress()
        {
            Debug.LogError("totalCompletes " + GameManager.completesCount);

            fishProgressBar.fillAmount = (GameManager.completesCount - 1) / levelsToShow;
            float barFilled = (GameManager.completesCount - 1) / levelsToShow * 100;
            fishProgressTxt.text = barFilled + "%";

            yield return new WaitForSeconds(1);
            while (fishProgressBar.fillAmount < GameManager.completesCount / levelsToShow)
            {
                fishProgressBar.fillAmount += Time.deltaTime * 0.2f;
                barFilled = fishProgressBar.fillAmount * 100;
                fishProgressTxt.text = (int)barFilled + "%";
                yield return new WaitForEndOfFrame();
            }
            // A full bar (ten completions) opens the fish unlock page and sets completesCount back
            // to 1. It also flags the selection page to return to the level-complete screen when
            // closed.
            if (fishProgressBar.fillAmount >= 1)
            {
                StartCoroutine(ShowFishUnlock(true, 0));
                GameManager.completesCount = 1;
                showFishUnlockOnLc = true;
            }
        }
        public IEnumerator ShowFishUnlock(bool _action, float _delay)
        {
            yield return new WaitForSeconds(_delay);
            // pages[6] is the fish unlock page; it is toggled directly, without ShowPage, so other
            // pages stay as they are.
            pages[6].SetActive(_action);
        }

        public void HideFishUnlock()
        {
            pages[6].SetActive(false);
        }
        public void ShowFishBtn(bool _action)
        {
            FishBtn.SetActive(_action);
        }
        public void ShowFishSelection()
        {
            ShowPage(3);
            GameManager.gameActive = false;
        }
        /// <summary>
        /// Swaps the unlock page for the selection page without going through ShowPage, so the
        /// level-complete page underneath stays active.
        /// </summary>
        public void ShowFishSelectionFromFishUnlock()
        {
            pages[6].SetActive(false);
            pages[3].SetActive(true);
            GameManager.gameActive = false;
        }
        /// <summary>
        /// Closing depends on where the selection page was opened from: from the unlock flow it
        /// just hides itself, otherwise it resumes play on the gameplay page. Either way,
        /// gameplay-page checks start two seconds later, once per second.
        /// </summary>
        public void CloseFishSelection()
        {
            Debug.Log("CloseFishSelection " + showFishUnlockOnLc);
            if (showFishUnlockOnLc)
            {
                pages[3].SetActive(false);
                showFishUnlockOnLc = false;
            }
            else
            {
                ShowPage((int)Pages.GamePlayPage);
                GameManager.gameActive = true;
            }
            InvokeRepeating("CheckIngameUiActive",2,1);
            
        }
        int timesChecked = 0;
        /// <summary>
        /// While the game is active this reshows the gameplay page every second and stops after
        /// three such calls. timesChecked is never reset, so later runs stop after their first
        /// active tick.
        /// </summary>
        void CheckIngameUiActive()
        {
            if (GameManager.gameActive)
            {
                ShowPage((int)Pages.GamePlayPage);
                timesChecked++;
                if (timesChecked >= 3)
                {
                    CancelInvoke("CheckIngameUiActive");

                }
            }
        }

        void CheckBack()
        {

        }
        #endregion

    }
}
