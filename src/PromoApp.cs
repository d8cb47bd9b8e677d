/*
 * Turns a button into a link: Setup gives it an image and a URL, and clicking it opens that URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoApp : MonoBehaviour
{
    [SerializeField] private Image _image;

    private string _url;

    public void Setup(Sprite sprite, string url)
    {
        _url = url;
        _image.sprite = sprite;

        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Debug.LogError(_url + "_url");
        Application.OpenURL(_url);
    }
}
