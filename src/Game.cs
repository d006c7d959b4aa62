/*
 * The running game behind G.paoGameReference: clock, screen layout, options, menus, content and
 * their lookups, sound slots, events fired on scene and player changes, and the per-frame update
 * (__28) and draw (paoOpenFile74). The constructor reads no data; paoReadGame fills the content,
 * and paoReadOptions and paoOpenFile21(true) apply the options before the first frame.
 * Event parameters: SELECT, SELECTEX (object id, sub-object name or ""), USE (held id, target id),
 * ENTER, ENTERSWITCH, EXIT (scene id, ""), SWITCH (new player id, ""), CINEMATIC (box data, "").
 * Option value texts: subtitles NONE..MANUAL are term28..term31, quality HIGH, LOW term32, term33.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Game {
	public float _24;
	public float pao_fadingRate;
	public Rectangle paoScreenArea = new Rectangle(0, 0, 1920, 1080);
	public float screenRatio = 1f;
	public int paoPlayersCaptionLocationInSceneX = -65535;
	public int paoPlayersCaptionLocationInSceneY = -65535;
	public int paoCaptionLocationInSceneX;
	public int paoCaptionLocationInSceneY;
	public Sprite paoCursorSprite;
	public bool isInventoryItemBarVisible;
	public Obj _225;
	public bool _229;
	public bool _230;
	public bool _231;
	public int paoInventoryCellWidth;
	public int paoInventoryCellHeight;
	public int paoNumPlayers;
	public Rectangle[] paoInventoryCells = new Rectangle[0];
	public RenderTexture paoTextureRender;
	public bool m_pause;

	public string[] _182 = new string[0];
	public bool _187;
	public int _210;
	public int _211;
	public SUBTITLE _212 = SUBTITLE.SLOW;
	public int _216 = 5;
	public int _217 = 2;
	public QUALITY _218 = QUALITY.HIGH;
	public int _219 = -1;
	public bool _220;
	public List<string> paoScreenResolutionArray = new List<string>();
	public int menuSoundsVolume = 10;
	public int menuSongVolume = 10;
	public int menuVoicesVolume = 10;
	public int menuAmbientNoiseVolume = 10;
	public int m_optionNewgame;

	public MenuGame _206;
	public MenuDialog _207;
	public CinematicPlayer cinematicPlayer;
	public bool _181;
	public bool _189;
	public bool _191;
	public bool _221;
	public string _188 = string.Empty;
	public int _192;
	public int[] _193 = new int[0];
	public Sprite[] _194 = new Sprite[0];
	public Sprite[] _195 = new Sprite[0];
	public FontType latinFont;
	public Color assetCaptionColorSubtitle;
	public Color talkSentecesDisabledColor;
	public Color creditsHighlightColor;
	public Color creditsNormalColor;
	public Color optionsValuesColor;
	public Sprite menuSprite;
	public Sprite paoHelpSprite;
	public Sprite[] paoSplashScreens = new Sprite[2];
	public float[] paoSplashScreenRelatedFloats = new float[2];
	public Sprite itemLeftSprite;
	public Sprite itemLeft2Sprite;
	public Sprite itemRightSprite;
	public Sprite itemRight2Sprite;
	public Sprite paoBlack32x32SquareSprite;
	public Shader[] paoShaderArray = new Shader[(int)SHADER.COUNT];
	public bool isShaderAlphaPost;
	public Dictionary<string, int> shaderNames = new Dictionary<string, int>();
	public Texture paoFilterTexture;

	public Scenario _196;
	public List<Sentence> _205 = new List<Sentence>();
	public Scene[] paoSceneArray = new Scene[0];
	public Obj[] paoObjectArray = new Obj[0];
	public Player[] playerArray = new Player[0];
	public Dialog[] paoDialogArray = new Dialog[0];
	public Cinematic[] paoCinematicArray = new Cinematic[0];
	public Effect[] paoEffectArray = new Effect[0];
	public Sound[] paoSoundArray = new Sound[0];
	public List<Variable> paoVariableList = new List<Variable>();
	public Scene m_currentScene;
	public Player m_activePlayer;
	public InputManager m_inputManager;

	public Sound _258;
	public Sound _262;
	public Sound songSoundtrack;
	public Sound ambientNoiseSoundtrack;
	public List<Sound> _259 = new List<Sound>();
	public Sound _260;
	public Sound m_voiceSound;
	public Sound m_ambientSound;
	public float m_ambientFadeSeconds;
	public float m_ambientFadeElapsed;
	public float m_ambientFadeVolume;

	public Game() {
		this._206 = new MenuGame();
		this._207 = new MenuDialog();
		this.cinematicPlayer = new CinematicPlayer();
		this.cinematicPlayer.SetRawAsset();
		this._196 = new Scenario();
		this.m_inputManager = new InputManager();
		this._258 = new Sound(Sound.TYPE.MUSIC);
		this._258.pao_isLoop = true;
		this.m_voiceSound = new Sound(Sound.TYPE.VOICE);
		this.m_ambientSound = new Sound(Sound.TYPE.AMBIENT_NOISE);
		this.m_ambientSound.pao_isLoop = true;
		string[] shaders = { "AlphaPre", "AlphaPost", "ColorFilter", "Fade", "Grayscale", "Opaque", "Text" };
		for (int i = 0; i < shaders.Length; i++) {
			this.paoShaderArray[i] = Shader.Find("AGE/" + shaders[i]);
		}
		this.paoScreenResolutionArray.Add("1280x720");
		this.paoScreenResolutionArray.Add("1600x900");
		this.paoScreenResolutionArray.Add("1920x1080");
	}
	public Player[] paoPlayerArray {
		get { return this.playerArray; }
	}

	public void paoReadGame() {
		// Loading: see the layout comment
		throw new System.NotImplementedException();
	}

	// Update: clock, input, menu, then (unless the menu is open) cinematic or dialog, scenario
	// and scene, and always the sounds.
	public void __28() {
		this.pao_fadingRate = Math.Min(Time.deltaTime, 0.1f);
		this._24 += this.pao_fadingRate;
		this.m_inputManager.__28();
		this._206.Update();
		if (!this._206.paoIsValid()) {
			if (this.cinematicPlayer.paoIsValid()) {
				this.cinematicPlayer.Update();
			} else {
				this._207.Update();
				this._196.paoUpdate();
				if (this.paoOpenFile55() != null) {
					this.paoOpenFile55().__28();
				}
			}
		}
		List<Sound> sounds = new List<Sound>(this._259);
		for (int i = 0; i < sounds.Count; i++) {
			sounds[i].CheckFinished();
		}
		if (this._260 != null) {
			this._260.CheckFinished();
		}
		if (this.songSoundtrack != null) {
			this.songSoundtrack.CheckFinished();
		}
		if (this.ambientNoiseSoundtrack != null) {
			this.ambientNoiseSoundtrack.CheckFinished();
		}
		if (this.m_ambientFadeSeconds > 0f) {
			this.m_ambientFadeElapsed += this.pao_fadingRate;
			if (this.m_ambientFadeElapsed >= this.m_ambientFadeSeconds) {
				this.paoStopAmbientNoise(0f);
			} else {
				this.m_ambientSound.pao_setVolume(this.m_ambientFadeVolume * (1f - this.m_ambientFadeElapsed / this.m_ambientFadeSeconds));
			}
		}
	}
	// Draw into a temporary target; paoOpenFile91 blits it to paoTextureRender and releases it.
	public void paoOpenFile74() {
		this.paoTextureRender = G.paoSetNewRenderTarget(G.__93());
		G.__98();
		Scene scene = this.paoOpenFile55();
		if (this.cinematicPlayer.paoIsValid()) {
			this.cinematicPlayer.paoShow();
		} else if (scene != null) {
			scene.paoShow();
			scene.__266();
			this.paoShowHoverCaption(scene);
			Player player = this.getActivePlayer();
			if (this.isInventoryItemBarVisible && player != null) {
				int n = this.paoNumPlayers;
				G.paoGraphicDevice.DrawSprite(this.paoBlack32x32SquareSprite.paoSpriteMaterial, new Rectangle(0, this.paoScreenArea.height - this.paoInventoryCellHeight, this.paoScreenArea.width, this.paoInventoryCellHeight), 0.5f);
				G.paoGraphicDevice.DrawSprite(((player._324 > 0) ? this.itemLeftSprite : this.itemLeft2Sprite).paoSpriteMaterial, this.paoInventoryCells[0], 1f);
				G.paoGraphicDevice.DrawSprite(((player._324 + n < player.paoListPlayerSprites.Count) ? this.itemRightSprite : this.itemRight2Sprite).paoSpriteMaterial, this.paoInventoryCells[n + 1], 1f);
				player.paoShow();
			}
			if (!this._230 && this._206._339 != null) {
				G.paoGraphicDevice.DrawSprite(this._206._339.paoSpriteMaterial, this.paoInventoryCells[this.paoInventoryCells.Length - 1], 1f);
			}
		}
		this._207.paoShow();
		this._206.paoShow();
		if (!G._76) {
			Sprite cursor = (this._225 != null) ? this._225._363 : this.paoCursorSprite;
			G.paoGraphicDevice.DrawSprite(cursor.paoSpriteMaterial, cursor.rectangle, 1f);
		}
		G.paoGraphicDevice.paoOpenFile91();
	}
	// Caption of the label, object or door under the pointer, drawn above the pointer.
	private void paoShowHoverCaption(Scene scene) {
		if (this._207.paoIsValid() || !this.paoOpenFile37()) {
			return;
		}
		int x = this.paoCaptionLocationInSceneX;
		int y = this.paoCaptionLocationInSceneY;
		Term caption = null;
		SceneLabel label = scene.__241(x, y, true);
		SceneObj sceneObj = (label == null) ? scene.__239(x, y, this._225 == null) : null;
		if (label != null) {
			caption = label.paoCaption;
		} else if (sceneObj != null) {
			SubObj subObj = scene.__240(sceneObj, x, y);
			caption = (subObj != null) ? subObj.paoCaption : sceneObj.pao_currentObject.paoCaption;
		} else if ((label = scene.__241(x, y, false)) != null) {
			caption = label.paoCaption;
		} else if (scene.__242(x, y) != null) {
			caption = scene.__242(x, y).paoCaption;
		}
		if (caption == null || caption.paoText().Length == 0) {
			return;
		}
		Point size = this.paoShowCaption().GetTextSize(caption.paoText());
		this.paoShowCaption().paoFormatText(caption.paoText(), this.paoPlayersCaptionLocationInSceneX - size.x / 2, this.paoPlayersCaptionLocationInSceneY - this.paoInventoryCellHeight / 2 - size.y, Color.white, 1f);
	}
	public void paoOpenFile75(bool pause) {
		this.m_pause = pause;
	}

	public Shader paoOpenFile10(SHADER shader) {
		return this.paoShaderArray[(int)shader];
	}
	public string paoOpenFile12() {
		return this._182[this._210];
	}
	public string paoOpenFile14() {
		return this._182[this._211];
	}
	public string paoOpenFile15() {
		Term[] names = { Localization.term28, Localization.term29, Localization.term30, Localization.term31 };
		return names[(int)this._212].paoText();
	}
	public string paoOpenFile16() {
		return ((this._218 == QUALITY.HIGH) ? Localization.term32 : Localization.term33).paoText();
	}
	public bool paoOpenFile17() {
		return this._218 == QUALITY.HIGH;
	}
	// Text size: _216 0..9 gives 0.5..1.4.
	public void paoOpenFile19() {
		this.latinFont.m_fontSize = 0.5f + 0.1f * this._216;
	}
	// Cell size: _217 0..5 gives 6/60..11/60 of the screen height.
	public void paoOpenFile20() {
		this.paoInventoryCellWidth = this.paoScreenArea.height * (6 + this._217) / 60;
		this.paoInventoryCellHeight = this.paoInventoryCellWidth;
	}
	// Lays out the screen area (the height stays, the width follows the display), the cells and the
	// scenes. At start (init) it also applies quality, text size and cell size.
	public void paoOpenFile21(bool init) {
		if (init) {
			Application.targetFrameRate = (this._218 == QUALITY.HIGH) ? G._77 : G._78;
			QualitySettings.vSyncCount = (this._218 == QUALITY.HIGH) ? 1 : 0;
			this.paoOpenFile19();
			this.paoOpenFile20();
		}
		if (this._219 != -1) {
			string[] size = this.paoScreenResolutionArray[this._219].Split('x');
			Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), this._220);
		}
		this.paoScreenArea.width = (int)Math.Round(this.paoScreenArea.height * Screen.width / (double)Screen.height);
		G.pao_initScreen(Screen.width, Screen.height, Screen.fullScreen);
		this.screenRatio = G.paoViewRatio;
		// Bottom strip: [0] left arrow, [1..N] items, [N+1] right arrow, other players' portraits,
		// menu cell at the right end; the bar toggle cell sits at the top right.
		int w = this.paoInventoryCellWidth;
		int h = this.paoInventoryCellHeight;
		int portraits = Math.Max(this.playerArray.Length - 1, 0);
		this.paoNumPlayers = Math.Max(this.paoScreenArea.width / w - 3 - portraits, 1);
		this.paoInventoryCells = new Rectangle[this.paoNumPlayers + 4 + portraits];
		int last = this.paoInventoryCells.Length - 1;
		for (int i = 0; i < last - 1; i++) {
			this.paoInventoryCells[i] = new Rectangle(i * w, this.paoScreenArea.height - h, w, h);
		}
		this.paoInventoryCells[last - 1] = new Rectangle(this.paoScreenArea.width - w, this.paoScreenArea.height - h, w, h);
		this.paoInventoryCells[last] = new Rectangle(this.paoScreenArea.width - 10 - w, 10, w, h);
		for (int i = 0; i < this.paoSceneArray.Length; i++) {
			this.paoSceneArray[i].paoOpenFile21();
		}
	}
	private string paoOptionsPath() {
		return Path.Combine(Application.persistentDataPath, "options.sav");
	}
	public void pao_writeOutOptions() {
		using (FileStream stream = File.Create(this.paoOptionsPath())) {
			G.paoWriteByteInt(stream, this._210);
			G.paoWriteByteInt(stream, this._211);
			G.paoWriteByteInt(stream, (int)this._212);
			G.paoWriteByteInt(stream, this.menuSoundsVolume);
			G.paoWriteByteInt(stream, this.menuSongVolume);
			G.paoWriteByteInt(stream, this.menuVoicesVolume);
			G.paoWriteByteInt(stream, this.menuAmbientNoiseVolume);
			G.paoWriteByteInt(stream, this._216);
			G.paoWriteByteInt(stream, this._217);
			G.paoWriteByteInt(stream, (int)this._218);
			G.paoWriteFourBytes(stream, this._219);
			G.paoWriteByteBool(stream, this._220);
			G.paoWriteFourBytes(stream, this.m_optionNewgame);
		}
	}
	// A missing options file keeps the defaults.
	public void paoReadOptions() {
		Asset asset = G.paoLoadAsset(this.paoOptionsPath(), true);
		if (asset == null) {
			return;
		}
		this._210 = asset.pao_readDataInt();
		this._211 = asset.pao_readDataInt();
		this._212 = (SUBTITLE)asset.pao_readDataInt();
		this.menuSoundsVolume = asset.pao_readDataInt();
		this.menuSongVolume = asset.pao_readDataInt();
		this.menuVoicesVolume = asset.pao_readDataInt();
		this.menuAmbientNoiseVolume = asset.pao_readDataInt();
		this._216 = asset.pao_readDataInt();
		this._217 = asset.pao_readDataInt();
		this._218 = (QUALITY)asset.pao_readDataInt();
		this._219 = asset.paoReadDataInt32();
		this._220 = asset.pao_readDataBool();
		this.m_optionNewgame = asset.paoReadDataInt32();
		asset.Close();
	}

	public FontType paoShowCaption() {
		return this.latinFont;
	}
	public Player getActivePlayer() {
		return this.m_activePlayer;
	}
	public Scene paoOpenFile47(string id) {
		for (int i = 0; i < this.paoSceneArray.Length; i++) {
			if (G.Compare(this.paoSceneArray[i].pao_identifier, id) == 0) {
				return this.paoSceneArray[i];
			}
		}
		return null;
	}
	public Obj paoOpenFile48(string id) {
		for (int i = 0; i < this.paoObjectArray.Length; i++) {
			if (G.Compare(this.paoObjectArray[i].pao_identifier, id) == 0) {
				return this.paoObjectArray[i];
			}
		}
		return null;
	}
	public Cinematic paoOpenFile51(string id) {
		for (int i = 0; i < this.paoCinematicArray.Length; i++) {
			if (G.Compare(this.paoCinematicArray[i].pao_identifier, id) == 0) {
				return this.paoCinematicArray[i];
			}
		}
		return null;
	}
	public Effect paoOpenFile52(string id) {
		if (id == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.paoEffectArray.Length; i++) {
			if (G.Compare(this.paoEffectArray[i].pao_identifier, id) == 0) {
				return this.paoEffectArray[i];
			}
		}
		return null;
	}
	public Variable paoOpenFile53(string name) {
		for (int i = 0; i < this.paoVariableList.Count; i++) {
			if (G.Compare(this.paoVariableList[i].name, name) == 0) {
				return this.paoVariableList[i];
			}
		}
		return null;
	}
	public Scene paoOpenFile55() {
		return this.m_currentScene;
	}
	// "" is the current scene.
	public SceneObj paoOpenFile62(string sceneId, string objId) {
		Scene scene = (sceneId == string.Empty) ? this.m_currentScene : this.paoOpenFile47(sceneId);
		return (scene == null) ? null : scene.paoOpenFile48(objId);
	}
	public bool paoOpenFile66(int id) {
		Box box = this._196.paoFindBox(id);
		return box != null && box.m_done;
	}
	// Portraits of the players other than the active one, from cell paoNumPlayers + 2 on.
	public Player paoOpenFile68(int x, int y) {
		int cell = this.paoNumPlayers + 2;
		for (int i = 0; i < this.playerArray.Length; i++) {
			if (this.playerArray[i] == this.m_activePlayer) {
				continue;
			}
			if (this.paoInventoryCells[cell].__225(x, y)) {
				return this.playerArray[i];
			}
			cell++;
		}
		return null;
	}

	// The current scene's events first, then the object's, then the active player's (param1, "*").
	private void paoFireEvent(int type, Obj obj, string param1, string param2, bool twice) {
		Scene scene = this.paoOpenFile55();
		bool found = scene != null && scene.__207(type, param1, param2, false, twice, null);
		if (obj != null && obj.__207(type, param1, param2, found, twice)) {
			found = true;
		}
		if (!found && this.m_activePlayer != null) {
			this.m_activePlayer.__207(type, param1, "*", false, false);
		}
	}
	public void paoOpenFile69(Obj obj, SubObj subObj) {
		this.paoFireEvent(UserEvent.SELECT, obj, obj.pao_identifier, (subObj == null) ? string.Empty : subObj.name, false);
	}
	public void paoOpenFile70(Obj obj, SubObj subObj) {
		this.paoFireEvent(UserEvent.SELECTEX, obj, obj.pao_identifier, (subObj == null) ? string.Empty : subObj.name, false);
	}
	public void paoOpenFile71(Obj objA, Obj objB, SubObj subObj, bool twice) {
		this.paoFireEvent(UserEvent.USE, objB, objA.pao_identifier, objB.pao_identifier, twice);
	}
	// Leaves the current scene (EXIT) and enters sceneId (ENTER, or ENTERSWITCH when bySwitch);
	// "" leaves to no scene.
	public void paoOpenFile58(string sceneId, bool immediate, bool bySwitch) {
		Scene next = this.paoOpenFile47(sceneId);
		if (this.m_currentScene != null) {
			this.paoFireEvent(UserEvent.EXIT, null, this.m_currentScene.pao_identifier, string.Empty, false);
			this.m_currentScene.paoDestroySprite(next);
		}
		this.m_currentScene = next;
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i]._395 = null;
		}
		if (next == null) {
			return;
		}
		next.paoOpenFile21();
		next.paoRead();
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i]._395 = next.paoOpenFile48(this.playerArray[i].pao_currentObject);
		}
		this.paoFireEvent(bySwitch ? UserEvent.ENTERSWITCH : UserEvent.ENTER, null, next.pao_identifier, string.Empty, false);
	}
	// Makes playerId active. The previous player's scene and position are kept; the new player
	// goes back to the scene and position where it was left.
	public void paoOpenFile59(string playerId) {
		Player next = null;
		for (int i = 0; i < this.playerArray.Length; i++) {
			if (G.Compare(this.playerArray[i].pao_identifier, playerId) == 0) {
				next = this.playerArray[i];
			}
		}
		if (next == null) {
			return;
		}
		Player previous = this.m_activePlayer;
		if (previous != null && previous != next) {
			if (previous._395 != null) {
				previous.m_lastScene = this.m_currentScene;
				previous.m_lastX1K = previous._395._542;
				previous.m_lastY1K = previous._395._543;
			}
			this.paoFireEvent(UserEvent.SWITCH, null, next.pao_identifier, string.Empty, false);
		}
		this.m_activePlayer = next;
		if (next.m_lastScene != null && next.m_lastScene != this.m_currentScene) {
			this.paoOpenFile58(next.m_lastScene.pao_identifier, true, true);
		} else if (this.m_currentScene != null) {
			next._395 = this.m_currentScene.paoOpenFile48(next.pao_currentObject);
		}
		if (next._395 != null && next.m_lastX1K != -1) {
			next._395._542 = next.m_lastX1K;
			next._395._543 = next.m_lastY1K;
			next._395._544 = next.m_lastX1K / 16000;
			next._395._545 = next.m_lastY1K / 16000;
		}
		if (this.m_currentScene != null) {
			this.m_currentScene.__255();
		}
	}
	public void paoOpenFile61(string sceneId, string objId, bool visible) {
		SceneObj sceneObj = this.paoOpenFile62(sceneId, objId);
		if (sceneObj != null) {
			sceneObj._499 = visible ? 1 : 0;
		}
	}
	// Starts dialog at sentenceId (0 = its root) after running its start script.
	public void paoOpenFile63(string dialog, int sentenceId) {
		Dialog found = null;
		for (int i = 0; i < this.paoDialogArray.Length; i++) {
			if (G.Compare(this.paoDialogArray[i].pao_identifier, dialog) == 0) {
				found = this.paoDialogArray[i];
			}
		}
		if (found == null) {
			return;
		}
		Sentence sentence = (sentenceId == 0) ? found.m_root : found.FindSentence(sentenceId);
		if (sentence == null) {
			return;
		}
		this._207.Quit();
		this._207.dialog = found;
		this._207.currentSentence = sentence;
		this._207.dialogGeneration++;
		found.m_gotScript.__301();
		this._207.Next(sentence, false, true);
	}
	public void paoOpenFile43() {
		this.m_voiceSound.Stop();
	}
	public void paoOpenFile44(string voice) {
		this.m_voiceSound.Stop();
		if (voice != string.Empty) {
			this.m_voiceSound.name = voice;
			this.m_voiceSound.paoPlay(1f);
		}
	}
	// End of a cinematic box: CINEMATIC event, then the scene music again if a song replaced it.
	public void paoOpenFile73(string data) {
		this.paoFireEvent(UserEvent.CINEMATIC, null, data, string.Empty, false);
		Scene scene = this.paoOpenFile55();
		if (scene != null && scene.soundtrack != string.Empty && this._262 == null) {
			this._258.name = scene.soundtrack;
			this._258.paoPlay(1f);
			this._262 = this._258;
		}
	}
	// New game from the game: everything back to its start state; the scenario restarts at box 0.
	public void paoOpenFile32() {
		this.cinematicPlayer.Stop();
		this._207.paoSubCaption();
		if (this.m_currentScene != null) {
			this.m_currentScene.paoDestroySprite(null);
			this.m_currentScene = null;
		}
		this.doStopSong();
		this.paoStopAmbientNoise(0f);
		this.m_voiceSound.Stop();
		List<Sound> sounds = new List<Sound>(this._259);
		for (int i = 0; i < sounds.Count; i++) {
			sounds[i].Stop();
		}
		for (int i = 0; i < this.paoSceneArray.Length; i++) {
			this.paoSceneArray[i].paoSubCaption();
		}
		for (int i = 0; i < this.paoObjectArray.Length; i++) {
			this.paoObjectArray[i].paoSubCaption();
		}
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].paoSubCaption();
		}
		for (int i = 0; i < this.paoDialogArray.Length; i++) {
			this.paoDialogArray[i].paoSubCaption();
		}
		this.paoVariableList.Clear();
		this.m_activePlayer = null;
		this._225 = null;
		this.isInventoryItemBarVisible = false;
		this._221 = false;
		this._229 = false;
		this._230 = false;
		this._231 = false;
		this._196.paoSubCaption();
	}
	public void paoOpenFile35(string text) {
		Debug.Log(text);
	}
	// Opens the main menu from the game.
	public void paoOpenFile36(bool open) {
		if (open && !this._206.paoIsValid()) {
			this._225 = null;
			this.isInventoryItemBarVisible = false;
			this._206.paoOpenFile(MenuGame.ID_MAIN, false, this._229, false);
		}
	}
	public bool paoOpenFile37() {
		return !this._231;
	}
	public bool paoOpenFile38() {
		return false;
	}

	// Songs and scene soundtracks share the looping music channel _258.
	public void doPlaySong(string name, float volume) {
		this._258.name = name;
		this._258.paoPlay(volume);
		this._262 = null;
	}
	public void doStopSong() {
		this._258.Stop();
		this._262 = null;
	}
	public bool pao_isMusicOn() {
		return this.songSoundtrack != null;
	}
	public void paoPlayAmbientNoise(string name, float volume) {
		this.m_ambientFadeSeconds = 0f;
		this.m_ambientSound.name = name;
		this.m_ambientSound.paoPlay(volume);
	}
	// Fades the ambient noise out over seconds (advanced in __28); 0 stops it now.
	public void paoStopAmbientNoise(float seconds) {
		if (seconds <= 0f) {
			this.m_ambientFadeSeconds = 0f;
			this.m_ambientSound.Stop();
			return;
		}
		this.m_ambientFadeSeconds = seconds;
		this.m_ambientFadeElapsed = 0f;
		this.m_ambientFadeVolume = this.m_ambientSound.pao_getVolume();
	}

	public void pao_save(int slot) {
		throw new System.NotImplementedException();
	}
	public void __32(int n, bool chapter) {
		throw new System.NotImplementedException();
	}
}
