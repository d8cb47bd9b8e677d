/*
 * Backs the settings panel, where each toggle is an Animator and its isOn bool holds the switch
 * state. OnEnable copies the sound manager's mute flags and the stored vibration flag into the
 * toggles. The OnOff handlers read isOn, apply it and save it to PlayerPrefs.
 */
using BaseGame;
using UnityEngine;


public class Settings : MonoBehaviour
{
    
    [SerializeField]
    private Animator soundBtn;
    [SerializeField]
    private Animator musicBtn;
    [SerializeField]
    private Animator vibrationBtn;

    void Start()
    {
      
	}

    private void OnEnable()
    {
        Debug.Log("isMutedSound " + SoundManager.ismutesound);
        Debug.Log("isMutedMusic " + SoundManager.ismutemusic);
        soundBtn.SetBool("isOn", !SoundManager.ismutesound);
        musicBtn.SetBool("isOn", !SoundManager.ismutemusic);
        // Vibration counts as on when no value has been saved yet.
        vibrationBtn.SetBool("isOn", PlayerPrefsX.GetBool("_vibration", true));

	}


    public void OnOffMuisc(Animator animator)
    {
        if (animator.GetBool("isOn"))
        {

            SoundManager.obj.EnableMusic();
        }
        else
        {
            SoundManager.obj.DisableMusic();
        }
        PlayerPrefs.SetInt("musicIsOn", animator.GetBool ("isOn") ? 1 : 0);
    }

    /// <summary>
    /// The handlers act on whatever isOn holds when they run, so for a click to apply the new state
    /// this flip has to happen before them.
    /// </summary>
    public void OnOrOFF (Animator animtor) {
        animtor.SetBool("isOn", !animtor.GetBool ("isOn"));
    }

    public void OnOffSounds(Animator animator)
    {
        if (animator.GetBool("isOn"))
        {
            SoundManager.obj.EnableSounds();
            
        }
        else
        {

            SoundManager.obj.DisableSounds();
        }
        // Saved as 1 or 0 under soundsIsOn, alongside musicIsOn for the music toggle.
        PlayerPrefs.SetInt("soundsIsOn", animator.GetBool("isOn") ? 1 : 0);
    }

    public void OnOffVibration(Animator animator)
    {
        if (animator.GetBool("isOn"))
        {
            PlayerPrefsX.SetBool("_vibration", true);
            Vibration.Vibrate(200);
        }
        else
        {
            PlayerPrefsX.SetBool("_vibration", false);
        }
    }


    public void Privacypolicyclicked()
    {

    }

    public void Rateit()
    {
        AdManager.Instance.RateUS();
    }

}
