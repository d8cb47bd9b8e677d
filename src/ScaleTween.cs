/*
 * Starts an endless DOTween yoyo pulse between the current scale and endScale, unless the object's
 * Button is not interactable at Start.
 */
using UnityEngine;
using DG.Tweening;
#pragma warning disable 1591
public class ScaleTween : MonoBehaviour
{
    [SerializeField] public float endScale = 1.2f;
    [SerializeField] public float duration = 1f;

    private void Start()
    {
        if (GetComponent<UnityEngine.UI.Button>() && !GetComponent<UnityEngine.UI.Button>().interactable) {
            return;
        }
        transform.DOScale(Vector3.one * endScale, duration).SetLoops(-1, LoopType.Yoyo);
    }
}
