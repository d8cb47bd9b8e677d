/*
 * On the fish-unlock page, shows only the first fish not yet bought and hides the rest.
 */
using UnityEngine;
using BaseGame;

public class FishesHandler : MonoBehaviour
{
    public GameObject[] fishes;
    public static int selectedFish = 0;
    public GameObject waterTrigger;
    [SerializeField] bool isInagame = true, fishUnlockPage, isFishDynamic;

    private void OnEnable()
    {
        if (fishUnlockPage)
        {
            foreach (GameObject f in fishes)
            {
                f.SetActive(false);
            }

            // Reads the bought flags as a bool array sized by UpgradeHandler.totalUpgrades; index
            // i corresponds to fishes[i].
            bool[] charPurchase = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, UpgradeHandler.totalUpgrades);

            for (int i = 0; i < charPurchase.Length; i++)
            {
                // If every fish is already bought, no fish is shown.
                if (!charPurchase[i])
                {
                    fishes[i].SetActive(true);
                    break;
                }
            }
        }
    }
}
