/*
 * On Start, launches the assigned rigidbody along the object's forward axis at two units per
 * second.
 */
using UnityEngine;
#region Enumerations
#endregion
public class SpikeBall : MonoBehaviour
{
    #region Variables
    public Rigidbody _body;
    
    #endregion
    #region In-Built Methods
    void Start()
    {
        _body.velocity = transform.forward * 2;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion
    #region Class Methods
    #endregion
}
