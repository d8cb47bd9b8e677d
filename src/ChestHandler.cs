/*
 * Runs a pick-a-chest bonus screen where the player opens up to three chests among the children of
 * chestGrid. Each opened chest pays a random coin reward, with an opening animation and flying
 * coins. OnEnable and the video-reset methods call InitChests to put every chest back in its
 * closed, pulsing state. OpenChest records which chest was tapped and starts openChest, which
 * reveals the prize, credits coins through StoreManager and then offers a video reset or the back
 * button. The tap handler and the coroutine share chestsOpen and randChest, and views caps the
 * number of video resets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using BaseGame;

public class ChestHandler : MonoBehaviour
{
    public GameObject chestGrid, toHide;
    public GameObject watchVideoForKeys, backBtn;
    public Transform[] chests;
    public Sprite coins, chest;
    public Image[] keys;
    public Text rewardTxt;
    public ParticleSystem effect;
    private int chestsOpen;
    [SerializeField] GameObject coinRef, destinatioPoint;
    /// <summary>
    /// randChest is the sibling index of the chest being opened; views counts the video resets
    /// used.
    /// </summary>
    int randChest, views;

    void Start()
    {
        
    }

    private void OnEnable()
    {
        InitChests();
    }

    void InitChests()
    {
        toHide.SetActive(true);
        backBtn.SetActive(false);

        rewardTxt.text = "";
        // The array is rebuilt from chestGrid on each init, so it follows the grid's current
        // children in sibling order. Each child needs "coin icon", "Chest selection" and
        // "prizeTxt" children; "Box" is optional.
        chests = new Transform[chestGrid.transform.childCount];
        chestsOpen = 0;

        for (int i = 0; i < chests.Length; i++)
        {
            chests[i] = chestGrid.transform.GetChild(i);
            chests[i].GetComponent<Button>().enabled = true;

            chests[i].Find("coin icon").GetComponent<Image>().enabled = false;

            if (chests[i].Find("Box")) {
                chests[i].Find("Box").transform.GetChild(0).gameObject.SetActive(true);
            }

            if (chests[i].Find("Box")) {
                chests[i].Find("Box").transform.GetComponent<Animator>().SetBool("OpenIt", false);
            }

            chests[i].Find("Chest selection").GetComponent<Image>().enabled = false;

            chests[i].Find("prizeTxt").GetComponent<Text>().text = "";
            chests[i].localScale = Vector3.one;

            // Running tweens are killed first so that repeated inits don't stack pulse loops on
            // one chest.
            chests[i].DOKill();

            // An endless yoyo pulse to 1.2× scale, with a random period of 1 to 1.2 s so the
            // chests don't pulse in step.
            chests[i].DOScale(Vector3.one * 1.2f, UnityEngine.Random.Range(1, 1.2f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InBounce);
        }

        Debug.LogError("randChest " + randChest);

        foreach (var k in keys)
        {
            k.transform.localScale = Vector3.one;
        }
    }

    public void OpenRandomChest()
    {
        StartCoroutine(openChest());
    }

    public void OpenChest(Transform chest)
    {
        // The sibling index matches the chest's slot in chests, because InitChests filled the
        // array in child order.
        randChest = chest.GetSiblingIndex();
        Debug.LogError("open CHest " + chest + " chestsOpen " + chestsOpen);

        // The coroutine runs synchronously up to its first wait, so it reads chestsOpen before the
        // increment below: the first chest opened shrinks keys[0], the third shrinks keys[2].
        StartCoroutine(openChest());
        chestsOpen++;


        chest.GetComponent<Button>().enabled = false;
        chest.localScale = Vector3.one;
        chest.DOKill();
        // After the third chest, every chest stops pulsing and can no longer be tapped.
        if (chestsOpen >= 3)
        {
            for (int i = 0; i < chests.Length; i++)
            {
                chests[i].GetComponent<Button>().enabled = false;
                chests[i].localScale = Vector3.one;
                chests[i].DOKill();
            }
        }
    }

    IEnumerator openChest()
    {
        // The chest opened now; the field changes when the next chest is opened during the waits.
        int randChest = this.randChest;
        toHide.SetActive(false);

        // Clears the stored count under GameEnums.keysCollected each time a chest opens.
        PlayerPrefs.SetInt(GameEnums.keysCollected, 0);

        keys[chestsOpen].transform.DOScale(Vector3.zero, 1).SetEase(Ease.InOutCubic);
        chests[randChest].Find("coin icon").GetComponent<Image>().enabled = true;

        if (chests[randChest].Find("Box")) {
            chests[randChest].Find("Box").transform.GetComponent<Animator>().SetBool("OpenIt", true);
        }

        yield return new WaitForSeconds(1);
        chests[randChest].Find("Chest selection").GetComponent<Image>().enabled = true;

        // Random.Range with ints excludes the upper bound, so the roll is 10 to 49 and the reward
        // is 100 to 490 in steps of 10; a roll of 23 pays 230.
        int reward = UnityEngine.Random.Range(10, 50) * 10;
        chests[randChest].Find("prizeTxt").GetComponent<Text>().text = ""+reward;

        ParticleSystem par = Instantiate(effect, chests[randChest]);
        par.transform.localPosition = Vector3.one;
        par.Play();

        rewardTxt.text = "" + reward;
        CollectCoinAnimation();


        yield return new WaitForSeconds(2);

        // Coins are credited only after the two-second wait, once the coin animation has had time
        // to play.
        StoreManager.AddCoins(reward,true);
        // OpenChest has already incremented chestsOpen by now, so the video offer appears after
        // the third chest while fewer than three resets have been used.
        if (chestsOpen >= 3 && views < 3)
        {
            watchVideoForKeys.SetActive(true);
            backBtn.SetActive(true);
        }
        else
        { 
            backBtn.SetActive(true);
        }
        yield return new WaitForSeconds(1);

    }
    public void ShowLC()
    {
        // The coroutine is started on GameManager's instance, so it keeps running even if this
        // screen is deactivated.
        GameManager.Instance.StartCoroutine(GameManager.Instance.ShowLCUI(false));
    }

    /// <summary>
    /// Resets the chests for another round. InitChests sets chestsOpen back to 0, views counts the
    /// reset and each box animator gets its Close trigger.
    /// </summary>
    public void WatchVideoToGetKeys()
    {
        watchVideoForKeys.SetActive(false);
        InitChests();

        views++;

        for (int i = 0; i < chests.Length; i++)
        {
            if (chests[i].Find("Box"))
            {
                chests[i].Find("Box").transform.GetComponent<Animator>().SetTrigger("Close");
            }
        }
    }


    /// <summary>
    /// AdManager calls this when a collectChest rewarded video pays out; it performs the same reset
    /// as WatchVideoToGetKeys.
    /// </summary>
    public void WatchResult()
    {
        watchVideoForKeys.SetActive(false);
        InitChests();  

        views++;

        for (int i = 0; i < chests.Length; i++)
        {
            if (chests[i].Find("Box"))
            {
                chests[i].Find("Box").transform.GetComponent<Animator>().SetTrigger("Close");
            }
        }
    }

    void CollectCoinAnimation()
    {
        // Spawns ten copies of coinRef around the opened chest. Each pops in from zero scale,
        // flies to destinatioPoint after a delay of 0.5 to 0.9 s, starts fading at 1 s and is
        // destroyed at 2.5 s.
        for (int i = 0; i < 10; i++)
        {
            GameObject coinObj = Instantiate(coinRef, coinRef.transform.parent);
            coinObj.SetActive(true);
            var pos = UnityEngine.Random.insideUnitSphere * 5;
            pos.z = chests[randChest].position.z-10;
            coinObj.transform.position = chests[randChest].position + pos;
            coinObj.transform.DOScale(Vector3.zero, UnityEngine.Random.Range(.25f, .6f)).From();

            var moveAfter = UnityEngine.Random.Range(.4f, .8f);

            coinObj.transform.DOMove(destinatioPoint.transform.position, 1)
                .SetDelay(.1f + moveAfter)
                .SetEase(Ease.InBack);

            coinObj.GetComponent<Image>().DOFade(0, 1)
                .SetDelay(1);

            Destroy(coinObj, 2.5f);

            // With sound on, the coin sounds are staggered 0.12 s apart: the first plays at 1.2 s,
            // the tenth at 2.28 s.
            if (PlayerPrefs.GetInt("soundsIsOn") == 1)
                coinObj.GetComponent<AudioSource>().PlayDelayed(1.2f + 0.12f * i);
        }
    }
}
