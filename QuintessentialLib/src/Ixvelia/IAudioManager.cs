/*
 * Contract for sounds looked up by name: one-shot plays, looped plays kept under a separate
 * instance name that can be paused, resumed and removed, and positional plays for one or several
 * listeners, all under one shared volume.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace Ixvelia
{
    /// <summary>
    /// The service that AudioManager registers itself as.
    /// </summary>
    public interface IAudioManager
    {
        float Volume { get; set; }
        void AddSoundEffect(String effectName, SoundEffect soundEffect);
        void RemoveSoundEffect(String effectName);
        void PlaySoundEffect(String effectName);
        /// <summary>
        /// The effect name picks the sound; the instance name is the key that the pause, resume and
        /// remove calls below take.
        /// </summary>
        void PlayLoopedSoundEffect(String effectName, String instanceName);
        void PauseLoopedSound(String instanceName);
        void ResumeLoopedSound(String instanceName);
        void RemoveLoopedSound(String instanceName);
        void PlaySoundEffect3D(String effectName, AudioListener listener, AudioEmitter emitter);
        void PlaySoundEffect3D(String effectName, AudioListener[] listeners, AudioEmitter emitter);
        SoundEffect GetSoundEffect(string effect);
        SoundEffectInstance CreateInstance(string instance);
    }
}
