/*
 * Exercises scene components in a loaded hole: weighted ambient audio, shadow redraws on flag
 * changes, and render queue assignment. The tests advance time in 0.05-second frames through
 * Host.Frame and read playing voices from MasterAudio. The ambient test writes BackgroundAudio on
 * shared course holes and clears it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DynamicShadowProjector;
using UnityEngine;
using Xunit;

public class SceneObjectTests
{
    /// <summary>
    /// Maps each (name, weight) pair to an entry through the shared Sounds table; a name not in the
    /// table throws from the dictionary indexer.
    /// </summary>
    private static BackgroundAudioData Ambience(params (string sound, int weight)[] entries)
    {
        BackgroundAudioData data = ScriptableObject.CreateInstance<BackgroundAudioData>();
        data.Entries = entries.Select(entry => new BackgroundAudioData.AudioDataEntry { Audio = Sounds[entry.sound], Weighting = entry.weight }).ToArray();
        return data;
    }

    /// <summary>
    /// Four sounds on channel 1 with zero delay and StartImmediately set, so a picked sound starts
    /// without waiting.
    /// </summary>
    private static readonly Dictionary<string, AudioData> Sounds = new[] { "Wind", "Birds", "Rain", "Frogs" }.ToDictionary(name => name, name =>
    {
        AudioData audio = ScriptableObject.CreateInstance<AudioData>();
        audio.Sound = name;
        audio.ChannelId = 1;
        audio.MinDelay = audio.MaxDelay = 0;
        audio.StartImmediately = true;
        return audio;
    });

    /// <summary>
    /// Steps frames of 0.05 seconds until the given time has passed, about 400 frames for 20
    /// seconds, and collects every one of the four sounds heard in any frame.
    /// </summary>
    private static HashSet<string> Listen(float seconds)
    {
        HashSet<string> heard = new HashSet<string>();
        for (float t = 0; t < seconds; t += 0.05F)
        {
            Host.Frame(0.05F);
            heard.UnionWith(MasterAudio.Playing.Select(voice => voice.GroupName).Where(Sounds.ContainsKey));
        }
        return heard;
    }

    [Fact]
    public void AmbientChannelPicksByWeightAndKeepsOnlyTheNewHolesEntries()
    {
        // A fixed seed makes the weighted picks repeat from run to run.
        Random.InitState(7);
        Game.Course.Holes[0].BackgroundAudio = Ambience(("Wind", 0), ("Birds", 1), ("Rain", 1));
        Game.Course.Holes[1].BackgroundAudio = Ambience(("Birds", 1), ("Frogs", 1));
        try
        {
            Game.Load(Game.Course.Holes[0].Scene);
            // Wind has weight 0, so only Birds and Rain are expected to play.
            Assert.Equal(new[] { "Birds", "Rain" }, Listen(20).OrderBy(name => name));

            // Birds plays on into the next hole, so its channel is kept.
            while (!MasterAudio.Playing.Any(voice => voice.GroupName == "Birds"))
                Host.Frame(0.05F);
            Game.Load(Game.Course.Holes[1].Scene);
            // The first hole's Rain is no longer heard, only the new hole's Birds and Frogs.
            Assert.Equal(new[] { "Birds", "Frogs" }, Listen(20).OrderBy(name => name));
        }
        finally
        {
            Game.Course.Holes[0].BackgroundAudio = Game.Course.Holes[1].BackgroundAudio = null;
        }
    }

    [Fact]
    public void FlagToggleRedrawsShadowsForOneFrame()
    {
        Game.Load(Game.Course.Holes[0].Scene);
        // The shadow target starts fully disabled so the redraw shows as it turning on.
        DrawTargetObject shadow = Host.Create<DrawTargetObject>("Shadow", target => target.enabled = target.ShadowRenderer.enabled = false);

        GameScene.Instance.SetFlagActive(false);
        Assert.False(Game.Cup.FlagPole.activeSelf);
        // Hiding the flag switches the target and its renderer on and marks the command buffer
        // dirty; one frame later both are off again.
        Assert.True(shadow.CommandBufferDirty && shadow.enabled && shadow.ShadowRenderer.enabled);
        Host.Frame();
        Assert.False(shadow.enabled || shadow.ShadowRenderer.enabled);

        // No flag changes, so no redraw.
        GameScene.Instance.SetFlagActive(false);
        Assert.False(shadow.enabled);
        GameScene.Instance.SetFlagActive(true);
        Assert.True(Game.Cup.FlagPole.activeSelf);
        Host.Frame();
    }

    [Fact]
    public void RenderQueuesGoToSharedMaterialsOrToTheRenderersOwnCopies()
    {
        Material particle = new Material(), first = new Material(), surplus = new Material(), masked = new Material();
        Host.Create<SetAlwaysVisibleRenderQueue>("Particles", c =>
        {
            c.gameObject.AddComponent<ParticleSystem>();
            c.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { particle };
        });
        Host.Create<SetAlwaysVisibleRenderQueue>("Mesh", c => c.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { first, surplus });
        // The particle material and the mesh's first material get queue 0 on the shared materials
        // themselves; the second mesh material stays at 2000.
        Assert.Equal(new[] { 0, 0, 2000 }, new[] { particle.renderQueue, first.renderQueue, surplus.renderQueue });

        SetDepthMaskRenderQueue mask = Host.Create<SetDepthMaskRenderQueue>("Mask", c => c.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { masked });
        Assert.Equal(3000, mask.GetComponent<Renderer>().sharedMaterials[0].renderQueue);
        // The renderer now holds a copy with queue 3000 while the original keeps 2000, the value
        // an untouched material reports here.
        Assert.Equal(2000, masked.renderQueue);
    }
}
