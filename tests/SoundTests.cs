/*
 * Tests SoundEffectsPlayer as set up from SoundEffectsPlayerInitData: clips loaded by name, a
 * three-source limit, stop-all with priorities, volume limits, looping, mute and enable. Fresh
 * builds a player and returns its child AudioSources, so each test can look at playback time and
 * state directly. The player prints a "Sound" line for each clip it actually plays, and Printed
 * captures those lines to show whether a play went through.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests
{
    // A fresh player: its sources are sfx-button's, then sfx-pencil's.
    static SoundEffectsPlayer Fresh(SoundEffectsPlayerInitData data, out AudioSource[] sources)
    {
        GameObject go = new GameObject("sounds");
        SoundEffectsPlayer player = go.AddComponent<SoundEffectsPlayer>();
        // Init must run before the sources are gathered, since the sources appear under the object
        // only after it.
        player.Init(data);
        sources = go.GetComponentsInChildren<AudioSource>();
        return player;
    }

    [Fact]
    public void ThePlayerPlaysClipsFromResourcesByName()
    {
        World.Load(0);
        AudioSource[] sources;
        SoundEffectsPlayer player = Fresh(new SoundEffectsPlayerInitData(), out sources);
        Assert.Equal(new[] { "sfx-button", "sfx-pencil" }, System.Array.ConvertAll(sources, s => s.clip.name));
        Assert.Contains("Sound sfx-button pitch 1.00 volume 1.00", World.Printed(() => player.Play("sfx-button")));
        Assert.Contains("Sound sfx-pencil pitch 1.50", World.Printed(() => player.PlaySpecificPitch("sfx-pencil", 1.5f)));
        Assert.Contains("Sound sfx-pencil", World.Printed(() => player.PlayRandomAudio(new[] { "sfx-pencil" })));
        // The pitch is drawn from the 0.9 to 1.1 range given here.
        player.Play("sfx-button", true, true, 0.9f, 1.1f);
        Assert.InRange(sources[0].pitch, 0.9f, 1.1f);
        Assert.True(sources[0].isPlaying);
        player.Stop("sfx-button");
        Assert.False(sources[0].isPlaying);
    }

    [Fact]
    public void ALimitedSoundHasThreeSourcesAndRestartsTheFurthestAlong()
    {
        World.Load(0);
        var data = new SoundEffectsPlayerInitData();
        data.AddLimitedConcurrentSounds("sfx-pencil");
        AudioSource[] sources;
        SoundEffectsPlayer player = Fresh(data, out sources);
        // One button source plus three pencil sources.
        Assert.Equal(4, sources.Length);
        for (int i = 1; i <= 3; i++)
        {
            player.Play("sfx-pencil");
            // Two frames between plays let each started source advance, so sources[1] is furthest
            // along.
            World.Run(2);
        }
        Assert.True(sources[1].isPlaying && sources[2].isPlaying && sources[3].isPlaying);
        // A fourth play restarts sources[1], the one furthest along, at time 0 and leaves the
        // other two running.
        player.Play("sfx-pencil");
        Assert.Equal(0f, sources[1].time);
        Assert.True(sources[2].time > 0 && sources[3].time > 0);
    }

    [Fact]
    public void StopAllOnPlayStopsLowerPrioritiesAndIsBlockedByEqualOrHigher()
    {
        World.Load(0);
        var data = new SoundEffectsPlayerInitData { StopAllOnPlay = true };
        // Only the button's priority is raised to 1.
        data.AddChangedPriorities(new KeyValuePair<string, int>("sfx-button", 1));
        AudioSource[] sources;
        SoundEffectsPlayer player = Fresh(data, out sources);
        player.Play("sfx-pencil");
        Assert.True(sources[1].isPlaying);
        // The higher-priority button stops the pencil and plays.
        player.Play("sfx-button");
        Assert.False(sources[1].isPlaying);
        Assert.True(sources[0].isPlaying);
        // The pencil is lower than the button now playing, so it is blocked.
        player.Play("sfx-pencil");
        Assert.False(sources[1].isPlaying);
        World.Run(3);
        player.Play("sfx-button");
        // An equal priority blocks even the same sound from restarting, so its time keeps running.
        Assert.True(sources[0].time > 0);
    }

    [Fact]
    public void VolumesOverOneEnabledMuteAndLoopingFollowTheirRules()
    {
        World.Load(0);
        var data = new SoundEffectsPlayerInitData();
        data.AddChangedVolumes(new KeyValuePair<string, float>("sfx-button", 2f));
        AudioSource[] sources;
        SoundEffectsPlayer player = Fresh(data, out sources);
        // A volume of 2 is held at 1; the pencil's source starts at 0.5.
        Assert.Equal(1f, sources[0].volume);
        Assert.Equal(0.5f, sources[1].volume);

        // A looping sound that plays is not restarted.
        player.Play("sfx-pencil", true);
        World.Run(3);
        player.Play("sfx-pencil", true);
        Assert.True(sources[1].time > 0);
        World.Run(60);
        Assert.True(sources[1].isPlaying);

        // Mute leaves a playing sound running but makes new plays print nothing.
        player.Mute();
        Assert.True(sources[1].isPlaying);
        Assert.Equal("", World.Printed(() => player.Play("sfx-button")));
        player.Unmute();
        Assert.Contains("sfx-button", World.Printed(() => player.Play("sfx-button")));

        // Disabling the player stops the sounds that are playing and blocks new ones.
        player.Enabled = false;
        Assert.False(sources[1].isPlaying);
        Assert.Equal("", World.Printed(() => player.Play("sfx-button")));
    }
}
