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
        #endregion
        #region Class Methods
        public void TweenOutAllElements()
        {
            StartCoroutine(TweenOut());
        }

        IEnumerator TweenOut()
        {
            float longest = 0;
            var startPositions = new Dictionary<Transform, Vector3>();
            var startColors = new Dictionary<Image, Color>();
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
            gameObject.SetActive(false);
            // The elements go back in place, so the page is whole when it is shown again.
            foreach (var pair in startPositions)
            {
                pair.Key.position = pair.Value;
            }
            foreach (var pair in startColors)
            {
                pair.Key.color = pair.Value;
            }
        }
        #endregion
    }
}
