/*
 * Drives the tutorial popups on levels 1 and 2. Awake sets a static Instance so Player can reach
 * it, and PlayerPrefs keys help1 to help3 record which popups are finished. When Player's forward
 * ray meets the help objects, it calls DoubleJumpHelp or DoubleJumpHelp2, which show a popup and
 * stop game time. FinishHelp marks each visible popup as done by its array index and hides it.
 */
using BaseGame;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpHandler : MonoBehaviour
{
    public static HelpHandler Instance;
    public GameObject[] helps;
    public bool doubleJumpHelp;
    public GameObject doubleJumpCollider;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Once helpsFinished is stored, the tutorial objects are looked up by name and
        // deactivated; GameObject.Find only returns active objects, so each lookup is checked
        // before use.
        if (LevelSelectionHandler.currentLevel == 1 || LevelSelectionHandler.currentLevel == 2)
        {
            if (PlayerPrefsX.GetBool("helpsFinished"))
            {
                if (GameObject.Find("HelpObj"))
                {
                    GameObject.Find("HelpObj").SetActive(false);
                }
                if (GameObject.Find("Help2Obj"))
                {
                    GameObject.Find("Help2Obj").SetActive(false);
                }
                if (GameObject.Find("Help3Obj"))
                {
                    GameObject.Find("Help3Obj").SetActive(false);
                }
                if (GameObject.Find("HelpTriggers"))
                {
                    GameObject.Find("HelpTriggers").SetActive(false);
                }
            }
        }

        if (LevelSelectionHandler.currentLevel == 1 || LevelSelectionHandler.currentLevel == 2)
        {
            if (!PlayerPrefsX.GetBool("help1", false))
            {
                GameManager.Instance.helpShown = false;
            }
        }
    }

    public void DoubleJumpHelp()
    {
        if (LevelSelectionHandler.currentLevel == 1 || LevelSelectionHandler.currentLevel == 2)
        {
            if (!PlayerPrefsX.GetBool("help2", false))
            {
                Debug.Log("show double jump help");
                helps[1].SetActive(true);
                GameManager.Instance.helpShown = true;
                doubleJumpHelp = true;
                // A timescale of zero freezes the level until PlayerJumpCalculations sets it back
                // to 1 on the next tap.
                Time.timeScale = 0f;
            }
        }
    }

    public void DoubleJumpHelp2()
    {
        if (LevelSelectionHandler.currentLevel == 1 || LevelSelectionHandler.currentLevel == 2)
        {
            if (!PlayerPrefsX.GetBool("help3", false))
            {
                Debug.Log("show double jump help 2");
                helps[2].SetActive(true);
                GameManager.Instance.helpShown = true;
                doubleJumpHelp = true;
                // Player.DoublejumpHelp sets the timescale to zero; the second tap goes through
                // only because SomeThingInFront has already stored doubleJumpCollider.
                GameManager.Instance._player.DoublejumpHelp();
            }
        }
    }

    public void ShowHelps()
    {
        if (GameManager.Instance.helpShown)
        {
            return;
        }
        foreach (GameObject help in helps)
        {
            help.SetActive(false);
        }
        if (LevelSelectionHandler.currentLevel == 1)
        {
            if (!PlayerPrefsX.GetBool("help1", false))
            {
                helps[0].SetActive(true);
                GameManager.Instance.helpShown = true;
            }
        }
    }

    public void FinishHelp()
    {
        for (int i = 0; i < helps.Length; i++)
        {
            if (helps[i].activeSelf)
            {
                // Index i maps to key help(i+1), so helps[0] saves help1; a popup that is already
                // inactive when this runs never gets its flag saved.
                PlayerPrefsX.SetBool("help" + (i + 1), true);
                helps[i].SetActive(false);
            }
        }
    }

    void Update()
    {
    }
}
