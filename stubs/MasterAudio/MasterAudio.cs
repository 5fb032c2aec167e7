// Stand-in for the MasterAudio asset-store plug-in (DarkTonic.MasterAudio): no sound is played. Each
// group has VoicesPerGroup voices; a voice plays for ClipLength seconds of real time, and what is playing
// is kept in Playing for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : Attribute { }

    public delegate void SoundFinishedEventHandler();

    /// <summary>One voice of a group.</summary>
    public class SoundGroupVariation
    {
        public string GroupName;
        internal float EndsAt;

        /// <summary>Fires once, when the voice ends.</summary>
        public event SoundFinishedEventHandler SoundFinished;

        internal void Stop()
        {
            MasterAudio.Playing.Remove(this);
            SoundFinishedEventHandler finished = SoundFinished;
            SoundFinished = null;
            if (finished != null) finished();
        }
    }

    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation;
    }

    public class MasterAudio : MonoBehaviour
    {
        private static MasterAudio _instance;
        public static readonly List<SoundGroupVariation> Playing = new List<SoundGroupVariation>();
        public static float MasterVolumeLevel = 1;

        public int VoicesPerGroup = 1;
        public float ClipLength = 1;

        void Awake() { _instance = this; }

        void Update()
        {
            foreach (SoundGroupVariation voice in Playing.Where(v => Time.unscaledTime >= v.EndsAt).ToArray())
                voice.Stop();
        }

        public static void PlaySoundAndForget(string sType) { PlaySound(sType); }

        /// <summary>Null when the group has no free voice.</summary>
        public static PlaySoundResult PlaySound(string sType)
        {
            if (_instance == null || string.IsNullOrEmpty(sType) || Playing.Count(v => v.GroupName == sType) >= _instance.VoicesPerGroup)
                return null;
            var voice = new SoundGroupVariation { GroupName = sType, EndsAt = Time.unscaledTime + _instance.ClipLength };
            Playing.Add(voice);
            return new PlaySoundResult { ActingVariation = voice };
        }

        public static void StopAllOfSound(string sType)
        {
            foreach (SoundGroupVariation voice in Playing.Where(v => v.GroupName == sType).ToArray())
                voice.Stop();
        }

        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            foreach (SoundGroupVariation voice in Playing.Where(v => v.GroupName == sType))
                voice.EndsAt = Math.Min(voice.EndsAt, Time.unscaledTime + fadeTime);
        }
    }
}
