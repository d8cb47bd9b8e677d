/*
 * Hides an unlock-upgrades button 0.2 s after start if upgrades are already unlocked, or after
 * OnPurchase unlocks them.
 */
using UnityEngine;
using BaseGame;
public class UnlockUpgradesButton : MonoBehaviour
{
    void Start()
    {
        if (AdManager.Instance.UnlockUpgrade)
        {
            DeactivateGameObject();

        }
    }
    void DeactivateGameObject()
    {

        // Invoke looks the method up by name, so the string must be kept in step with
        // DeactivateGameObjectTimer.
        Invoke("DeactivateGameObjectTimer", 0.2f);

    }
    public void OnPurchase()
    {
        AdManager.Instance.UnlockAllUpgrades();
        DeactivateGameObject();
    }
    void DeactivateGameObjectTimer()
    {
        gameObject.SetActive(false);

    }
}
