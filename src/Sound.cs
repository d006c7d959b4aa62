/// <summary>
/// Plays one audio item whose TYPE decides which menu volume gates and scales it, where its data
/// comes from and which slot on G.gameReference tracks it. Play always stops the sound first, then
/// either decodes raw PCM bytes from the shared sound file into an AudioClip and starts it at once
/// (SFX), or passes this object and a built path to G.loadingFileStatus.OpenAudioFile.
/// StartPlayback adds an AudioSource to the "Audio" GameObject, applies the volume, plays and
/// registers the sound; Stop cancels any pending load, unregisters it and destroys the source.
/// CheckFinished is polled to stop non-looping sounds once they end.
/// </summary>
public class Sound {
    /// <summary>
    /// Chosen at construction and never changed here; every switch below branches on it.
    /// </summary>
    public Sound.TYPE type;
    public string name = string.Empty;
    public string filePath = string.Empty;
    public bool isLoop;
    /// <summary>
    /// Per-sound multiplier applied on top of the menu volume; Stop resets it to 1.
    /// </summary>
    public float volume = 1f;
    public UnityEngine.AudioSource audioSource;
    public UnityEngine.AudioClip audioClip;
    /// <summary>
    /// Byte position and size of this sound's raw samples inside the file at G.soundFilePath; used
    /// only by the SFX branch.
    /// </summary>
    public int fileOffset;
    public int fileLength;
    /// <summary>
    /// Sample frames per channel passed to AudioClip.Create; the decode buffer holds sampleCount
    /// times the channel count.
    /// </summary>
    public int sampleCount;
    public int sfxSampleRate = 44100;
    public bool isStereo = true;
    public bool is16Bit = true;
    public int bytesPerFrame = 4;
    public int bytesPerSample = 2;
    public Sound(Sound.TYPE type) {
        this.type = type;
    }
    /// <summary>
    /// No source counts as finished; a looping sound that is not playing counts as unfinished,
    /// while a non-looping one is stopped here, so later calls also return true through IsValid.
    /// </summary>
    public bool CheckFinished() {
        if (!this.IsValid()) {
            return true;
        }
        if (!this.isAudioSourcePlaying()) {
            if (this.isLoop) {
                return false;
            } else {
                this.Stop();
                return true;
            }
        } else {
            return false;
        }
    }
    public bool IsValid() {
        return this.audioSource != null;
    }
    public bool Play(float volume) {
        // Stopping first destroys any earlier source and resets volume, which StartPlayback needs
        // because it refuses to run while a source exists.
        this.Stop();
        switch (this.type) {
        case Sound.TYPE.SFX:
            // With the menu volume at zero nothing is loaded and Play returns false.
            if (G.gameReference.menuSoundsVolume == 0f) {
                return false;
            }
            Asset asset = G.LoadAsset(G.soundFilePath);
            if (asset == null) {
                return false;
            }
            // Seeks to this sound's bytes and closes the asset before decoding, since only the
            // copied array is used afterwards.
            asset.SetFilePosition(this.fileOffset);
            byte[] dataByteArray = asset.ReadDataByteArray(this.fileLength);
            asset.Close();
            int num = (!this.isStereo) ? 1 : 2;
            // Creates a non-streamed clip with sampleCount frames, one or two channels and the
            // given sample rate.
            this.audioClip = UnityEngine.AudioClip.Create(string.Empty, this.sampleCount, num, this.sfxSampleRate, false);
            float[] array = new float[this.sampleCount * num];
            if (this.is16Bit) {
                int i = 0;
                int num2 = 0;
                // Stops one byte short of the end so the high byte at i + 1 is always in range; an
                // odd trailing byte is skipped.
                while (i < this.fileLength - 1) {
                    // Little-endian signed 16-bit: the high byte is shifted and cast to short so
                    // it sign-extends, e.g. bytes 0xFF,0x7F give 32767.
                    int num3 = dataByteArray[i] | (short)(dataByteArray[i + 1] << 8);
                    // Maps -32768..32767 onto -1..1: -32768 gives 0/65535*2-1 = -1 and 32767 gives
                    // 65535/65535*2-1 = 1.
                    array[num2] = (num3 + 32768) / 65535f * 2f - 1f;
                    i += 2;
                    num2++;
                }
            } else {
                for (int j = 0; j < this.fileLength; j++) {
                    // Unsigned 8-bit samples, one float per byte: 0 maps to -1 and 255 to 1.
                    array[j] = dataByteArray[j] / 255f * 2f - 1f;
                }
            }
            this.audioClip.SetData(array, 0);
            this.volume = volume;
            // The clip is already built, so playback starts with no WWW and an empty path.
            this.StartPlayback(null, string.Empty);
            break;
        case Sound.TYPE.VOICE:
            if (G.gameReference.menuVoicesVolume == 0f) {
                return false;
            }
            this.volume = volume;
            {
                // Returns true below even though playback has not started; the loader gets this
                // object and the folder, name and extension joined as the path.
                G.loadingFileStatus.OpenAudioFile(this, G.voicesPath + this.name + G.audioExtension);
            }
            break;
        case Sound.TYPE.MUSIC:
            if (G.gameReference.menuSongVolume == 0f) {
                return false;
            }
            this.volume = volume;
            {
                G.loadingFileStatus.OpenAudioFile(this, G.songsPath + this.name + G.audioExtension);
            }
            break;
        case Sound.TYPE.CINEMATIC:
            // Cinematic audio is gated by the voices volume, as VOICE is.
            if (G.gameReference.menuVoicesVolume == 0f) {
                return false;
            }
            this.volume = volume;
            {
                G.loadingFileStatus.OpenAudioFile(this, G.cinematicSoundsPath + this.name + G.audioExtension);
            }
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            if (G.gameReference.menuAmbientNoiseVolume == 0f) {
                return false;
            }
            this.volume = volume;
            {
                G.loadingFileStatus.OpenAudioFile(this, G.ambientNoisesPath + this.name + G.audioExtension);
            }
            break;
        }
        return true;
    }
    public bool StartPlayback(UnityEngine.WWW www, string path) {
        // Only one source per sound; callers must Stop before starting again.
        if (this.audioSource != null) {
            return false;
        }
        if (www != null) {
            bool stream = this.type == Sound.TYPE.MUSIC || this.type == Sound.TYPE.CINEMATIC || this.type == Sound.TYPE.VOICE || this.type == Sound.TYPE.AMBIENT_NOISE;
            this.audioClip = www.GetAudioClip(false, stream);
            this.filePath = path;
        }
        // Requires a GameObject named "Audio" in the scene; each playback adds a fresh AudioSource
        // component to it.
        this.audioSource = UnityEngine.GameObject.Find("Audio").AddComponent<UnityEngine.AudioSource>();
        this.audioSource.loop = this.isLoop;
        // A spatialBlend of 0 plays the source fully 2D.
        this.audioSource.spatialBlend = 0f;
        this.audioSource.clip = this.audioClip;
        // Applied before Play so the first audible output already uses the scaled volume.
        this.SetVolume(this.volume);
        this.audioSource.Play();
        // CINEMATIC has no case, so it is not stored on G.gameReference.
        switch (this.type) {
        case Sound.TYPE.SFX:
            G.gameReference.playingSfx.Add(this);
            break;
        case Sound.TYPE.VOICE:
            G.gameReference.voiceSoundtrack = this;
            break;
        case Sound.TYPE.MUSIC:
            G.gameReference.songSoundtrack = this;
            UnityEngine.Debug.Log("songSoundtrack = " + G.gameReference.songSoundtrack.GetVolume());
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            G.gameReference.ambientNoiseSoundtrack = this;
            break;
        }
        return true;
    }
    public void OnPlayerError() {
        UnityEngine.Debug.Log("Sound: PostPlayerError " + this.name);
    }
    public void OnPlayerEvent() {
    }
    public void Stop() {
        // Cancels any load still pending for this sound before unregistering it.
        G.loadingFileStatus.Cancel(this);
        switch (this.type) {
        case Sound.TYPE.SFX:
            G.gameReference.playingSfx.Remove(this);
            break;
        case Sound.TYPE.VOICE:
            G.gameReference.voiceSoundtrack = null;
            break;
        case Sound.TYPE.MUSIC:
            G.gameReference.songSoundtrack = null;
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            G.gameReference.ambientNoiseSoundtrack = null;
            break;
        }
        // The source is stopped, destroyed and nulled so IsValid turns false and StartPlayback may
        // run again.
        if (this.audioSource != null) {
            this.audioSource.Stop();
            G.objectDestroyImmediate(this.audioSource);
            this.audioSource = null;
        }
        this.volume = 1f;
    }
    public bool isAudioSourcePlaying() {
        if (!this.IsValid()) {
            return false;
        } else {
            return this.audioSource.isPlaying;
        }
    }
    /// <summary>
    /// Sets the source volume straight from a 0..10 style integer, e.g. 7 gives 0.7, bypassing the
    /// menu volume and leaving the stored multiplier unchanged.
    /// </summary>
    public void SetVolume(int volume) {
        if (this.audioSource != null) {
            this.audioSource.volume = volume / 10f;
        }
    }
    /// <summary>
    /// Multiplies the menu volume over 10 by the multiplier, e.g. menu 5 and 0.8 give 0.4; without
    /// a source nothing changes, not even the stored multiplier.
    /// </summary>
    public void SetVolume(float volume) {
        if (this.audioSource != null) {
            this.volume = volume;
            switch (this.type) {
            case Sound.TYPE.SFX:
                this.audioSource.volume = G.gameReference.menuSoundsVolume / 10f * volume;
                break;
            case Sound.TYPE.VOICE:
                this.audioSource.volume = G.gameReference.menuVoicesVolume / 10f * volume;
                break;
            case Sound.TYPE.MUSIC:
                this.audioSource.volume = G.gameReference.menuSongVolume / 10f * volume;
                break;
            case Sound.TYPE.CINEMATIC:
                this.audioSource.volume = G.gameReference.menuVoicesVolume / 10f * volume;
                break;
            case Sound.TYPE.AMBIENT_NOISE:
                this.audioSource.volume = G.gameReference.menuAmbientNoiseVolume / 10f * volume;
                break;
            }
        }
    }
    public float GetVolume() {
        return this.volume;
    }
    public enum TYPE {
        SFX,
        VOICE,
        MUSIC,
        CINEMATIC,
        AMBIENT_NOISE
    }
}
