/*
 * Hooks this object's Button so each click plays clip 0 through SoundManager, if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    void Start()
    {
        if(SoundManager.obj)
       GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.obj.PlaySource3Clip(0,0, " no char sound");
        });
    }

    void Update()
    {
        
    }
}
