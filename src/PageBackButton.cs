/*
 * Makes a button disable itself after its first click, but only if a SoundManager instance exists
 * at Start. With ActiveOnEnable set, enabling the object again makes the button clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
#pragma warning disable 0419
#pragma warning disable 1591
public class PageBackButton : MonoBehaviour
{
    public Button btn;
    public bool ActiveOnEnable;
    void Start()
    {
        btn = GetComponent<Button>();
        if (SoundManager.obj)
        {
            GetComponent<Button>().onClick.AddListener (delegate { DisableBtn (); });
        }
    }
    void DisableBtn()
    {
        btn.interactable = false;

    }
    void OnEnable()
    {
        if(ActiveOnEnable)
        btn.interactable = true;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
