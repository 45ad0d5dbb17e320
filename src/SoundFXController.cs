using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundFXController : MonoBehaviour {
    /// <summary>
    /// Only set in Start, so calls before then see null.
    /// </summary>
    public static SoundFXController s;
    private AudioSource source;

    public bool soundEnabled;

    // Start is called before the first frame update
    void Start() {
        s = this;
        source = GetComponent<AudioSource>();
        // Read once at Start; later setting changes need soundEnabled set directly.
        soundEnabled = Storage.st.pd.sound_on;
    }

    public void PlaySound(AudioClip sfx) {
        if (soundEnabled) {
            // Volume and pitch persist on the source, so reset to 1 or a previous call's values
            // would carry over.
            ResetCheck();
            source.PlayOneShot(sfx);
        }
    }
    public void PlaySound(AudioClip sfx, float volume, float pitch) {
        if (soundEnabled) {
            ResetCheck();
            source.volume = volume;
            source.pitch = pitch;
            source.PlayOneShot(sfx);
        }
    }
    /// <summary>
    /// Plays even when sound is off, unlike PlaySound.
    /// </summary>
    public void PlaySoundRepeat(AudioClip sfx) {
        ResetCheck();
        source.loop = true;
        source.clip = sfx;
        source.Play();
    }
    public void StopSounds() {
        source.Stop();
        source.loop = false;
        source.clip = null;
    }
    public void ResetCheck() {
        source.volume = 1;
        source.pitch = 1;
    }

    public void PlaySoundBeforeLevelLoad(AudioClip sfx, string scene_name, float wait_time) {
        StartCoroutine(PlaySoundBeforeLevelLoadCO(sfx, scene_name, wait_time));
    }
    public IEnumerator PlaySoundBeforeLevelLoadCO(AudioClip sfx, string scene_name, float wait_time) {
        PlaySound(sfx);
        // Waits wait_time seconds of real time, whatever else this source plays, so a looping clip
        // cannot hold the load and the delay also runs while sound is off.
        yield return new WaitForSecondsRealtime(wait_time);
        Controller.c.LoadLevel(scene_name);
    }
}
