/*
 * Tests the audio service that the started game registers and the card tools' XML serializer. The
 * audio tests use reflection to reach the manager's private collections, so they see the same
 * objects the manager edits. They wait for real playback to stop before calling Update. The
 * serializer test reads the content source, writes it under the temporary home and reads it back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CardCreator;
using Ixvelia;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Quintessential.Tests
{
    /// <summary>
    /// The IAudioManager service as Game1 registers it.
    /// </summary>
    public class AudioManagerTests : GameTest
    {
        private IAudioManager Audio => (IAudioManager)Game.Services.GetService(typeof(IAudioManager));

        private T Field<T>(string name)
        {
            // Reads a private instance field from the registered service. It throws if the service
            // is not an AudioManager or no field has that name.
            return (T)typeof(AudioManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Audio);
        }

        /// <summary>
        /// A tenth of a second of a 440 Hz tone, 16-bit mono.
        /// </summary>
        private static SoundEffect Tone()
        {
            var samples = new byte[4410 * 2];
            // One cycle spans 44100 / 440, about 100 samples. The peak of 8000 therefore falls
            // near i = 25, well inside the range of a short.
            for (int i = 0; i < 4410; i++)
                BitConverter.GetBytes((short)(8000 * Math.Sin(i * 2 * Math.PI * 440 / 44100))).CopyTo(samples, i * 2);
            return new SoundEffect(samples, 44100, AudioChannels.Mono);
        }

        [Fact]
        public void PlayedEffectsAreDisposedOnceTheyStop()
        {
            Audio.AddSoundEffect("tone", Tone());
            Audio.PlaySoundEffect("tone");
            Audio.PlaySoundEffect3D("tone", new AudioListener(), new AudioEmitter());
            Audio.PlaySoundEffect3D("tone", new[] { new AudioListener() }, new AudioEmitter());
            // This is the manager's live list, not a copy, so it must be empty after Update. The
            // ToList copy keeps the three instances reachable after the manager drops them.
            var playing = Field<List<SoundEffectInstance>>("_currentEffects");
            var sounds = playing.ToList();
            Assert.Equal(3, sounds.Count);

            var clock = Stopwatch.StartNew();
            // Polls every 20 ms until all three have stopped, giving up after 5 seconds. Update
            // then disposes the stopped instances and drops them from the list.
            while (sounds.Any(s => s.State != SoundState.Stopped) && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            ((AudioManager)Audio).Update(Time);

            Assert.All(sounds, s => Assert.True(s.IsDisposed));
            Assert.Empty(playing);
            Assert.NotNull(Audio.GetSoundEffect("tone"));
            Audio.RemoveSoundEffect("tone");
            Assert.Null(Audio.GetSoundEffect("tone"));
        }

        [Fact]
        public void LoopedSoundsPauseResumeAndAreRemoved()
        {
            Audio.AddSoundEffect("tone", Tone());
            Audio.PlayLoopedSoundEffect("tone", "music");
            var loops = Field<Dictionary<string, SoundEffectInstance>>("_loopedSounds");
            SoundEffectInstance loop = loops["music"];
            Assert.True(loop.IsLooped);
            Assert.Equal(SoundState.Playing, loop.State);

            Audio.PauseLoopedSound("music");
            Assert.Equal(SoundState.Paused, loop.State);
            Audio.ResumeLoopedSound("music");
            Assert.Equal(SoundState.Playing, loop.State);

            // Playing again under a name already in use disposes the old instance and stores a new
            // one, so the dictionary is read again.
            Audio.PlayLoopedSoundEffect("tone", "music");
            Assert.True(loop.IsDisposed);
            loop = loops["music"];
            Audio.RemoveLoopedSound("music");
            Assert.True(loop.IsDisposed);
            Assert.Empty(loops);
        }

        [Fact]
        public void VolumeStaysWithinZeroAndOne()
        {
            // The registered service starts at 0. Values are clamped into 0..1 and passed on to
            // SoundEffect.MasterVolume, so 2 becomes 1 and -1 becomes 0.
            Assert.Equal(0f, Audio.Volume);
            Audio.Volume = 2f;
            Assert.Equal(1f, Audio.Volume);
            Assert.Equal(1f, SoundEffect.MasterVolume);
            Audio.Volume = -1f;
            Assert.Equal(0f, SoundEffect.MasterVolume);
        }
    }

    public class XnaSerializerTests : SaveFolderTest
    {
        [Fact]
        public void ReadsTheContentSourceAndWritesWhatItReadsBack()
        {
            var collection = XnaSerializer.Deserialize<CardCollection>(CardCollectionSource);
            Assert.Equal(31, collection.Cards.Count);
            Assert.Equal("Orc", collection.Cards["Orc"].Name);

            var file = Path.Combine(Home, "cards.xml");
            XnaSerializer.Serialize(file, collection);
            var read = XnaSerializer.Deserialize<CardCollection>(file);

            Assert.Equal(collection.Cards.Keys, read.Cards.Keys);
            // The read cards are different objects from the written ones, so each pair is compared
            // by its ToString text with the Id appended.
            Assert.All(collection.Cards, e => Assert.Equal(e.Value.ToString() + e.Value.Id, read.Cards[e.Key].ToString() + read.Cards[e.Key].Id));
        }
    }
}
