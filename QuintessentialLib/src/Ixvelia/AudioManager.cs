/*
 * Keeps named SoundEffect assets and plays them as one-shot, looped or 3D positioned instances,
 * registering itself as the game's IAudioManager service when constructed. One-shot and 3D
 * instances go into a shared list that Update sweeps each frame, disposing and dropping those that
 * have stopped. Looped instances are kept apart under caller-chosen names and live until
 * RemoveLoopedSound or a replacing PlayLoopedSoundEffect disposes them. All three collections are
 * created in Initialize, so nothing may be added or played before the component has been
 * initialized.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;

namespace Ixvelia
{
    public class AudioManager : GameComponent, IAudioManager
    {
        #region Types of audio player
        /// <summary>
        /// Loaded effects keyed by name; every play call creates a fresh instance from one of
        /// these.
        /// </summary>
        private Dictionary<string, SoundEffect> _soundEffects;
        /// <summary>
        /// Looped instances keyed by the caller's instance name, not the effect name, so one effect
        /// can loop under several names at once.
        /// </summary>
        private Dictionary<string, SoundEffectInstance> _loopedSounds;
        #endregion
        #region A list of the current sound effects being played
        /// <summary>
        /// One-shot and 3D instances still held by this component until Update disposes them after
        /// they stop.
        /// </summary>
        private List<SoundEffectInstance> _currentEffects;
        #endregion
        #region - Volume ----------------------
        private float _volume;
        public float Volume
        {
            get { return _volume; }
            // Clamps to 0..1 and writes the same value to SoundEffect.MasterVolume, so it sets the
            // volume of every sound effect in the game, not just ones played here; for example 1.4
            // becomes 1.
            set { SoundEffect.MasterVolume = _volume = MathHelper.Clamp(value, 0f, 1f); }
        }
        #endregion
        #region - Constructor -----------------
        public AudioManager(Game game)
            : base(game)
        {
            // Registering in the constructor lets other components look the manager up through
            // Game.Services by its interface.
            game.Services.AddService(typeof(IAudioManager), this);
            // Starts silent: through the setter this also sets the master volume to 0 until a
            // caller raises it.
            Volume = 0f;
        }
        #endregion
        #region - Initialize ------------------
        public override void Initialize()
        {
            _soundEffects = new Dictionary<string, SoundEffect>();
            _currentEffects = new List<SoundEffectInstance>();
            _loopedSounds = new Dictionary<string, SoundEffectInstance>();
            base.Initialize();
        }
        #endregion
        #region - Logic -----------------------
        public override void Update(GameTime gameTime)
        {
            // Disposal and removal are split into two passes because a foreach over the list
            // cannot remove items from it.
            foreach (SoundEffectInstance sound in _currentEffects)
                if (sound.State == SoundState.Stopped)
                    sound.Dispose();           

            // Walking backwards keeps RemoveAt from shifting the indices still to be checked; with
            // three items where index 1 is disposed, i goes 2, 1 (removed), 0 without skipping
            // any.
            for (int i = _currentEffects.Count - 1; i > -1; i--)
                if (_currentEffects[i].IsDisposed == true)
                    _currentEffects.RemoveAt(i);

            base.Update(gameTime);
        }
        #endregion

        #region Stuff I can do
        #region - Sound Effect ----------------
    
        public void AddSoundEffect(String effectName, SoundEffect soundEffect)
        {
            // Reusing a name disposes the previous SoundEffect before storing the new one in its
            // place.
            if (_soundEffects.ContainsKey(effectName) == true)
            {
                _soundEffects[effectName].Dispose();
                _soundEffects[effectName] = soundEffect;
            }
            else
                _soundEffects.Add(effectName, soundEffect);
        }

        public void RemoveSoundEffect(String effectName)
        {
            // Unknown names are ignored, and the removed SoundEffect is not disposed here.
            if (_soundEffects.ContainsKey(effectName) == true)
                _soundEffects.Remove(effectName);
        }

        public void PlaySoundEffect(String effectName)
        {
            // Unknown effect names play nothing and raise no error.
            if (_soundEffects.ContainsKey(effectName) == true)
            {
                SoundEffectInstance sound = _soundEffects[effectName].CreateInstance();
                // Added to the tracked list so Update can dispose it once it has stopped.
                _currentEffects.Add(sound);
                sound.Play();
            }

            
        }
        #endregion
        #region - Looped Sounds ---------------
        public void PlayLoopedSoundEffect(String effectName, String instanceName)
        {
            // A new instance name gets a fresh looped instance; if the name is already in use, the
            // branch below stops and disposes the old instance and puts a new one in its place, so
            // calling again restarts the loop, possibly with a different effect.
            if (_soundEffects.ContainsKey(effectName) == true && _loopedSounds.ContainsKey(instanceName) == false)
            {
                SoundEffectInstance sound = _soundEffects[effectName].CreateInstance();
                sound.IsLooped = true;
                _loopedSounds.Add(instanceName, sound);
                sound.Play();
            }
            else if (_soundEffects.ContainsKey(effectName) == true && _loopedSounds.ContainsKey(instanceName) == true)
            {
                // Only a playing instance is stopped before disposal; a paused or stopped one is
                // disposed directly.
                if (_loopedSounds[instanceName].State == SoundState.Playing)
                    _loopedSounds[instanceName].Stop();
                _loopedSounds[instanceName].Dispose();
                _loopedSounds[instanceName] = _soundEffects[effectName].CreateInstance();
                _loopedSounds[instanceName].IsLooped = true; 
                _loopedSounds[instanceName].Play();
            }
        }

        public void PauseLoopedSound(String instanceName)
        {
            // Pausing acts only on a playing instance, and resuming below only on a paused one, so
            // repeated or mismatched calls do nothing.
            if (_loopedSounds.ContainsKey(instanceName) == true && _loopedSounds[instanceName].State == SoundState.Playing)
                _loopedSounds[instanceName].Pause();
        }

        public void ResumeLoopedSound(String instanceName)
        {
            if (_loopedSounds.ContainsKey(instanceName) == true && _loopedSounds[instanceName].State == SoundState.Paused)
                _loopedSounds[instanceName].Resume();
        }

        public void RemoveLoopedSound(String instanceName)
        {
            if (_loopedSounds.ContainsKey(instanceName) == true)
            {
                // The name is freed after disposal, so a later PlayLoopedSoundEffect with it
                // starts a new loop.
                if(_loopedSounds[instanceName].State == SoundState.Playing)
                    _loopedSounds[instanceName].Stop();
                _loopedSounds[instanceName].Dispose();
                _loopedSounds.Remove(instanceName);
            }
        }
        #endregion
        #region - Sound Effect 3D -------------
        /// <summary>
        /// These 3D instances are tracked like PlaySoundEffect's, so Update disposes them once they
        /// stop.
        /// </summary>
        public void PlaySoundEffect3D(String effectName, AudioListener listener, AudioEmitter emitter)
        {
            if (_soundEffects.ContainsKey(effectName) == true)
            {
                SoundEffectInstance sound = _soundEffects[effectName].CreateInstance();
                // The 3D positioning is applied before Play, so the instance starts already
                // positioned.
                sound.Apply3D(listener, emitter);
                _currentEffects.Add(sound);
                sound.Play();
            }
        }

        /// <summary>
        /// Same as the single-listener overload, but Apply3D places the emitter against every
        /// listener in the array.
        /// </summary>
        public void PlaySoundEffect3D(String effectName, AudioListener[] listeners, AudioEmitter emitter)
        {
            if (_soundEffects.ContainsKey(effectName) == true)
            {
                SoundEffectInstance sound = _soundEffects[effectName].CreateInstance();
                sound.Apply3D(listeners, emitter);
                _currentEffects.Add(sound);
                sound.Play();
            }
        } 
        #endregion
        #region - Get Sound effect ------------
        public SoundEffect GetSoundEffect(string effect)
        {
            // Returns null for an unknown name rather than throwing.
            if (_soundEffects.ContainsKey(effect))            
                return _soundEffects[effect];            
            else
            return null;
        }

        /// <summary>
        /// The returned instance is not added to the tracked list, so Update never disposes it and
        /// the caller owns it; null is returned for an unknown name.
        /// </summary>
        public SoundEffectInstance CreateInstance(string instance)
        {
            if (_soundEffects.ContainsKey(instance))
                return _soundEffects[instance].CreateInstance();
            else
                return null;
        }

        #endregion
        #endregion
    }
}
