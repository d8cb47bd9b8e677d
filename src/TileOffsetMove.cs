using UnityEngine;
using UnityEngine.UI;

public class TileOffsetMove : MonoBehaviour
{
    [SerializeField]
    Material thisMat;

    float offsetChange = 0;
    [SerializeField]
    float speed;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Offset grows without bound; the texture wraps, so the scroll looks continuous.
        offsetChange += Time.deltaTime * speed;
        thisMat.mainTextureOffset = new Vector2(offsetChange, 0);
    }
}
