/*
 * Collects setup options for a sound effects player: a stop-all flag, names of sounds with limited
 * concurrency, and per-name volume and priority overrides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundEffectsPlayerInitData
{
    public bool StopAllOnPlay;
    private List<string> LimitedConcurrentSounds = new List<string>();
    private Dictionary<string, float> ChangedVolumesSoundsList = new Dictionary<string, float>(); //[SfxName, NewSoundVolume]
    private Dictionary<string, int> ChangedPrioritiesSoundsList = new Dictionary<string, int>();  //[SfxName, NewSoundPriority]

    public SoundEffectsPlayerInitData()
    {
    }

    /// <summary>
    /// Returns the stored list itself, so later additions and changes made by callers are shared.
    /// </summary>
    public List<string> GetLimitedConcurrentSounds()
    {
        return LimitedConcurrentSounds;
    }

    public Dictionary<string, float> GetChangedVolumesSoundsList()
    {
        return ChangedVolumesSoundsList;
    }

    public Dictionary<string, int> GetChangedPrioritiesSoundsList()
    {
        return ChangedPrioritiesSoundsList;
    }

    public void AddLimitedConcurrentSounds(params string[] sounds)
    {
        // Names are appended as given, duplicates included.
        for (int i = 0; i < sounds.Length; i++)
            LimitedConcurrentSounds.Add(sounds[i]);
    }

    public void AddChangedVolumes(params KeyValuePair<string, float>[] keyValuePairs)
    {
        // Dictionary.Add throws on a name already present, even one added by an earlier call;
        // pairs before it stay added.
        for (int i = 0; i < keyValuePairs.Length; i++)
            ChangedVolumesSoundsList.Add(keyValuePairs[i].Key, keyValuePairs[i].Value);
    }

    public void AddChangedPriorities(params KeyValuePair<string, int>[] keyValuePairs)
    {
        // The same duplicate rule applies as for the volume overrides.
        for (int i = 0; i < keyValuePairs.Length; i++)
            ChangedPrioritiesSoundsList.Add(keyValuePairs[i].Key, keyValuePairs[i].Value);
    }
}
