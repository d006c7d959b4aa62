public class Sound {
    public Sound.TYPE type;
    public string name = string.Empty;
    public string filePath = string.Empty;
    public bool pao_isLoop;
    public float pao_volume = 1f;
    public UnityEngine.AudioSource audioSource;
    public UnityEngine.AudioClip audioClip;
    public int fileOffset;
    public int m_paoFileLength;
    public int pao_length;
    public int pao_SFXSampleRate = 44100;
    public bool pao_isStereo = true;
    public bool is16Bit = true;
    public int optionA = 4;
    public int optionB = 2;
    public Sound(Sound.TYPE type) {
        this.type = type;
    }
    public bool CheckFinished() {
        if (!this.paoIsValid()) {
            return true;
        }
        bool a = !this.isAudioSourcePlaying();
        if (a) {
            if (this.pao_isLoop) {
                return false;
            } else {
                this.Stop();
                return true;
            }
        } else {
            return false;
        }
    }
    public bool paoIsValid() {
        return this.audioSource != null;
    }
    public bool paoPlay(float volume) {
        this.Stop();
        switch (this.type) {
        case Sound.TYPE.SFX:
            if (G.paoGameReference.menuSoundsVolume == 0f) {
                return false;
            }
            Asset asset = G.paoLoadAsset(G.pao_SoundFilePath);
            if (asset == null) {
                return false;
            }
            asset.paoSetFilePosition(this.fileOffset);
            byte[] dataByteArray = asset.paoReadDataByteArray(this.m_paoFileLength);
            asset.Close();
            int num = (!this.pao_isStereo) ? 1 : 2;
            this.audioClip = UnityEngine.AudioClip.Create(string.Empty, this.pao_length, num, this.pao_SFXSampleRate, false);
            float[] array = new float[this.pao_length * num];
            if (this.is16Bit) {
                int i = 0;
                int num2 = 0;
                while (i < this.m_paoFileLength - 1) {
                    int num3 = (int)(dataByteArray[i] | (short)(dataByteArray[i + 1] << 8));
                    array[num2] = (float)(num3 + 32768) / 65535f * 2f - 1f;
                    i += 2;
                    num2++;
                }
            } else {
                for (int j = 0; j < this.m_paoFileLength; j++) {
                    array[j] = (float)dataByteArray[j] / 255f * 2f - 1f;
                }
            }
            this.audioClip.SetData(array, 0);
            this.pao_volume = volume;
            this.StartPlayback(null, string.Empty);
            break;
        case Sound.TYPE.VOICE:
            if (G.paoGameReference.menuVoicesVolume == 0f) {
                return false;
            }
            this.pao_volume = volume;
            {
                string text5 = G.paoVoices + this.name + G.audioExtension;
                G.pao_loadingFileStatus.OpenAudioFile(this, text5);
            }
            break;
        case Sound.TYPE.MUSIC:
            if (G.paoGameReference.menuSongVolume == 0f) {
                return false;
            }
            this.pao_volume = volume;
            {
                string text = G.songsPath + this.name + G.audioExtension;
                G.pao_loadingFileStatus.OpenAudioFile(this, text);
            }
            break;
        case Sound.TYPE.CINEMATIC:
            if (G.paoGameReference.menuVoicesVolume == 0f) {
                return false;
            }
            this.pao_volume = volume;
            {
                string text3 = G.paoAlternativeVideos + this.name + G.audioExtension;
                G.pao_loadingFileStatus.OpenAudioFile(this, text3);
            }
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            if (G.paoGameReference.menuAmbientNoiseVolume == 0f) {
                return false;
            }
            this.pao_volume = volume;
            {
                string text2 = G.ambientNoisesPath + this.name + G.audioExtension;
                G.pao_loadingFileStatus.OpenAudioFile(this, text2);
            }
            break;
        }
        return true;
    }
    public bool StartPlayback(UnityEngine.WWW www, string path) {
        if (this.audioSource != null) {
            return false;
        }
        if (www != null) {
            bool stream = this.type == Sound.TYPE.MUSIC || this.type == Sound.TYPE.CINEMATIC || this.type == Sound.TYPE.VOICE || this.type == Sound.TYPE.AMBIENT_NOISE;
            this.audioClip = www.GetAudioClip(false, stream);
            this.filePath = path;
        }
        this.audioSource = UnityEngine.GameObject.Find("Audio").AddComponent<UnityEngine.AudioSource>();
        this.audioSource.loop = this.pao_isLoop;
        this.audioSource.spatialBlend = 0f;
        this.audioSource.clip = this.audioClip;
        this.pao_setVolume(this.pao_volume);
        this.audioSource.Play();
        switch (this.type) {
        case Sound.TYPE.SFX:
            G.paoGameReference._259.Add(this);
            break;
        case Sound.TYPE.VOICE:
            G.paoGameReference._260 = this;
            break;
        case Sound.TYPE.MUSIC:
            G.paoGameReference.songSoundtrack = this;
            UnityEngine.Debug.Log((object)("songSoundtrack = " + G.paoGameReference.songSoundtrack.pao_getVolume()));
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            G.paoGameReference.ambientNoiseSoundtrack = this;
            break;
        }
        return true;
    }
    public void OnPlayerError() {
        UnityEngine.Debug.Log((object)("Sound: PostPlayerError " + this.name));
    }
    public void OnPlayerEvent() {
    }
    public void Stop() {
        G.pao_loadingFileStatus.Cancel(this);
        switch (this.type) {
        case Sound.TYPE.SFX:
            G.paoGameReference._259.Remove(this);
            break;
        case Sound.TYPE.VOICE:
            G.paoGameReference._260 = null;
            break;
        case Sound.TYPE.MUSIC:
            G.paoGameReference.songSoundtrack = null;
            break;
        case Sound.TYPE.AMBIENT_NOISE:
            G.paoGameReference.ambientNoiseSoundtrack = null;
            break;
        }
        if (this.audioSource != null) {
            this.audioSource.Stop();
            G.objectDestroyImmediate(this.audioSource);
            this.audioSource = null;
        }
        this.pao_volume = 1f;
    }
    public bool isAudioSourcePlaying() {
        if (!this.paoIsValid()) {
            return false;
        } else {
            return this.audioSource.isPlaying;
        }
    }
    public void pao_setVolume(int volume) {
        if (this.audioSource != null) {
            this.audioSource.volume = (float)volume / 10f;
        }
    }
    public void pao_setVolume(float volume) {
        if (this.audioSource != null) {
            this.pao_volume = volume;
            switch (this.type) {
            case Sound.TYPE.SFX:
                this.audioSource.volume = G.paoGameReference.menuSoundsVolume / 10f * volume;
                break;
            case Sound.TYPE.VOICE:
                this.audioSource.volume = G.paoGameReference.menuVoicesVolume / 10f * volume;
                break;
            case Sound.TYPE.MUSIC:
                this.audioSource.volume = G.paoGameReference.menuSongVolume / 10f * volume;
                break;
            case Sound.TYPE.CINEMATIC:
                this.audioSource.volume = G.paoGameReference.menuVoicesVolume / 10f * volume;
                break;
            case Sound.TYPE.AMBIENT_NOISE:
                this.audioSource.volume = G.paoGameReference.menuAmbientNoiseVolume / 10f * volume;
                break;
            }
        }
    }
    public float pao_getVolume() {
        return this.pao_volume;
    }
    public enum TYPE {
        SFX,
        VOICE,
        MUSIC,
        CINEMATIC,
        AMBIENT_NOISE
    }
}
