using UnityEngine;
#region Enumerations
#endregion
public class Spring : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Force handed to Player on contact. PlayerCollisionCheck uses 14 when no Spring is attached.
    /// </summary>
    public int jumpforce=14;
    #endregion
    #region In-Built Methods
    // Start is called before the first frame update
    void Start()
    {
        
    }    
    #endregion
    #region Class Methods
    #endregion
}
