/*
 * Fills a loading bar at 0.2 per second, so it is full after about five seconds, then loads the
 * game scene; stopLoading keeps later frames from loading it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BaseGame;

public class LaunchLoading : MonoBehaviour
{
    public Image loadingBar;
    bool stopLoading = false;
    private void Awake()
    {
        loadingBar.fillAmount = 0;
    }

    void Update()
    {
		loadingBar.fillAmount += Time.deltaTime * 0.2f;

		if (loadingBar.fillAmount >= 1 && !stopLoading)
        {
			
            SceneManager.LoadScene(UIHandlerBase.GameSceneName);
            stopLoading = true;
            
        }
    }

    public void OpenToSetLevel()
    {
        SceneManager.LoadScene("SetLevel");
    }
}
