using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BaseGame
{
    /// <summary>
    /// A page that leaves by tweening its element sets out (see UiElementSet) instead of switching
    /// off at once. The page is deactivated when the last element has finished.
    /// </summary>
    public class UIBase : MonoBehaviour
    {
        #region Variables
        public UiElementSet[] elementSets;
        Coroutine tweenOut;
        readonly Dictionary<Transform, Vector3> startPositions = new Dictionary<Transform, Vector3>();
        readonly Dictionary<Image, Color> startColors = new Dictionary<Image, Color>();
        #endregion
        #region Class Methods
        public void TweenOutAllElements()
        {
            // A page already on its way out keeps the tween-out it has.
            if (tweenOut == null)
            {
                tweenOut = StartCoroutine(TweenOut());
            }
        }

        /// <summary>
        /// Sent when UIHandlerBase shows the page: a tween-out still pending is dropped, so the
        /// page stays shown with its elements in place.
        /// </summary>
        void OnPageShown()
        {
            if (tweenOut != null)
            {
                StopCoroutine(tweenOut);
                tweenOut = null;
                PutElementsBack();
            }
        }

        IEnumerator TweenOut()
        {
            float longest = 0;
            startPositions.Clear();
            startColors.Clear();
            foreach (UiElementSet set in elementSets)
            {
                for (int i = 0; i < set.elements.Length; i++)
                {
                    Transform element = set.elements[i];
                    // Each element leaves elementsDelay after the one before it.
                    float delay = set.Delay + i * set.elementsDelay;
                    startPositions[element] = element.position;
                    element.DOMove(element.position + Vector3.right * set.distance, set.time).SetDelay(delay);
                    Image image = element.GetComponent<Image>();
                    if (set.needFade && image)
                    {
                        startColors[image] = image.color;
                        image.DOFade(0, set.time).SetDelay(delay);
                    }
                    longest = Mathf.Max(longest, delay + set.time);
                }
            }
            yield return new WaitForSeconds(longest);
            tweenOut = null;
            gameObject.SetActive(false);
            // The elements go back in place, so the page is whole when it is shown again.
            PutElementsBack();
        }

        void PutElementsBack()
        {
            foreach (var pair in startPositions)
            {
                pair.Key.DOKill();
                pair.Key.position = pair.Value;
            }
            foreach (var pair in startColors)
            {
                pair.Key.DOKill();
                pair.Key.color = pair.Value;
            }
        }
        #endregion
    }
}
