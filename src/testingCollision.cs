/*
 * Logs an error-level message on each physics collision this object enters.
 */
using UnityEngine;

public class testingCollision : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision other) {
        Debug.LogError("OnCollisionEnter");
    }
}
