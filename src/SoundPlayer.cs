/*
 * Plays sound effects and looping tracks using clips loaded from Resources/Sounds into a
 * name-keyed dictionary, so only clips whose names match a loaded asset are played. Each one-shot
 * gets a temporary child object. A loop plays on the shared loopSoundSource when no postfix is
 * given, or otherwise on a child object stored under its postfix, which StopLoopSound destroys.
 * PlayLoopSound stores a delayed loop, and Update starts it when its countdown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Named loop objects are keyed by postfix, and SortedList.Add throws if the postfix is already
    /// present, so a named loop must be stopped before it is started again.
    /// </summary>
    SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;

    public AudioSource[] sources;

    bool isSoundMuted;

    float delayedLoopPlay;
    float delayedPlay;

    AudioClip delayedLoopClip;
    AudioClip delayedClip;

    bool canStop;

    void Awake()
    {
        Instance = this;
        GetAllSounds();
    }

    void Start()
    {

    }

    void Update()
    {
        // canStop marks a pending delayed loop, and StopLoopSound with no postfix clears it, which
        // cancels the countdown. When the countdown expires, the clip goes to the shared loop
        // source because the call passes no postfix.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;
            if (delayedLoopPlay <= 0)
            {
                delayedLoopPlay = 0;
                PlayLoopSound(delayedLoopClip, 0);
            }
        }
    }

    void GetAllSounds()
    {
        Object[] soundsFromResources = Resources.LoadAll("Sounds");
        if (soundsFromResources.Length > 0)
        {
            foreach (Object c in soundsFromResources)
            {
                // Each asset in the folder is cast to AudioClip and added by name, so a non-clip
                // asset or a repeated name throws here.
                AudioClip target = (AudioClip)c;
                sounds.Add(target.name, target);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            // Only the name is checked against the loaded set, and the clip that was passed in is
            // the one played.
            if (sounds.ContainsKey(clip.name))
            {
                CreateOneShotObject(clip, clip.name);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateOneShotObject(AudioClip clip, string postfix)
    {
        GameObject target = new GameObject();
        target.transform.parent = transform;

        AudioSource source = target.AddComponent<AudioSource>();
        target.name = "OneShotObject_" + postfix;
        source.PlayOneShot(clip);

        // Destroying the object after clip.length removes it once the one-shot has finished.
        Destroy(target, clip.length);
    }
    public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                if (delay == 0)
                {
                    if (postfix == string.Empty)
                    {
                        // If the shared loop is already playing, it is left alone, so a call with
                        // another clip has no effect until StopLoopSound runs.
                        if (!loopSoundSource.isPlaying)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                    {
                        CreateLoopObject(clip, postfix);
                    }
                }
                else
                {
                    // A delayed request overwrites any earlier pending one and ignores postfix.
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateLoopObject(AudioClip clip, string postfix)
    {
        GameObject target = new GameObject();
        target.transform.parent = transform;

        AudioSource source = target.AddComponent<AudioSource>();
        target.name = "LoopSoundObject_" + postfix;
        source.clip = sounds[clip.name];
        source.loop = true;
        source.Play();

        loopObjectsList.Add(postfix, target);
    }

    public void StopLoopSound(string postfix = "")
    {
        if (postfix == string.Empty)
        {
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            loopSoundSource.clip = null;

            StopDelayedSound();

        }
        else
        {
            if (loopObjectsList.ContainsKey(postfix))
            {
                Destroy(loopObjectsList[postfix].gameObject);
                loopObjectsList.Remove(postfix);
            }
        }
    }

    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;

            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    public void MuteSounds(bool isMuted)
    {
        // Only the AudioSources listed in sources are muted, and one-shot and named loop objects
        // created at runtime are not touched.
        foreach (AudioSource item in sources)
        {
            item.mute = isMuted;
        }
    }

    public void SetLoopPitch(float value)
    {
        loopSoundSource.pitch = value;
    }

    public void SetLoopVolume(float value)
    {
        loopSoundSource.volume = value;
        // Volume is applied to the shared loop and to every named loop object, whereas
        // SetLoopPitch changes only the shared loop.
        if (loopObjectsList.Count>0)
        {
            foreach (GameObject item in loopObjectsList.Values)
            {
                item.GetComponent<AudioSource>().volume = value;
            }
        }
    }

}
