/*
 * Shows the coin total with a "+" prefix in a Text, refreshing it from StoreManager's coin update
 * event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelnoRen
{
    public class CoinsStatus : MonoBehaviour
    {
        public Text txt;
        void OnEnable()
        {
           
            StoreManager.coinsUpdatedEvent += updateCoins;
            if (txt == null)
            {
                txt = GetComponentInChildren<Text>();
            }
            txt.text = "+"+StoreManager.GetCoins().ToString();
        }
        void updateCoins()
        {
            if (txt)
            {
                txt.text = "+" + StoreManager.GetCoins().ToString();
            }
        }
        void OnDisable()
        {
            // Unsubscribing stops the static event from calling into a disabled or destroyed
            // component.
            StoreManager.coinsUpdatedEvent -= updateCoins;
        }
    }
}
