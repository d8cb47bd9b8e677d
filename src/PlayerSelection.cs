/*
 * On Awake, hides every character model and shows only the one at FishesHandler.selectedFish. It
 * then points the Player's _rBody at that model's "Body" rigidbody and rankTxt at the TextMesh
 * under its GroundCheck pointer.
 */
using UnityEngine;
#region Enumerations
#endregion
public class PlayerSelection : MonoBehaviour
{
    #region Variables
    public GameObject[] players;
    #endregion
    #region Custom Methods
    private void Awake()
    {
        foreach (GameObject player in players)
        {
            player.SetActive(false);
        }

        players[FishesHandler.selectedFish].SetActive(true);
        GetComponent<Player>()._rBody = players[FishesHandler.selectedFish].transform.Find("Body").GetComponent<Rigidbody>();
        GetComponent<Player>().rankTxt = GetComponent<Player>()._rBody.GetComponent<GroundCheck>().pointer.GetComponentInChildren<TextMesh>();
    }
    #endregion
}
