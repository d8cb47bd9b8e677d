/*
 * Drives the in-game menus. Button handlers switch pages through the base class's ShowPage, pause
 * or resume by setting GameManager.isPause and Time.timeScale, and move to the next level, retry
 * or reset by reloading the active scene. Level progress is kept in the PlayerPrefs key
 * GameEnums.levelsCompleted and copied into LevelSelectionHandler.unlockedLevels; several handlers
 * reread it, may raise it by one under the same rule, and write it back. StartPageIndex is set
 * before each reload, ads go through AdManager, and level events are logged to Firebase Analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;  
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace BaseGame
{

    /// <summary>
    /// Serializable group of UI transforms with timing, distance and fade settings, editable in the
    /// Unity inspector.
    /// </summary>
    [Serializable]
    public class UiElementSet
    {
        public Transform[] elements;
        public float Delay;
        public float distance = 500; //500
        public float time = 0.4f; //0.4
        public float elementsDelay = 0.01f; //0.01
        public bool needFade = true;
    }

    public class UiHandler : UIHandlerBase
    {
        #region public vars
        /// <summary>
        /// base.Awake runs first, then the static Instance points at this handler and its Canvas is
        /// turned on.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Instance = this;

            GetComponent<Canvas>().enabled = true;
        }

        public static UiHandler Instance;

        #endregion

        /// <summary>
        /// Completed-level numbers that start a bonus level from OnNextFun; the inspector value
        /// replaces the default of 10 and 15.
        /// </summary>
        [SerializeField] private List<int> bonusTriggerLevels = new List<int>(){10,15};
        
        #region public functions
        /// <summary>
        /// The second argument of ShowPage is 0.5f here, while PauseGame and ResumeGame call it
        /// with one argument.
        /// </summary>
        public void ShowMenu()
        {
            Instance.ShowPage((int)Pages.GamePlayPage, 0.5f);
            Time.timeScale = 1;
        }

        //Runs when pause button Is pressed
        public void PauseGame()
        {
            GameManager.isPause = true;
            ShowPage((int)Pages.PausePage);
        }

        //Runs when Play button Is pressed from pause Panel
        public void ResumeGame()
        {
            ShowPage((int)Pages.GamePlayPage);
            GameManager.isPause = false;
            Time.timeScale= 1;
        }

        public void NextLevel()
        {
            OnNextFun();
        }
        
        public void ResetGame()
        {
            // The interstitial is shown only when Adsinpagesnum is the string "1".
            if(AdManager.Instance.Adsinpagesnum == "1")
            {
                AdManager.Instance.ShowInterstitial();
            }
            // reset local progress to first level
            LevelSelectionHandler.unlockedLevels = 0;
            // Stored progress goes back to 1 while unlockedLevels is set to 0; the next read of
            // the key overwrites unlockedLevels.
            PlayerPrefs.SetInt(GameEnums.levelsCompleted, 1);
            
            StartPageIndex = (int)Pages.GamePlayPage;

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        
        public void OnSkip()
        {
            // Skipping stops at the last level: with 20 entries in levelsList, currentLevel 20 or
            // more returns here and nothing is saved.
            if (LevelSelectionHandler.currentLevel >= GameManager.Instance.levelsList.Length)
            {
            
                return;
            }
        
            Debug.LogError("currLevel " + LevelSelectionHandler.currentLevel + "unlocked" + PlayerPrefs.GetInt(GameEnums.levelsCompleted,1));
            
            LevelSelectionHandler.unlockedLevels = PlayerPrefs.GetInt(GameEnums.levelsCompleted,1);
            
            // Unlock rule shared with Call_Upgrade and Call_Upgradelf: with 3 stored, currentLevel
            // 2 gives 2 >= 2 and saves 4, while currentLevel 1 leaves 3 unchanged, so replaying an
            // old level never unlocks more.
            if (LevelSelectionHandler.currentLevel >= LevelSelectionHandler.unlockedLevels-1)
            {
                LevelSelectionHandler.unlockedLevels ++;
                Debug.Log("UnlockNew ");
            }
        
            PlayerPrefs.SetInt(GameEnums.levelsCompleted,LevelSelectionHandler.unlockedLevels);
            // WaitForSeconds in showLvlSkipInfo uses scaled time, so a time scale of 0 left from
            // pause would stop the reload from ever happening.
            Time.timeScale = 1.0f;
            StartPageIndex = (int)Pages.GamePlayPage;
            StartCoroutine(showLvlSkipInfo());
            
        }

        /// <summary>
        /// Shows the skip notice for two seconds of game time, then reloads the scene.
        /// </summary>
        IEnumerator showLvlSkipInfo()
        {
            lvlSkippedInfo.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        
        /// <summary>
        /// Applies the unlock rule, shows the level-complete page and logs a level-up event with
        /// the current level.
        /// </summary>
        public void Call_Upgrade()
        {
            AdManager.Instance.ShowInterstitial();
            Debug.LogError("currLevel " + LevelSelectionHandler.currentLevel + "unlocked" + PlayerPrefs.GetInt(GameEnums.levelsCompleted,1));
            
            LevelSelectionHandler.unlockedLevels = PlayerPrefs.GetInt(GameEnums.levelsCompleted,1);
            
            if (LevelSelectionHandler.currentLevel >= LevelSelectionHandler.unlockedLevels-1)
            {
                LevelSelectionHandler.unlockedLevels ++;
                Debug.Log("UnlockNew ");
            }
        
            PlayerPrefs.SetInt(GameEnums.levelsCompleted,LevelSelectionHandler.unlockedLevels);
            
            StartPageIndex = (int)Pages.LevelCompletePage;
            UIHandlerBase.Instance.ShowPage((int)Pages.LevelCompletePage, 0.5f);
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, new Parameter[] {new Parameter(FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel)});
           
        }
        
        /// <summary>
        /// Shared by NextLevel: hides the mini ad, may show an interstitial, then either opens the
        /// coming-soon popup after the last level or loads the next level.
        /// </summary>
        void OnNextFun()
        {
            AdManager.Instance.Hideminiad();
            
            if (AdManager.Instance.Adsinpagesnum == "1")
            {
                AdManager.Instance.ShowInterstitial();
            }

            if (LevelSelectionHandler.currentLevel >= GameManager.Instance.levelsList.Length)
            {
                comingSoonPopup.SetActive(true);
                return;
            }
            else
            {
                Time.timeScale = 1.0f;
                StartPageIndex = (int)Pages.NextLevelPage;

                //Condition to trigger Bonus bool
                if (bonusTriggerLevels.Contains(LevelSelectionHandler.currentLevel))
                {
                    // Marks a bonus level starting at index 0 and loads it through the base
                    // class's OnlyRetry instead of a direct reload.
                    GameManager.isBonusLevel = true;
                    GameManager.bonusLevelIndex = 0;
                    
                    StartPageIndex = (int)Pages.NextLevelPage;
                    base.OnlyRetry();
                }
                else if (GameManager.completesForUpgrade < 6)
                {
                    StartPageIndex = (int)Pages.NextLevelPage;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                else
                {
                    StartPageIndex = (int)Pages.NextLevelPage;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }

            // Logged on every path except the coming-soon return above.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItem, new Parameter[] {new Parameter(FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel)});

        }

       /// <summary>
       /// Same unlock-and-save steps as Call_Upgrade, but hides the mini ad first and logs no
       /// analytics event.
       /// </summary>
       public void Call_Upgradelf()
        {
            AdManager.Instance.Hideminiad();

            AdManager.Instance.ShowInterstitial();


            Debug.LogError("currLevel " + LevelSelectionHandler.currentLevel + "unlocked" + PlayerPrefs.GetInt(GameEnums.levelsCompleted,1));
            
            LevelSelectionHandler.unlockedLevels = PlayerPrefs.GetInt(GameEnums.levelsCompleted,1);
            
            if (LevelSelectionHandler.currentLevel >= LevelSelectionHandler.unlockedLevels-1)
            {
                LevelSelectionHandler.unlockedLevels ++;
                Debug.Log("UnlockNew ");
            }
        
            PlayerPrefs.SetInt(GameEnums.levelsCompleted,LevelSelectionHandler.unlockedLevels);
            
            StartPageIndex = (int)Pages.LevelCompletePage;
            UIHandlerBase.Instance.ShowPage((int)Pages.LevelCompletePage, 0.5f);
            
        }

        public void OnlyRetry()
        {
            AdManager.Instance.Hideminiad();
            
            
            // From currentLevel 2 on, retry goes to the level-complete page with the unlock rule;
            // below that the scene reloads and totalRetrys grows by one. Both paths log a
            // level-end event.
            if (LevelSelectionHandler.currentLevel >= 2)
            {
                Call_Upgradelf();
            }
            else
            {
                AdManager.Instance.ShowInterstitial();
                StartPageIndex = (int)Pages.GamePlayPage;
                Time.timeScale = 1;
                totalRetrys++;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, new Parameter[] {new Parameter(FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel)});
        }
        
        public void SkipLevel()
        {
            // The reward type is set before the rewarded ad is requested.
            AdManager.rewardType = (int)RewardType.revive;
            AdManager.Instance.ShowRewarded();
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, new Parameter[] {new Parameter(FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel)});
            
        }

        

        private void OnEnable()
        {
            // Unity's bool conversion skips a missing or destroyed timer object.
            if(normalTimer)
            {
                normalTimer.SetActive(false);
            }
        }

        void HideHelp()
        {
            helpPanel.SetActive(false);
        }
        
        public GameObject helpPanel;
        public void ExitGame()
        {
            
            StartCoroutine(ShowRetryPage(0));
            Time.timeScale = 1;
            
        }

        /// <summary>
        /// Page to return to from the store; -1 means none was recorded.
        /// </summary>
        public int pageBeforeStore = -1;
        public void OpenStore(int pageIndex)
        {
            pageBeforeStore = pageIndex;
            ShowPage((int) Pages.Store);
        }

        public void CloseStore()
        {
            // Falls back to HomePage when the store was opened without a page recorded.
            if (pageBeforeStore != -1)
            {
                ShowPage(pageBeforeStore);
                return;
            }

            ShowPage((int) Pages.HomePage);
        }

        /// <summary>
        /// Opens the Google Play listing for the given app id.
        /// </summary>
        public void OpenLink(String _appId)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + _appId);
        }

        #endregion
    }
}
