/*
 * Starts a rewarded ad and plays a coin-fly animation followed by a delayed coin grant. Each
 * animation clones the coin template ten times at random points around genPoint, tweens the clones
 * to destinPoint, fades them and destroys them. A coroutine then adds coins after two seconds,
 * roughly when the coins arrive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoCoins : MonoBehaviour
{
    [SerializeField] GameObject coinRef;

    public Transform genPoint;
    public Transform destinPoint;
    public bool is2xCoins;
    public void WatchVideoToGetCoins()
    {
        // Tags the rewarded ad with the spin-wheel reward type before it is shown.
        AdManager.rewardType = (int)RewardType.spinWheel;
        AdManager.Instance.ShowRewarded();
    }

    public void CollectCoinAnimation()
    {
        for (int i = 0; i < 10; i++)
        {
            var g = Instantiate(coinRef, coinRef.transform.parent);
            g.SetActive(true);

            g.transform.position = genPoint.transform.position + Random.insideUnitSphere * 5f;
            // From() makes each coin grow from zero up to the template's scale.
            g.transform.DOScale(Vector3.zero, Random.Range(0.25f, 0.6f)).From();
            var t = Random.Range(0.4f, 0.8f);
            // The delay is 0.9 to 1.3 s, so coins arrive between 1.9 and 2.3 s, around when
            // AddCoins pays out.
            g.transform.DOMove(destinPoint.position, 1f).SetDelay(0.5f + t).SetEase(Ease.InBack);
            g.GetComponent<Image>().DOFade(0, 1f).SetDelay(1f);
            Destroy(g, 3f);
        }

        StartCoroutine(AddCoins());
    }

    IEnumerator AddCoins()
    {
         yield return new WaitForSeconds(2f);
        
            // Doubled mode grants twice the coins collected (150 collected gives 300); otherwise
            // it grants a flat 1000.
            if (!is2xCoins)
            {
                StoreManager.AddCoins(1000, false);
            }
            else
            {
                StoreManager.AddCoins(BaseGame.GameManager.coinsCollected * 2, false);
            }
    }

    public void NotifCoinAnimation(){
        for (int i = 0; i < 10; i++)
        {
            var g = Instantiate(coinRef, coinRef.transform.parent);
            g.SetActive(true);

            g.transform.position = genPoint.transform.position + Random.insideUnitSphere * 200f;
            g.transform.DOScale(Vector3.zero, Random.Range(0.25f, 0.6f)).From();
            var t = Random.Range(0.4f, 0.8f);
            g.transform.DOMove(destinPoint.position, 1f).SetDelay(0.5f + t).SetEase(Ease.InBack);
            g.GetComponent<Image>().DOFade(0, 1f).SetDelay(1.5f);
            Destroy(g, 3f);
        }

        StartCoroutine(AddNoticCoins());
    }

    IEnumerator AddNoticCoins()
    {
        yield return new WaitForSeconds(2f);
        StoreManager.AddCoins(1000, false);
    }
}
