/*
 * Plays background music through the first MUSICSOURCE entry and effects through four sources,
 * each with its own clip array. Awake publishes the instance in obj, may start music, then applies
 * the saved musicIsOn and soundsIsOn settings. Mute state is kept in static flags, and the play
 * methods check them before using a source.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 1591

/// <summary>
/// Consists of audio sources and audio clips which are necessary to play sounds in game.
/// Handles individual on/off sound and music control.
/// Used for individual on/off sound/music
/// </summary>
public class SoundManager : MonoBehaviour {
    public AudioSource[] MUSICSOURCE;
    public AudioSource SORUCE1;
    public AudioSource SOURCE2;
    public AudioSource SOURCE3;
    public AudioSource SOURCE4;

    public AudioClip[] source1clips = new AudioClip[] { };
    public AudioClip[] source2clips = new AudioClip[] { };
    public AudioClip[] source3clips = new AudioClip[] { };
    public AudioClip[] source4clips = new AudioClip[] { };
    public AudioClip[] bg_music_clip;
    public bool PlayMusicDefault = true;
    public bool PlayMusicLoop = true;
    /// <summary>
    /// Static, so mute state is shared by every instance and survives scene loads while the
    /// application runs.
    /// </summary>
    public static bool ismutemusic;
    public static bool ismutesound;
    /// <summary>
    /// Holds the last instance whose Awake ran; other scripts reach the sound methods through it.
    /// </summary>
    public static SoundManager obj;
    public float bgMusicDelay = 0;

    void Awake()
    {
        obj = this;

        int musicStats = PlayerPrefs.GetInt("Music", 1);


        // Switches off Debug logging for the whole application, so the Debug.Log and print calls
        // here produce no output.
        Debug.unityLogger.logEnabled = false;
        Debug.Log(" ismutemusic" + ismutemusic + " musicStats" + musicStats);

        if (PlayMusicDefault)
            PlayBgM(PlayMusicLoop, bgMusicDelay);
        // A missing key counts as on and is written back as 1; only a stored value other than 1
        // mutes.
        if (PlayerPrefs.GetInt("musicIsOn", 1) == 1)
            PlayerPrefs.SetInt("musicIsOn", 1);
        else
            DisableMusic();
        if (PlayerPrefs.GetInt("soundsIsOn", 1) == 1)
            PlayerPrefs.SetInt("soundsIsOn", 1);
        else
            DisableSounds();
        Debug.Log("musicIsOn " + PlayerPrefs.GetInt("musicIsOn"));
        Debug.Log("soundsIsOn " + PlayerPrefs.GetInt("soundsIsOn"));
    }
    #region Setting
    public void EnableSounds()
    {
        ismutesound = false;
        // Every source is null-checked, so unassigned slots are skipped.
        if (SORUCE1)
            SORUCE1.enabled = true;
        if (SOURCE2)
            SOURCE2.enabled = true;
        if (SOURCE3)
            SOURCE3.enabled = true;
        if (SOURCE4)
            SOURCE4.enabled = true;

        if (SORUCE1)
            SORUCE1.mute = false;
        if (SOURCE2)
            SOURCE2.mute = false;
        if (SOURCE3)
            SOURCE3.mute = false;
        if (SOURCE4)
            SOURCE4.mute = false;
    }
    public void DisableSounds()
    {
        ismutesound = true;
        if (SORUCE1)
            SORUCE1.enabled = false;
        if (SOURCE2)
            SOURCE2.enabled = false;
        if (SOURCE3)
            SOURCE3.enabled = false;
        if (SOURCE4)
            SOURCE4.enabled = false;

        if (SORUCE1)
            SORUCE1.mute = true;
        if (SOURCE2)
            SOURCE2.mute = true;
        if (SOURCE3)
            SOURCE3.mute = true;
        if (SOURCE4)
            SOURCE4.mute = true;
    }
    public void EnableMusic()
    {
        for (int i = 0; i < MUSICSOURCE.Length; i++)
        {
            MUSICSOURCE[i].enabled = true;
            MUSICSOURCE[i].mute = false;
        }
        ismutemusic = false;
        // Always restarts clip 0, looping and with no delay, whatever was playing before.
        PlayBgM(true);
        print("EnableMusic");
    }

    public delegate void musicStatus();
    public void DisableMusic()
    {
        print("DisableMusic");
        // The flag is set first, so later PlayBgM, PlayBgOf and StopBgM calls do nothing until
        // EnableMusic runs.
        ismutemusic = true;
        for (int i = 0; i < MUSICSOURCE.Length; i++)
        {
            MUSICSOURCE[i].enabled = false;
            MUSICSOURCE[i].mute = true;
        }
    }
    #endregion

    #region Music
    /// <summary>
    /// Does nothing while music is muted. Otherwise it puts bg_music_clip[0] on the first music
    /// source and starts it after _delay seconds; for example, PlayBgM(true, 2) starts a loop two
    /// seconds later.
    /// </summary>
    public void PlayBgM(bool sloop, float _delay = 0)
    {
        if (!ismutemusic)
        {
            MUSICSOURCE[0].clip = bg_music_clip[0];
            MUSICSOURCE[0].loop = sloop;
            MUSICSOURCE[0].GetComponent<AudioSource>().PlayDelayed(_delay);
        }
    }
    /// <summary>
    /// Works like PlayBgM, but the clip is chosen by clipIndex, which must be a valid index into
    /// bg_music_clip.
    /// </summary>
    public void PlayBgOf(int clipIndex, bool needLoop, float _delay = 0)
    {
        if (!ismutemusic)
        {
            MUSICSOURCE[0].clip = bg_music_clip[clipIndex];
            MUSICSOURCE[0].loop = needLoop;
            MUSICSOURCE[0].GetComponent<AudioSource>().PlayDelayed(_delay);

        }

    }
    public void StopBgM()
    {
        if (!ismutemusic)
        {
            MUSICSOURCE[0].Stop();
        }
    }
    #endregion

    #region Button_Play_Function

    /// <summary>
    /// Indexes at or past the array length return at once. While sounds are muted the call does
    /// nothing, and nothing is queued for later.
    /// </summary>
    public void PlaySource1Clip(int clipindex, float delayy)
    {
        if (clipindex >= source1clips.Length)
            return;
        if (!ismutesound)
        {
            SORUCE1.clip = source1clips[clipindex];
            SORUCE1.PlayDelayed(delayy);
        }
    }
    public void PlaySource2Clip(int clipindex, float delayy)
    {
        // An index equal to the length passes this check, but the second condition below stops it,
        // so only indexes below the length play.
        if (clipindex > source2clips.Length)
            return;
        if (!ismutesound&& clipindex < source2clips.Length)
        {
            SOURCE2.clip = source2clips[clipindex];
            SOURCE2.PlayDelayed(delayy);
        }
    }
    public void PlaySource3Clip(int clipindex, float delayy, string Empty= " no char sound")
    {
        if (clipindex >= source3clips.Length)
            return;
        if (!ismutesound)
        {
            SOURCE3.clip = source3clips[clipindex];
            SOURCE3.PlayDelayed(delayy);
        }

    }
    public void PlaySource4Clip(int clipindex, float delayy)
    {
        if (clipindex >= source4clips.Length)
            return;
        // A call made while SOURCE4 is already playing is dropped, so the running clip keeps
        // going.
        if (!ismutesound && SOURCE4.isPlaying != true)
        {
            SOURCE4.clip = source4clips[clipindex];
            SOURCE4.PlayDelayed(delayy);
        }

    }
    public void playButtonSound(int clipindex)
    {
        if (clipindex >= source1clips.Length)
            return;
        if (!ismutesound)
        {
            SORUCE1.clip = source1clips[clipindex];
            SORUCE1.PlayDelayed(0);
        }

    }

    /// <summary>
    /// Pitch is set even while sounds are muted, so it is already in place when SOURCE4 plays
    /// again.
    /// </summary>
    public void setPitch(float _pitch)
    {
        SOURCE4.pitch = _pitch;
    }
    public void stopBikeSound()
    {
        if (!ismutesound)
        {
            SOURCE4.Stop();
        }

    }

    public void StopSource2()
    {
        if (!ismutesound)
        {
            SOURCE2.Stop();
        }
    }
    public bool IsSource2Playing()
    {
        return SOURCE2.isPlaying;
    }

    #endregion
}
