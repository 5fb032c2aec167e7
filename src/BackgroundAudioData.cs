using UnityEngine;

/// <summary>
/// The ambient sounds of a hole. Entries whose audio shares a ChannelId share one channel, which picks
/// among them by Weighting.
/// </summary>
public class BackgroundAudioData : ScriptableObject
{
    [System.Serializable]
    public class AudioDataEntry
    {
        public AudioData Audio;
        public int Weighting = 1;
    }

    public AudioDataEntry[] Entries;
}
