using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField]
    float duration = 5;

	// Use this for initialization
	void Start ()
    {
        // Destroys this object after duration seconds, 5 by default.
        Destroy(gameObject, duration);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
