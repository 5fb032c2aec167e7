using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// One ambient sound: its channel, and the random delay before the channel plays again after it.
/// </summary>
public class AudioData : ScriptableObject
{
    [SoundGroup]
    public string Sound;
    public int ChannelId;
    public float MinDelay = 5;
    public float MaxDelay = 10;
    public bool StartImmediately = false;
}
