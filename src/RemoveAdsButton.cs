/*
 * Hides a remove-ads button shortly after start if ads are already removed, or right after
 * OnPurchase stores that flag.
 */
using UnityEngine;
using BaseGame;
public class RemoveAdsButton : MonoBehaviour
{
    void Start()
    {
        if (AdManager.Instance.NoAds)
        {
            DeactivateGameObject();
              
        }    
    }
    void DeactivateGameObject()
    {

        // Invoke finds the method by its name string, so a rename of DeactivateGameObjectTimer
        // must be made here too.
        Invoke("DeactivateGameObjectTimer", 0.2f);

    }
    public void OnPurchase()
    {
        AdManager.Instance.RemoveAds();
        DeactivateGameObject();
    }
    void DeactivateGameObjectTimer()
    {
        gameObject.SetActive(false);

    }
}
