/*
 * Global sound-effect player: a static constructor creates its own persistent GameObject, and Init
 * must run before playback to load every clip under the SoundEffects resource folder into
 * AudioSources keyed by clip name. Volumes, priorities and concurrency limits come from the init
 * data. Play calls then take one of four paths: priority-based stop-all, a single looping source,
 * a pool of three sources for limited sounds, or PlayOneShot. Enabled gates playback, and turning
 * it off stops everything first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundEffectsPlayer : MonoBehaviour
{

    private static readonly string DIR = "SoundEffects";
    public static SoundEffectsPlayer Instance { get; private set; }

    private const int LIMITED_CONCURRENT_SOUNDS_LIMIT = 3;
    private Dictionary<string, List<AudioSource>> mAudioSources = new Dictionary<string, List<AudioSource>>();
    private Dictionary<string, float> mVolumes = new Dictionary<string, float>();
    private Dictionary<string, int> mPriorities = new Dictionary<string, int>();
    private bool mInitialized;
    private bool mStopAllOnPlay;
    private List<string> mLimitedConcurrentSounds;
    private const float DEFAULT_VOLUME = 1f;
    private const int DEFAULT_PRIORITY = 0;

    private bool _enabled = true;
    public bool Enabled
    {
        get { return _enabled; }
        set
        {
            // StopAll runs before _enabled changes, because StopAll and Stop do nothing once
            // disabled.
            if (!value)
            {
                StopAll();
            }
            _enabled = value;
        }
    }

    /// <summary>
    /// Runs on first use of the type, so Instance exists without being placed in a scene.
    /// </summary>
    static SoundEffectsPlayer()
    {
        Instance = new GameObject("SoundEffectsPlayer").AddComponent<SoundEffectsPlayer>();
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Init(SoundEffectsPlayerInitData initData)
    {
        mStopAllOnPlay = initData.StopAllOnPlay;
        UnityEngine.Object[] soundEffects = Resources.LoadAll(DIR);
        AudioClip[] audioClips = soundEffects.Select((obj) => obj as AudioClip).ToArray();

        audioClips.ForEach((clip) =>
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            // Add throws if two clips share a name, since keys are clip names.
            mAudioSources.Add(clip.name, new List<AudioSource> { source });
            mVolumes[clip.name] = DEFAULT_VOLUME;
            mPriorities[clip.name] = DEFAULT_PRIORITY;
        });

        // Workaround for volumes that will be higher than 1 in Unity inspector
        float globalVolumeDivisor = 1f;
        Dictionary<string, float> changedVolumesSoundsList = initData.GetChangedVolumesSoundsList();
        // Ends with the largest volume above 1 as the divisor: with overrides 1.5 and 2 it is 2,
        // so a sound set to 2 plays at 1 and one at the default 1 plays at 0.5.
        for (int i = 0; i < changedVolumesSoundsList.Count; i++)
        {
            if (changedVolumesSoundsList.ElementAt(i).Value.CompareTo(globalVolumeDivisor) > 0)
            {
                Debug.LogWarning("Setting a sound volume higher than 1 in Unity will make the overall volume of the game lower. Ask the sound engineer to raise the volume of the audio file itself.");
                globalVolumeDivisor = changedVolumesSoundsList.ElementAt(i).Value;
            }
        }

        changedVolumesSoundsList.ForEach((changedVolume) =>
        {
            mVolumes[changedVolume.Key] = changedVolume.Value;
        });

        initData.GetChangedPrioritiesSoundsList().ForEach(changedPriority =>
        {
            mPriorities[changedPriority.Key] = changedPriority.Value;
        });

        mLimitedConcurrentSounds = initData.GetLimitedConcurrentSounds();
        mLimitedConcurrentSounds.ForEach(limitedSounds =>
        {
            // Adds two sources to the existing one, giving LIMITED_CONCURRENT_SOUNDS_LIMIT sources
            // per limited key; the key must already be a loaded clip name or the lookup throws.
            for (int i = 0; i < LIMITED_CONCURRENT_SOUNDS_LIMIT - 1; i++)
            {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.clip = mAudioSources[limitedSounds][0].clip;
                mAudioSources[limitedSounds].Add(source);

            }
        });

        // The divisor applies to all sources, including those left at the default volume.
        mAudioSources.ForEach(kvp =>
        {
            kvp.Value.ForEach(source =>
            {
                source.volume = mVolumes[kvp.Key] / globalVolumeDivisor;
            });
        });

        mInitialized = true;
    }

    public void Play(string key, bool loop = false, bool randomizePitch = false, float minRandomizePitchValue = 0.9f, float maxRandomizePitchValue = 1.1f)
    {
        if (Enabled)
        {
            float pitch = 1f;
            if (randomizePitch)
            {
                pitch = UnityEngine.Random.Range(minRandomizePitchValue, maxRandomizePitchValue);
            }

            InternalPlay(key, loop, pitch);
        }
    }

    public void PlayRandomAudio(string[] possibleKeys, bool loop = false, bool randomizePitch = false, float minRandomizePitchValue = 0.9f, float maxRandomizePitchValue = 1.1f)
    {
        if (Enabled)
        {
            // Random.Range with ints excludes the upper bound, so every key can be picked; an
            // empty array leaves no valid index.
            int randomIndex = UnityEngine.Random.Range(0, possibleKeys.Length);
            string key = possibleKeys[randomIndex];

            Play(key, loop, randomizePitch, minRandomizePitchValue, maxRandomizePitchValue);
        }
    }

    public void PlaySpecificPitch(string key, float pitch, bool loop = false)
    {
        if (Enabled)
        {
            InternalPlay(key, loop, pitch);
        }
    }

    private void InternalPlay(string key, bool loop, float pitch)
    {
        RunAssertions(key);

        // Loop and pitch are set on every source of the key, including pool copies.
        mAudioSources[key].ForEach(source =>
        {
            source.loop = loop;
        });

        mAudioSources[key].ForEach(source =>
        {
            source.pitch = pitch;
        });

        if (mStopAllOnPlay)
        {
            // Each playing sound of lower priority is stopped; one of equal or higher priority,
            // including this key itself if already playing, blocks the new sound. Example: a sound
            // of priority 2 is playing and the new one has priority 1, so nothing starts. Stops
            // made earlier in the loop stand even when a later sound blocks.
            bool shouldPlay = true;
            mAudioSources.ForEach(kvp =>
            {
                if (kvp.Value[0].isPlaying)
                {
                    // If the sound that is currently playing has a higher priority
                    // than the sound to be played, we shouldn't stop it
                    if (mPriorities[kvp.Key] < mPriorities[key])
                    {
                        kvp.Value[0].Stop();
                    } else
                    {
                        // If the sound currently being played has a higher priority than
                        // the sound to be played, we shouldn't play the sound
                        shouldPlay = false;
                    }
                }
            });

            if (shouldPlay)
            {
                mAudioSources[key][0].Play();
            }
        }
        else if (loop)
        {
            // A looping sound already playing is left running, so repeated calls do not restart
            // it.
            if (!mAudioSources[key][0].isPlaying)
            {
                mAudioSources[key][0].Play();
            }
        }
        else if (mLimitedConcurrentSounds.Contains(key))
        {
            // Plays the first idle source of the pool; if all three are busy, restarts the one
            // furthest into its clip. Example: times 0.2, 1.5 and 0.8, all playing, restart index
            // 1.
            bool played = false;
            float longestDuration = 0f;
            int longestDurationIndex = 0;
            for (int i = 0; i < LIMITED_CONCURRENT_SOUNDS_LIMIT; i++)
            {
                if (mAudioSources[key][i].time > longestDuration)
                {
                    longestDuration = mAudioSources[key][i].time;
                    longestDurationIndex = i;
                }
                if (!mAudioSources[key][i].isPlaying)
                {
                    mAudioSources[key][i].Play();
                    played = true;
                    break;
                }
            }
            if (!played)
            {
                mAudioSources[key][longestDurationIndex].Play();
            }
        }
        else
        {
            // PlayOneShot lets copies overlap on the one source, using its volume and pitch.
            mAudioSources[key][0].PlayOneShot(mAudioSources[key][0].clip);
        }
    }

    public void Stop(string key)
    {
        if (Enabled)
        {
            RunAssertions(key);

            mAudioSources[key].ForEach(source =>
            {
                source.Stop();
            });
        }
    }

    private void StopAll()
    {
        if (Enabled)
        {
            mAudioSources.ForEach((kvp) =>
            {
                Stop(kvp.Key);
            });
        }
    }

    private void RunAssertions(string key)
    {
    }

    public void Mute()
    {
        // Only flips the flag, unlike setting Enabled to false, so sounds already playing keep
        // going.
        _enabled = false;
    }

    public void Unmute()
    {
        _enabled = true;
    }
}
