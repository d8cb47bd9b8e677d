/*
 * Hides an unlock-levels button 0.2 s after start if levels are already unlocked, or after
 * OnPurchase unlocks them.
 */
using UnityEngine;
using BaseGame;
public class UnlockLevelsButton : MonoBehaviour
{
    void Start()
    {
        if (AdManager.Instance.Unlocklevels)
        {
            DeactivateGameObject();

        }
    }
    void DeactivateGameObject()
    {

        // The delay uses a string method name, so this string must match DeactivateGameObjectTimer
        // exactly.
        Invoke("DeactivateGameObjectTimer", 0.2f);

    }
    public void OnPurchase()
    {
        AdManager.Instance.UnlockAllLevels();
        DeactivateGameObject();
    }
    void DeactivateGameObjectTimer()
    {
        gameObject.SetActive(false);

    }
}
