/*
 * A MonoBehaviour exposing one public method, ShowMoreGames, whose body is empty.
 */
using UnityEngine;
using BaseGame;


#region Enumerations
#endregion
public class CommonUIActions : MonoBehaviour
{
    #region Variables
    #endregion
    #region Class Methods
    public void ShowMoreGames()
    {
    }
    #endregion
}
