using UnityEngine;
#pragma warning disable 1591
public class Rotator : MonoBehaviour
{
    public float rotationSpeed;
    [SerializeField] public bool gameDepended = false;

    [SerializeField] Vector3 Axis;
    [SerializeField] float beginDelay;
    private float delay;
    bool _enabled;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // While gameDepended is set, the delay timer is paused as well as the spin.
        if (gameDepended) {
            return;
        }

        delay += Time.deltaTime;
        // Once reached, _enabled never resets, so rotation continues for the object's lifetime.
        if(delay >= beginDelay)
        {
            _enabled = true;
        }
        if (_enabled)
        {
            // Speed 2 gives 100 degrees per second about Axis (2 × 50).
            transform.Rotate(Axis * (rotationSpeed * 50 * Time.deltaTime));
        }
    }
    
}
