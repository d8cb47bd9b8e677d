/*
 * Runs the character unlock screen: each entry in upgrades is a UI row whose priceBtn label shows
 * a price, "Select" or "Selected", and whose VideoBtn offers an unlock by ad. Unlock state is a
 * bool array saved through PlayerPrefsX under GameEnums.charactersBought and cached in the static
 * unlocked field. Every method that writes it reloads it first, so the writers don't overwrite
 * each other's saves. Buying deducts coins through StoreManager and runs the Unlock coroutine, and
 * watchResult grants 1000 coins after a coin fly animation. Awake sets Instance, totalUpgrades and
 * the cache, so the instance methods rely on it having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace BaseGame
{
    public class UpgradeHandler : MonoBehaviour
    {
        /// <summary>
        /// Index of the entry last chosen, shared statically. Unlock reads it to set
        /// FishesHandler.selectedFish, so it can differ from the index Unlock unlocks.
        /// </summary>
        public static int selectUpgrade = 0;
        [SerializeField] private ParticleSystem unlockEffect;
        UnityEngine.Sprite[] fishImages;
        [SerializeField] Image blackScreen;
        [SerializeField] private Button unlockAllBtn;
        [SerializeField] private Transform[] upgrades;
        Button resultBtn;
        [SerializeField] private GameObject coinRef, destinatioPoint;
        /// <summary>
        /// Coin cost per entry, indexed like upgrades. Awake reads prices[i] for every entry, so
        /// upgrades must not hold more than these 20 entries.
        /// </summary>
        int[] prices = { 0, 2000, 2500, 4000, 5000, 6000, 8000, 10000, 12000, 13000, 15000, 18000, 20000, 23000, 25000, 30000, 33000, 36000, 40000, 50000 };

        string[] carNames =
        {
            "RACER",
            "BOLT",
            "DEVIL",
            "BRIMSTONE",
            "FURIOSA",
            "BLINK",
            "FIREBRAND",
            "DRAKE",
            "BRUNO",
            "MISTER FANTASTIC",
            "HIGH FIDELITY",
            "KANE",
            "RAMBO",
            "HANSOLO",
            "MISTER WORLD",
        };
        string[] _carNames =
        {
            "1.Porsche 911_AI",
            "2.Hennessey Exorcist_AI",
            "3.Lamborghini Hurac",
            "4.Hennessey_Venom_GT",
            "5.Nissan",
            "6.Bmw 760 LI",
            "7.Porsche",
            "8.Tesla_Roadster",
            "9.Lamborghini Veneno_AI",
            "10.Ford_GT",
            "ferrari",
            "Bugatti Chiron",
            "Bmw_G12",
            "Bentley Continental Supersports",
            "MCS_FBX_Final_"
        };

        /// <summary>
        /// Cached unlock flags, one per entry in upgrades order. The field is static so UnlockCar
        /// and UnlockAll can update it without an instance.
        /// </summary>
        public static bool[] unlocked;
        public static UpgradeHandler Instance;
        /// <summary>
        /// Awake replaces this with upgrades.Length; until then, static callers size the loaded
        /// array with 14.
        /// </summary>
        public static int totalUpgrades = 14;
        public FishesHandler _chars;
        public RectTransform _upgradePanel;
        /// <summary>
        /// Entry index saved by the watch methods for a later Unlock call with fromReward set; it
        /// stays -1 until one of them runs.
        /// </summary>
        int resultIndex = -1;

       
        private void Awake()
        {
            Instance = this;
            totalUpgrades = upgrades.Length;
            // Loads the saved flags, defaulting to false for totalUpgrades entries, then forces
            // entry 0 unlocked and saves, so the first entry is always available.
            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            unlocked[0] = true;
            PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);

            ShareIconsCheck();

            // All video buttons are hidden first. The next loop shows them only for locked entries
            // at even indexes, for example entries 2 and 4 but not 3.
            for (int j = 0; j < upgrades.Length; j++)
            {
                upgrades[j].Find("VideoBtn").gameObject.SetActive(false);
            }
            for (int i = 0; i < upgrades.Length; i++)
            {
                // The price is written first and is replaced with "Select" when the entry is
                // already unlocked.
                upgrades[i].Find("priceBtn").GetComponentInChildren<Text>().text = $"{prices[i]}";
                if (unlocked[i])
                {
                    upgrades[i].Find("priceBtn").GetComponentInChildren<Text>().text = "Select";
                }
                else if (i % 2 == 0)
                {
                    upgrades[i].Find("VideoBtn").gameObject.SetActive(true);
                }
            }

            upgrades[0].Find("priceBtn").GetComponentInChildren<Text>().text = "Select";
            // On level 7 the panel scrolls to the first entry that offers a video unlock.
            if (LevelSelectionHandler.currentLevel == 7)
            {
                MoveToLatestVideoChar();
            }
        }

        void Start()
        {

        }

        void OnEnable()
        {
            Debug.Log($"isUnlocked {IsAllUnlocked()}");
            if (unlockAllBtn)
            {
                unlockAllBtn.interactable = !IsAllUnlocked();
            }
            // The game stays paused while this screen is enabled, and OnDisable clears the flag.
            GameManager.isPause = true;
            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            Debug.Log("totalAvail FIshes " + unlocked.Length);
        }
        void OnDisable()
        {
            GameManager.isPause = false;
        }
        public void CloseMe()
        {
            blackScreen.DOFade(1f, 0.1f);
        }
        void ShareIconsCheck()
        {
            for (int i = 0; i < unlocked.Length; i++)
            {

            }
        }
        /// <summary>
        /// For an unlocked entry, resets every unlocked label to "Select", advances through
        /// UiHandler.NextLevel, records the fish and marks this label "Selected". A locked entry is
        /// bought only when coins cover its price; for example, 4000 coins buys entry 3 and leaves
        /// 0. Entry 0 returns early, and a shortfall only writes a log line.
        /// </summary>
        public void BuyChar(int index = 0)
        {
            selectUpgrade = index;
            Debug.Log($"Current char {selectUpgrade} isUnlocked {unlocked[selectUpgrade]}");
            if (unlocked[selectUpgrade])
            {
                for (int i = 0; i < upgrades.Length; i++)
                {
                    if (unlocked[i])
                    {
                        upgrades[i].Find("priceBtn").GetComponentInChildren<Text>().text = "Select";
                    }
                }


                UiHandler.Instance.NextLevel();
                FishesHandler.selectedFish = selectUpgrade;
                upgrades[selectUpgrade].Find("priceBtn").GetComponentInChildren<Text>().text = "Selected";
                return;
            }

            if (selectUpgrade == 0)
            {
                return;
            }

            if (StoreManager.GetCoins() >= prices[selectUpgrade])
            {
                StoreManager.DeductCoins(prices[selectUpgrade]);
                StartCoroutine(Unlock(selectUpgrade, 0f));
                return;

            }
            Debug.Log($"Not enough coins {index}");

        }
        /// <summary>
        /// Unlocks entry i after delay seconds, or the recorded resultIndex when fromReward is set.
        /// The flags are reloaded just before writing, so changes saved during the wait are kept.
        /// The row's video button is then hidden and its label set to "Select".
        /// </summary>
        public IEnumerator Unlock(int i, float delay, bool fromReward = false)
        {
            if (fromReward)
            {
                i = resultIndex;
            }
            Debug.Log($"unlock {i} {totalUpgrades}");
            yield return new WaitForSeconds(delay);

            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            unlocked[i] = true;
            PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);


            ShareIconsCheck();
            // The selected fish comes from selectUpgrade, not from i.
            FishesHandler.selectedFish = selectUpgrade;
            upgrades[i].Find("VideoBtn").gameObject.SetActive(false);
            upgrades[i].Find("priceBtn").GetComponentInChildren<Text>().text = "Select";
        }
        public static void UnlockCar(int i)
        {
            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            unlocked[i] = true;
            PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);
        }

        /// <summary>
        /// Reloads the flags, marks every entry unlocked and saves. The unlock-all button is
        /// refreshed only when an instance exists.
        /// </summary>
        public static void UnlockAll()
        {
            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            for (int i = 0; i < unlocked.Length; i++)
            {
                unlocked[i] = true;
                PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);
            }
            if (Instance)
            {
                Instance.unlockAllBtn.interactable = !Instance.IsAllUnlocked();
            }
        }
        /// <summary>
        /// Checks the cached array without reloading; an empty array counts as all unlocked.
        /// </summary>
        public bool IsAllUnlocked()
        {
            bool allUnlocked = true;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (!unlocked[i])
                {
                    allUnlocked = false;
                }
            }
            return allUnlocked;
        }
        /// <summary>
        /// Static variant that reloads from PlayerPrefsX first, which also refreshes the shared
        /// cache.
        /// </summary>
        public static bool IsAllUpgradesUnlocked()
        {
            unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, totalUpgrades);
            bool allUnlocked = true;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (!unlocked[i])
                {
                    allUnlocked = false;
                }
            }
            return allUnlocked;
        }
        /// <summary>
        /// Returns the index of the highest unlocked entry, not a count. For flags {true, false,
        /// true, false} it returns 2, and it returns 0 when only entry 0 is unlocked.
        /// </summary>
        public int totalUnlocked()
        {
            int lastUnlocked = 0;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (unlocked[i])
                {
                    lastUnlocked = i;
                }
            }
            return lastUnlocked;

        }
        void Update()
        {

        }

        public void BackFromUpgrade()
        {
            UiHandler.Instance.ShowPage((int)Pages.PausePage);
        }
        public void ShowStore()
        {
            FindObjectOfType<UiHandler>().OpenStore(5);
        }
        /// <summary>
        /// The row's sibling index becomes the entry index, so rows must sit under their parent in
        /// the same order as upgrades.
        /// </summary>
        public void SelectFish(Transform tr)
        {
            Debug.LogError($"selected {tr.GetSiblingIndex()} fishesAvail {PlayerPrefs.GetInt(GameEnums.fishesAvailable, 1)}");
            selectUpgrade = tr.GetSiblingIndex();
        }
        /// <summary>
        /// Keeps the button so watchResult can disable it after the reward.
        /// </summary>
        public void WatchToAddCoins(Button btn)
        {
            resultBtn = btn;
            AdManager.rewardType = (int)RewardType.dablepaisa;
            AdManager.Instance.ShowRewarded();
        }
        /// <summary>
        /// resultBtn is set only by WatchToAddCoins, so that call must come first.
        /// </summary>
        public  void watchResult()
        {
            AddCoinsFromVideo();
            resultBtn.interactable = false;
        }
        void AddCoinsFromVideo()
        {
            CollectCoinAnimation();
            StartCoroutine(AddCoins());
        }
        /// <summary>
        /// The 2 second wait outlasts the coin flight. A coin starts moving after 0.1 plus 0.4 to
        /// 0.8 seconds and travels for 1 second, so the last one lands by 1.9 seconds, before the
        /// 1000 coins are added.
        /// </summary>
        IEnumerator AddCoins()
        {
            yield return new WaitForSeconds(2);
            StoreManager.AddCoins(1000,true);
        }
        /// <summary>
        /// Spawns 10 copies of coinRef under its parent. They grow from zero scale, fly to
        /// destinatioPoint with an InBack ease, fade from the 1 second mark and are destroyed after
        /// 2.5 seconds.
        /// </summary>
        void CollectCoinAnimation()
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject currentCoin = Instantiate(coinRef, coinRef.transform.parent);
                currentCoin.SetActive(true);
                // Random offset up to 5 units. The z offset is 0 so the copies stay in the
                // reference coin's plane.
                Vector3 pos = UnityEngine.Random.insideUnitSphere * 5;
                pos.z = 0;
                currentCoin.transform.position = coinRef.transform.position + pos;
                currentCoin.transform.DOScale(Vector3.zero, UnityEngine.Random.Range(0.25f, 0.6f)).From();
                float animationTime = UnityEngine.Random.Range(0.4f, 0.8f);
                currentCoin.transform.DOMove(destinatioPoint.transform.position, 1f).SetDelay(0.1f + animationTime).SetEase(Ease.InBack);
                currentCoin.GetComponent<Image>().DOFade(0, 1f).SetDelay(1f);
                Destroy(currentCoin, 2.5f);
            }
        }

        /// <summary>
        /// Records the row's sibling index in resultIndex and starts Unlock on it in the same call
        /// that shows the rewarded ad.
        /// </summary>
        public void WatchToUnlockMe(Transform tr)
        {
            AdManager.rewardType = (int)RewardType.upgrade;
            AdManager.Instance.ShowRewarded();
            resultIndex = tr.GetSiblingIndex();
            StartCoroutine(Unlock(tr.GetSiblingIndex(), 0f));
        }
        public void WatchToUnlockChar(Button btn)
        {
            AdManager.rewardType = (int)RewardType.upgrade;
            AdManager.Instance.ShowRewarded();
            // Takes the last active fish in _chars.fishes as the entry to unlock, or 0 when none
            // is active. The fishes array must follow the order of upgrades for the index to
            // match.
            int _index = 0;
            for (int i = 0; i < _chars.fishes.Length; i++)
            {
                if (_chars.fishes[i].gameObject.activeSelf)
                {
                    _index = i;
                }
            }
            resultIndex = _index;
            StartCoroutine(Unlock(_index, 0f));
            UiHandler.Instance.StartCoroutine(UiHandler.Instance.ShowFishUnlock(false, 2f));
            btn.GetComponentInChildren<Text>().text = "Unlocked";

        }

        /// <summary>
        /// Finds the first row whose video button is active in the hierarchy, or row 0 if none is.
        /// It pulses that button up to scale 1.4 and back every 0.7 seconds without end, and moves
        /// the panel to x = -(360 + i*300), which is -960 for row 2.
        /// </summary>
        public void MoveToLatestVideoChar()
        {
            int i = 0;
            for (int _i = 0; _i < upgrades.Length; _i++)
            {
                if (upgrades[_i].Find("VideoBtn").gameObject.activeInHierarchy)
                {
                    i = _i;
                    break;
                }
            }
            Debug.Log($"___moveto {i * 300}");
            upgrades[i].Find("VideoBtn").DOScale(Vector3.one * 1.4f, 0.7f).SetLoops(-1,LoopType.Yoyo);
            _upgradePanel.localPosition = new Vector3((360 + i * 300) * (-1), 0, 0);
        }
    }
}
