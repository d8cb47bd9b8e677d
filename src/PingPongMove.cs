/*
 * Starts an endless DOTween yoyo that moves the object endPosVal units along world forward or
 * right and back, taking duration seconds each way, after _delay seconds. The back value starts no
 * tween.
 */
using DG.Tweening;
using UnityEngine;


public class PingPongMove : MonoBehaviour
{
    public enum direction
    {
        forward,
        back,
        side
    }
    public float duration;
    public float endPosVal;
    public float _delay;
    public direction _dir;

    void Start()
    {
        if (_dir == direction.forward)
        {
            transform.DOMove(transform.position + Vector3.forward * endPosVal, duration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuart).SetDelay(_delay);
        }
        else
        {
            if (_dir == direction.side)
            {
                transform.DOMove(transform.position + Vector3.right * endPosVal, duration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuart).SetDelay(_delay);
            }
        }
    }
}
