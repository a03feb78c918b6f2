/*
 * Keeps the effects and music switches in PlayerPrefs, where a missing key counts as on and any
 * value but 1 as off. Setting the music switch starts or stops the source at once, while the
 * effects switch only gates PlayBtnClick's one-shot on that same source.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

    public AudioSource music;
    public AudioClip btnClick;

    public bool FXEnabled
    {
        get { return PlayerPrefs.GetInt("FXEnabled", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("FXEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool MusicEnabled
    {
        get { return PlayerPrefs.GetInt("MusicEnabled", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
            PlayerPrefs.Save();

            if (value)
                music.Play();
            else
                music.Stop();
        }
    }

    void Start()
    {
        if (MusicEnabled)
            music.Play();
    }

    public void PlayBtnClick()
    {
        if (FXEnabled)
            music.PlayOneShot(btnClick);
    }
}
