using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One sound channel, playing through the AudioSource on its object at its own volume times the
/// saved volume of its type.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioSourceController : MonoBehaviour {
    public enum SOUND_TYPE {SFX, BMG}

    public SOUND_TYPE type;
    public string audioTag;
    public float volume = 1;

    private static List<AudioSourceController> controllers = new List<AudioSourceController>();

    private AudioSource source {
        get {
            return GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Music: the volume given becomes this channel's own volume.
    /// </summary>
    public void Play(AudioClip clip, bool loop, float volume){
        this.volume = volume;
        Play(clip, loop);
    }

    /// <summary>
    /// Effects: the channel keeps the volume set on it; soundRange is how far a positional sound
    /// reaches.
    /// </summary>
    public void Play(AudioClip clip, bool loop, bool positional, float soundRange){
        source.maxDistance = soundRange;
        Play(clip, loop);
    }

    private void Play(AudioClip clip, bool loop){
        if(!controllers.Contains(this)){
            controllers.Add(this);
        }
        source.clip = clip;
        source.loop = loop;
        ApplyVolume();
        source.Play();
    }

    public void Stop(){
        source.Stop();
    }

    public bool IsPlaying(){
        return source.isPlaying;
    }

    private void ApplyVolume(){
        float saved = type == SOUND_TYPE.SFX ? Save.Instance().GetSFXValue() : Save.Instance().GetBGMValue();
        source.volume = volume * saved;
    }

    /// <summary>
    /// Reapplies the saved volume of each type to every live channel, after the options change it.
    /// </summary>
    public static void UpdateVolume(){
        for(int i = controllers.Count - 1; i >= 0; i--){
            if(controllers[i] == null){
                controllers.RemoveAt(i);
            }else{
                controllers[i].ApplyVolume();
            }
        }
    }
}
