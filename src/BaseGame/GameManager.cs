using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace BaseGame
{
    /// <summary>
    /// Controller of the Game scene. It is the scene's first object, so its Awake picks the level
    /// before any other script reads GameManager.currentLevel.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        #region Variables
        public static GameManager Instance;
        public Level[] levelsList;
        public Player _player;
        public Player[] aiPlayers;
        public ParticleSystem spawnEffect;
        public GameObject coinEffect, blastEffect;
        public bool helpShown;
        /// <summary>
        /// Page of the chest room in UiHandler's pages.
        /// </summary>
        public int chestPageIndex = 8;

        public static bool isPause, gameActive, isBonusLevel, alwaysResume, isBossLevel;
        public static int bonusLevelIndex, completesForUpgrade, Score, coinsCollected, completesForChest, completesCount;
        /// <summary>
        /// Completions in a boss set: 4 for the first set, then 7 (ShowBossLevelProgress).
        /// </summary>
        public static int bossLevel = 4;
        public static GameMode _mode;
        public static Level currentLevel;

        /// <summary>
        /// Runners in the order they reached the last point.
        /// </summary>
        List<Player> finished = new List<Player>();
        #endregion
        #region In-Built Methods
        void Awake()
        {
            Instance = this;
            // The saved progress is the level to play, held at the last level once it passes the list.
            LevelSelectionHandler.currentLevel = Mathf.Min(PlayerPrefs.GetInt(GameEnums.levelsCompleted, 1), levelsList.Length);
            for (int i = 0; i < levelsList.Length; i++)
            {
                levelsList[i].gameObject.SetActive(i == LevelSelectionHandler.currentLevel - 1);
            }
            currentLevel = levelsList[LevelSelectionHandler.currentLevel - 1];
            for (int i = 0; i < aiPlayers.Length; i++)
            {
                aiPlayers[i].gameObject.SetActive(i < currentLevel.aiCount);
            }
        }

        void Start()
        {
            isPause = false;
            gameActive = true;
            Score = 0;
            coinsCollected = 0;
            UiHandler.Instance.coinsTxt.text = coinsCollected.ToString();
            UiHandler.Instance.HideStars();
            UiHandler.Instance.ShowStoredKeys();
            UiHandler.Instance.levelTxt.text = "Level " + LevelSelectionHandler.currentLevel;
            UiHandler.Instance.lcLevelNumTxt.text = "Level " + LevelSelectionHandler.currentLevel;
            UiHandler.Instance.FadeInGame();
        }

        void Update()
        {
            if (gameActive)
            {
                ShowRanks();
            }
        }
        #endregion
        #region Class Methods
        /// <summary>
        /// Runners still racing rank after the finished ones: the one on the furthest point first,
        /// and on the same point the one nearer to it.
        /// </summary>
        void ShowRanks()
        {
            var racing = new List<Player>();
            foreach (Player p in AllRunners())
            {
                if (p.gameObject.activeInHierarchy && !finished.Contains(p))
                {
                    racing.Add(p);
                }
            }
            racing.Sort((a, b) => a.currentPoint != b.currentPoint ? b.currentPoint.CompareTo(a.currentPoint)
                : Vector3.Distance(a.transform.position, a.currentPathObject.position).CompareTo(Vector3.Distance(b.transform.position, b.currentPathObject.position)));
            for (int i = 0; i < racing.Count; i++)
            {
                racing[i].rank = finished.Count + i + 1;
                racing[i].rankTxt.text = racing[i].rank.ToString();
            }
        }

        IEnumerable<Player> AllRunners()
        {
            yield return _player;
            foreach (Player ai in aiPlayers)
            {
                yield return ai;
            }
        }

        public void DisableAiPlayers()
        {
            foreach (Player ai in aiPlayers)
            {
                ai.gameObject.SetActive(false);
            }
        }

        public void HelpDisplayValidation()
        {
            HelpHandler.Instance.ShowHelps();
        }

        public void HelpFinish()
        {
            HelpHandler.Instance.FinishHelp();
        }

        /// <summary>
        /// The runner's finishing place becomes its rank, and it stands on that place's podium.
        /// </summary>
        public void SetToPodium(Transform runner)
        {
            Player p = runner.GetComponent<Player>();
            if (!finished.Contains(p))
            {
                finished.Add(p);
            }
            p.rank = finished.IndexOf(p) + 1;
            p.rankTxt.text = p.rank.ToString();
            runner.position = currentLevel.endPodiums[p.rank - 1].transform.position;
        }

        public void LevelFail()
        {
            gameActive = false;
            UiHandler.Instance.StartCoroutine(UiHandler.Instance.ShowRetryPage(1));
        }

        /// <summary>
        /// A win earns the stars and a key, then the chest room or the level-complete page.
        /// </summary>
        public IEnumerator LevelComplete()
        {
            if (!gameActive)
            {
                yield break;
            }
            gameActive = false;
            completesCount++;
            completesForChest++;
            completesForUpgrade++;

            int keys = PlayerPrefs.GetInt(GameEnums.keysCollected, 0);
            if (keys < UiHandler.Instance.keys.Length)
            {
                PlayerPrefs.SetInt(GameEnums.keysCollected, keys + 1);
                UiHandler.Instance.StartCoroutine(UiHandler.Instance.CollectAKey(keys));
            }
            for (int i = 0; i < UiHandler.Instance.stars.Length; i++)
            {
                UiHandler.Instance.ShowStar(i);
                UIHandlerBase.starsCollected++;
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(1f);
            StartCoroutine(ShowLCUI(true));
        }

        /// <summary>
        /// With checkKeys, three held keys open the chest room; otherwise, and when the chest room
        /// hands back (ChestHandler.ShowLC), the level-complete page shows its scores.
        /// </summary>
        public IEnumerator ShowLCUI(bool checkKeys)
        {
            if (checkKeys && PlayerPrefs.GetInt(GameEnums.keysCollected, 0) >= 3)
            {
                UiHandler.Instance.ShowPage(chestPageIndex);
                yield break;
            }
            UiHandler.Instance.Call_Upgrade();
            yield return UiHandler.Instance.StartCoroutine(UiHandler.Instance.ShowScores());
        }

        public void EndCameraAnimation()
        {
            Camera.main.transform.DOMove(currentLevel.endCamPos.position, 1f);
        }
        #endregion
    }
}
