/*
 * Sound and the plugin callback, driven as the example host drives them: the MENU song of the
 * intro, a scene soundtrack, an SFX on its event, the ambient noise started and faded by
 * AgePlugin.Callback; then the rules they rest on: a volume of 0 refuses to start, a cancelled or
 * missing file never plays, a pause holds the sounds, and the SFX PCM decode in 8 and 16 bits.
 */
using System;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Joins the "Game" collection, so these tests never run in parallel with other tests that
    /// touch the game's static state.
    /// </summary>
    [Collection("Game")]
    public class SoundTests : TestHost
    {
        /// <summary>
        /// The base constructor has already run Awake; waiting for the main menu means each test
        /// starts from the intro with its MENU song.
        /// </summary>
        public SoundTests()
        {
            MainMenu();
        }

        /// <summary>
        /// A freed sound has a null audio source, so it counts as not playing rather than throwing;
        /// the name check tells one soundtrack from another.
        /// </summary>
        static bool Playing(Sound sound, string name)
        {
            return sound != null && sound.name == name && sound.audioSource != null && sound.audioSource.isPlaying;
        }

        [Fact]
        public void MenuSongSceneSoundtrackAndSfxPlay()
        {
            Assert.True(Playing(m_game.songSoundtrack, "MENU"));

            // A new game swaps the menu song for the room's soundtrack, which loops.
            NewGame();
            Assert.True(Playing(m_game.songSoundtrack, "room"));
            Assert.True(m_game.songSoundtrack.audioSource.loop);

            // Clicking there in the room starts the pickup SFX within 200 frames; six frames later
            // it has ended, left playingSfx and given up its audio source.
            Click(900, 930);
            Until(() => m_game.playingSfx.Count > 0, 200);
            Sound sfx = m_game.playingSfx[0];
            Assert.True(Playing(sfx, "pickup"));
            Frames(6);
            Assert.Empty(m_game.playingSfx);
            Assert.Null(sfx.audioSource);
        }

        [Fact]
        public void PluginPlaysAmbientNoiseAndFadesItOut()
        {
            // A known command returns true, and the rain starts by the next frame at full volume
            // 1.
            Assert.True(AgePlugin.Callback("playAmbientNoise rain"));
            Frames(1);
            Sound rain = m_game.ambientNoiseSoundtrack;
            Assert.True(Playing(rain, "rain"));
            Assert.Equal(1f, rain.audioSource.volume);

            // An unknown command returns false and leaves the ambient sound and its volume
            // untouched.
            Assert.False(AgePlugin.Callback("dance"));
            Frames(1);
            Assert.Same(rain, m_game.ambientNoiseSoundtrack);
            Assert.Equal(1f, rain.audioSource.volume);

            // A fade of 2 s: after 30 frames of 1/30 s (1 s) the volume is about half, 0.4 to 0.6;
            // after 61 frames, past 2 s, the sound is gone and its audio source freed.
            Assert.True(AgePlugin.Callback("stopAmbientNoise 2"));
            Frames(30);
            Assert.InRange(rain.audioSource.volume, 0.4f, 0.6f);
            Frames(31);
            Assert.Null(m_game.ambientNoiseSoundtrack);
            Assert.Null(rain.audioSource);
        }

        [Fact]
        public void VolumeZeroRefusesThatKindOfSound()
        {
            // With every menu volume at 0, each kind of sound is refused: no soundtrack is set,
            // Play returns false for the SFX, and no file load is left busy.
            m_game.doStopSong();
            m_game.menuSongVolume = 0;
            m_game.menuSoundsVolume = 0;
            m_game.menuVoicesVolume = 0;
            m_game.menuAmbientNoiseVolume = 0;
            m_game.doPlaySong("MENU", 1f);
            m_game.PlayAmbientNoise("rain", 1f);
            m_game.PlayVoice("owl_hello");
            Assert.False(m_game.soundArray[0].Play(1f));
            Assert.False(G.loadingFileStatus.IsBusy());
            Frames(2);
            Assert.Null(m_game.songSoundtrack);
            Assert.Null(m_game.ambientNoiseSoundtrack);
            Assert.Null(m_game.voiceSoundtrack);
            Assert.Empty(m_game.playingSfx);
        }

        [Fact]
        public void CancelledOrMissingFileNeverPlays()
        {
            // Starting the song begins a file load; stopping at once cancels it, and a file name
            // that is not found ends its load without any soundtrack.
            m_game.doStopSong();
            m_game.doPlaySong("MENU", 1f);
            Assert.True(G.loadingFileStatus.IsBusy());
            m_game.doStopSong();
            Assert.False(G.loadingFileStatus.IsBusy());
            m_game.PlayAmbientNoise("nothing", 1f);
            Frames(3);
            Assert.False(G.loadingFileStatus.IsBusy());
            Assert.Null(m_game.songSoundtrack);
            Assert.Null(m_game.ambientNoiseSoundtrack);
            Assert.Null(m_game.musicSound.audioSource);
        }

        [Fact]
        public void PauseHoldsSoundsUntilResumed()
        {
            Sound sfx = m_game.soundArray[0];
            Assert.True(sfx.Play(1f));
            // Pausing stops the SFX and the song, but the SFX stays in playingSfx through 30
            // frames, so paused time does not use up its length; after resuming, six frames still
            // end it.
            camera.SendMessage("OnApplicationPause", true);
            Assert.False(sfx.audioSource.isPlaying);
            Assert.False(m_game.songSoundtrack.audioSource.isPlaying);
            Frames(30);
            Assert.Contains(sfx, m_game.playingSfx);
            camera.SendMessage("OnApplicationPause", false);
            Assert.True(Playing(sfx, "pickup"));
            Assert.True(Playing(m_game.songSoundtrack, "MENU"));
            Frames(6);
            Assert.Empty(m_game.playingSfx);
        }

        // The same PCM bytes of the pickup SFX decoded as 8-bit unsigned and as 16-bit signed
        // little-endian samples, each scaled to -1..1.
        [Fact]
        public void SfxPcmDecodesIn8And16Bits()
        {
            // The raw bytes of the pickup SFX, read straight from the sound file at its offset.
            Sound sfx = m_game.soundArray[0];
            Asset asset = G.LoadAsset(G.soundFilePath);
            asset.SetFilePosition(sfx.fileOffset);
            byte[] pcm = asset.ReadDataByteArray(sfx.fileLength);
            asset.Close();

            Assert.True(sfx.Play(1f));
            Assert.Equal(8000, sfx.audioClip.frequency);
            Assert.Equal(1, sfx.audioClip.channels);
            Assert.Equal(pcm.Length, sfx.audioClip.samples);
            for (int i = 0; i < pcm.Length; i++)
            {
                // Byte 0 gives -1, 255 gives 1 and 128 gives about 0.0039, compared to 4 decimal
                // places.
                Assert.Equal(pcm[i] / 127.5f - 1f, sfx.audioClip.data[i], 4);
            }

            // A second SFX over the same bytes with half as many samples as bytes, checked as
            // 16-bit samples.
            Sound wide = new Sound(Sound.TYPE.SFX);
            wide.fileOffset = sfx.fileOffset;
            wide.fileLength = sfx.fileLength;
            wide.sampleCount = sfx.fileLength / 2;
            wide.isStereo = false;
            wide.sfxSampleRate = 8000;
            Assert.True(wide.Play(1f));
            bool negative = false;
            for (int i = 0; i < wide.sampleCount; i++)
            {
                short sample = BitConverter.ToInt16(pcm, 2 * i);
                negative |= sample < 0;
                // Sample -32768 gives 0 / 32767.5 - 1 = -1, 32767 gives 1, and 0 gives about
                // 0.00002.
                Assert.Equal((sample + 32768) / 32767.5f - 1f, wide.audioClip.data[i], 4);
            }
            // At least one negative sample shows the bytes were read as signed.
            Assert.True(negative);
        }
    }
}
