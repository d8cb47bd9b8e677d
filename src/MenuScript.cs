using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BaseGame;

public class MenuScript : MonoBehaviour
{
    void Awake()
    {
        // Only the very first session goes straight to the loading scene.
        if (PlayerPrefs.GetInt("isFirstSess",0)==0)
        {
            PlayerPrefs.SetInt("isFirstSess",1);
            LoadGame();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadGame()

    {

        SceneManager.LoadScene("LoadingScene");
    }


    
}
