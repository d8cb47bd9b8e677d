/*
 * Hides an unlock-all button 0.2 s after start if the full game is already unlocked, or after
 * OnPurchase unlocks it.
 */
using UnityEngine;
using BaseGame;
public class UnlockallButton : MonoBehaviour
{
    void Start()
    {
        if (AdManager.Instance.UnlockAll)
        {
            DeactivateGameObject();

        }
    }
    void DeactivateGameObject()
    {

        // The method name is passed as a string, so it has to match DeactivateGameObjectTimer.
        Invoke("DeactivateGameObjectTimer", 0.2f);

    }
    public void OnPurchase()
    {
        AdManager.Instance.UnlockFullGame();
        DeactivateGameObject();
    }
    void DeactivateGameObjectTimer()
    {
        gameObject.SetActive(false);

    }
}
