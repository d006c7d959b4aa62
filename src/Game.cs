/*
 * The running game behind G.gameReference: clock, screen layout, options, menus, content and
 * their lookups, sound slots, events fired on scene and player changes, and the per-frame update
 * (Update) and draw (Draw). The constructor reads no data; ReadGame fills the content,
 * and ReadOptions and UpdateLayout(true) apply the options before the first frame.
 * Event parameters: SELECT, SELECTEX (object id, sub-object name or ""), USE (held id, target id),
 * ENTER, ENTERSWITCH, EXIT, LOAD (scene id, ""), SWITCH (new player id, ""), CINEMATIC (box data, "").
 * Option value texts: subtitles NONE..MANUAL are termSubtitlesNone..termSubtitlesManual, quality HIGH, LOW termQualityHigh, termQualityLow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Game {
	public float elapsedTime;
	public float deltaTime;
	public Rectangle screenArea = new Rectangle(0, 0, 1920, 1080);
	public float screenRatio = 1f;
	public int pointerX = -65535;
	public int pointerY = -65535;
	public int pointerSceneX;
	public int pointerSceneY;
	public Sprite cursorSprite;
	public bool isInventoryItemBarVisible;
	public Obj heldObject;
	public bool isSaveDisabled;
	public bool isInventoryDisabled;
	public bool isInputBlocked;
	public int inventoryCellWidth;
	public int inventoryCellHeight;
	public int itemCellCount;
	public Rectangle[] inventoryCells = new Rectangle[0];
	public RenderTexture previousRenderTarget;
	public bool m_pause;

	public string[] languages = new string[0];
	public bool isSingleLanguage;
	public int textLanguage;
	public int voiceLanguage;
	public SUBTITLE subtitleMode = SUBTITLE.SLOW;
	public int textSize = 5;
	public int interfaceSize = 2;
	public QUALITY quality = QUALITY.HIGH;
	public int resolutionIndex = -1;
	public bool isFullScreen;
	public List<string> screenResolutions = new List<string>();
	public int menuSoundsVolume = 10;
	public int menuSongVolume = 10;
	public int menuVoicesVolume = 10;
	public int menuAmbientNoiseVolume = 10;
	public int m_lastUnlockedChapter;
	private int m_chapterSaved;

	public MenuGame menuGame;
	public MenuDialog menuDialog;
	public CinematicPlayer cinematicPlayer;
	public bool isDeveloperMode;
	public bool playMenuSong;
	public bool hasSaveAndLoad;
	public bool isGameOver;
	public string volumeMode = string.Empty;
	public int chapterCount;
	public int[] chapterBoxIds = new int[0];
	public Sprite[] chapterSprites = new Sprite[0];
	public Sprite[] chapterLockedSprites = new Sprite[0];
	public FontType latinFont;
	public Color subtitleColor;
	public Color hoveredChoiceColor;
	public Color creditsHighlightColor;
	public Color creditsNormalColor;
	public Color optionsValuesColor;
	public Sprite menuSprite;
	public Sprite helpSprite;
	public Sprite[] splashScreens = new Sprite[2];
	public float[] splashDurations = new float[2];
	public Sprite itemLeftSprite;
	public Sprite itemLeftDisabledSprite;
	public Sprite itemRightSprite;
	public Sprite itemRightDisabledSprite;
	public Sprite blackSquareSprite;
	private Shader[] m_shaders = new Shader[(int)SHADER.COUNT];
	public bool isShaderAlphaPost;
	public Dictionary<string, int> colorFilterStyles = new Dictionary<string, int>();
	public Texture filterTexture;

	public Scenario scenario;
	public List<Sentence> allSentences = new List<Sentence>();
	public Scene[] sceneArray = new Scene[0];
	public Obj[] objectArray = new Obj[0];
	public Player[] playerArray = new Player[0];
	public Dialog[] dialogArray = new Dialog[0];
	public Cinematic[] cinematicArray = new Cinematic[0];
	public Effect[] effectArray = new Effect[0];
	public Sound[] soundArray = new Sound[0];
	public List<Variable> variableList = new List<Variable>();
	private Scene m_currentScene;
	private string m_nextSceneId;
	private Player m_activePlayer;
	private InputManager m_inputManager;

	public Sound musicSound;
	public Sound sceneSoundtrack;
	public Sound songSoundtrack;
	public Sound ambientNoiseSoundtrack;
	public List<Sound> playingSfx = new List<Sound>();
	public Sound voiceSoundtrack;
	private Sound m_voiceSound;
	private Sound m_ambientSound;
	private float m_ambientFadeSeconds;
	private float m_ambientFadeElapsed;
	private float m_ambientFadeVolume;

	public Game() {
		this.menuGame = new MenuGame();
		this.menuDialog = new MenuDialog();
		this.cinematicPlayer = new CinematicPlayer();
		this.cinematicPlayer.SetRawAsset();
		this.scenario = new Scenario();
		this.m_inputManager = new InputManager();
		this.musicSound = new Sound(Sound.TYPE.MUSIC);
		this.musicSound.isLoop = true;
		this.m_voiceSound = new Sound(Sound.TYPE.VOICE);
		this.m_ambientSound = new Sound(Sound.TYPE.AMBIENT_NOISE);
		this.m_ambientSound.isLoop = true;
		string[] shaders = { "AlphaPre", "AlphaPost", "ColorFilter", "Fade", "Grayscale", "Opaque", "Text" };
		for (int i = 0; i < shaders.Length; i++) {
			this.m_shaders[i] = Shader.Find("AGE/" + shaders[i]);
		}
		this.screenResolutions.Add("1280x720");
		this.screenResolutions.Add("1600x900");
		this.screenResolutions.Add("1920x1080");
	}

	// Layout of game.dat, read by ReadGame in this order (stubs/GameMaker writes it). b byte
	// (ReadDataByte), sb signed byte (ReadDataSByte), bool, i16, i32, s string, T term (one s
	// per language), C colour s (Asset.ReadColor), SP sprite record (Asset.ReadSprite), BG
	// background record (Asset.ReadBackgroundSprite), SC script (Script.ReadScript), R rect
	// (4 x i16: x, y, width, height), EV events: i16 n, n x (b type, s param1, s param2, SC). Times
	// are i16 milliseconds and ratios i16 per mille unless said otherwise.
	// Game:      b languages, n x (s name, b Localization.ALPHABET); bool isDeveloperMode, bool isSingleLanguage, s volumeMode,
	//            bool playMenuSong, bool hasSaveAndLoad, 2 x i16 splash ms; 36 T (Localization.ReadMenuInfo);
	//            font (FontType.ReadFromAsset); 5 C (subtitle, hovered choice, credits
	//            highlight, credits normal, option values); SP menu, help, splash 1, splash 2, arrows
	//            left, left2, right, right2, cursor, black square, options preview menuGame.m_inventoryButtonSprite;
	//            i32 chapters, n x (i32 box id, SP picture, SP locked picture); i16 credits, n x T;
	//            i16 COLOR FILTER styles, n x (s style, i16 colorFilterStyles value: 0 plain grayscale,
	//            n >= 1 row n from the top of the filter); SP filter (filterTexture, one row per
	//            style); i16 effects, n x (s id, Effect.SetupEffect); i16 objects, n x Obj; b players,
	//            n x Player; b scenes, n x Scene; i16 dialogs, n x Dialog; b cinematics,
	//            n x Cinematic; i16 SFX, n x Asset.ReadSound(SFX); Scenario.ReadBoxes.
	// Obj:       s id, i16 hotspot x, y, i16 unusedA, unusedB, i16 walk speeds x, y (px/s), bool trail,
	//            i16 trail period ms, b trail length, bool turn on the spot, i16 turn step ms,
	//            C speaking, bool never drawn, T caption, bool notClickable, bool hit box, SP icon, SP icon 2,
	//            i16 sprites, n x (SP, b PACKGROUP, s scene id), b sub-objects, n x (s name,
	//            T caption), b anims, n x Anim, EV.
	// Anim:      s name, b fps, i16 trigger frame, i16 loops, i16 inner loop start, i16 inner loop
	//            end, i16 inner repeats, b PROFILE, 8 x (b frames, n x Frame) in AnimDir order,
	//            b default direction, b sprites to load, n x i16 index into the Obj's sprites.
	// Frame:     i16 m_unusedA, i16 m_unusedB, R, bool no mask, mask (i32 size, i32 offset: Asset.ReadMask),
	//            i16 sprite index (-1 none), R source, bool rotated, bool flipped, b n, n x R.
	// Player:    s id, bool scene scrolling, bool smooth, bool dump, SP portrait, EV.
	// Scene:     s id, s soundtrack, i16 width, i16 height, BG background, bool visible,
	//            s background effect id, s scene effect id, 4 x (BG mask layer, bool visible,
	//            s effect id, i16 speed per mille), 2 x (BG far layer, bool visible, s effect id,
	//            i16 speed per mille), b objects, n x SceneObj, b labels, n x (s name, R,
	//            T caption, bool show title, bool forward), b doors, n x (s name, R, T caption,
	//            bool hasty), EV, b goals, n x (s name, b states, n x (s name, SC enter, SC leave)).
	// SceneObj:  s object id, i16 x, i16 y, i16 z bias, bool m_usePlacedY, b n, n x (i16 y, i16 scale per
	//            mille), b n, n x (i16 y, i16 zoom per mille), 8 x spot path (b spots, n x (i16 x,
	//            i16 y, s name, i16 speed px/s, i16 pause ms)), 8 x sheet (bool present; when true
	//            i16 runs, n x (i16 row, i16 first column, i16 count) of cells with every turn
	//            allowed, i16 cells, n x Cell (replacing the run cell at its place), i16 zone runs,
	//            n x (s name, i16 row, i16 first column, i16 count)).
	// Cell:      i16 column, i16 row, b turns (bit d = AnimDir d), bool unusedFlag, i16 unusedFirstValue, i16 unusedSecondValue,
	//            s name, approach to an object (s id, i32 box, s anim, sb direction), a label (s, i32,
	//            s, sb), a door (s, i32, s, sb), a use (s cursor, s target, i32, s, sb), a use on
	//            a label (s cursor, s label, i32, s, sb).
	// Dialog:    s id, SC start, SC end, Sentence (the root).
	// Sentence:  i16 id, bool player, s speaker, T text, bool voice (when true, per language b n,
	//            n x s), bool m_closeBranch, i16 goto, b n, n x i16 ids shown once said, bool quit after,
	//            sb direction, s object to face, bool keep facing, s talk anim, bool keep anim,
	//            bool random variant, bool never picked automatically, bool choice required,
	//            bool never hide, bool show at start, bool not said, i32 box on show, i32 box on
	//            success, s tag, SC, b children, n x Sentence.
	// Cinematic: s id, per language (s video, s soundtrack, b subtitles, n x (i32 start ms,
	//            i32 end ms, s text)), i16 aspect ratio per mille, bool subtitles, bool skippable.
	public void ReadGame() {
		this.ReadOptions();
		Asset asset = G.LoadAsset("game.dat");
		Asset graphicsAsset = G.LoadAsset(G.graphicPath);
		this.languages = new string[asset.ReadDataByte()];
		Localization.alphabets = new Localization.ALPHABET[this.languages.Length];
		for (int i = 0; i < this.languages.Length; i++) {
			this.languages[i] = asset.ReadDataString();
			Localization.alphabets[i] = (Localization.ALPHABET)asset.ReadDataByte();
		}
		this.isDeveloperMode = asset.ReadDataBool();
		this.isSingleLanguage = asset.ReadDataBool();
		this.volumeMode = asset.ReadDataString();
		this.playMenuSong = asset.ReadDataBool();
		this.hasSaveAndLoad = asset.ReadDataBool();
		this.splashDurations[0] = asset.ReadDataInt16() / 1000f;
		this.splashDurations[1] = asset.ReadDataInt16() / 1000f;
		Localization.ReadMenuInfo(asset);
		this.latinFont = new FontType();
		this.latinFont.ReadFromAsset(asset, graphicsAsset);
		this.subtitleColor = asset.ReadColor();
		this.hoveredChoiceColor = asset.ReadColor();
		this.creditsHighlightColor = asset.ReadColor();
		this.creditsNormalColor = asset.ReadColor();
		this.optionsValuesColor = asset.ReadColor();
		this.menuSprite = asset.ReadSprite();
		this.helpSprite = asset.ReadSprite();
		this.splashScreens[0] = asset.ReadSprite();
		this.splashScreens[1] = asset.ReadSprite();
		this.itemLeftSprite = asset.ReadSprite();
		this.itemLeftDisabledSprite = asset.ReadSprite();
		this.itemRightSprite = asset.ReadSprite();
		this.itemRightDisabledSprite = asset.ReadSprite();
		this.cursorSprite = asset.ReadSprite();
		this.blackSquareSprite = asset.ReadSprite();
		this.menuGame.m_inventoryButtonSprite = asset.ReadSprite();
		this.chapterCount = asset.ReadDataInt32();
		this.chapterBoxIds = new int[this.chapterCount];
		this.chapterSprites = new Sprite[this.chapterCount];
		this.chapterLockedSprites = new Sprite[this.chapterCount];
		for (int i = 0; i < this.chapterCount; i++) {
			this.chapterBoxIds[i] = asset.ReadDataInt32();
			this.chapterSprites[i] = asset.ReadSprite();
			this.chapterLockedSprites[i] = asset.ReadSprite();
		}
		int credits = asset.ReadDataInt16();
		for (int i = 0; i < credits; i++) {
			this.menuGame.creditLines.Add(asset.ReadDataTerm());
		}
		int styles = asset.ReadDataInt16();
		for (int i = 0; i < styles; i++) {
			this.colorFilterStyles.Add(asset.ReadDataString(), asset.ReadDataInt16());
		}
		Sprite filter = asset.ReadSprite();
		filter.Read(graphicsAsset);
		this.filterTexture = filter.texture2D;
		this.effectArray = new Effect[asset.ReadDataInt16()];
		for (int i = 0; i < this.effectArray.Length; i++) {
			this.effectArray[i] = new Effect();
			this.effectArray[i].identifier = asset.ReadDataString();
			this.effectArray[i].SetupEffect(asset);
		}
		this.objectArray = new Obj[asset.ReadDataInt16()];
		for (int i = 0; i < this.objectArray.Length; i++) {
			this.objectArray[i] = this.ReadObj(asset);
		}
		this.playerArray = new Player[asset.ReadDataByte()];
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i] = this.ReadPlayer(asset);
		}
		this.sceneArray = new Scene[asset.ReadDataByte()];
		for (int i = 0; i < this.sceneArray.Length; i++) {
			this.sceneArray[i] = this.ReadScene(asset);
		}
		this.dialogArray = new Dialog[asset.ReadDataInt16()];
		for (int i = 0; i < this.dialogArray.Length; i++) {
			this.dialogArray[i] = this.ReadDialog(asset);
		}
		this.cinematicArray = new Cinematic[asset.ReadDataByte()];
		for (int i = 0; i < this.cinematicArray.Length; i++) {
			this.cinematicArray[i] = this.ReadCinematic(asset);
		}
		this.soundArray = new Sound[asset.ReadDataInt16()];
		for (int i = 0; i < this.soundArray.Length; i++) {
			this.soundArray[i] = asset.ReadSound(Sound.TYPE.SFX);
		}
		this.scenario.ReadBoxes(asset);
		asset.Close();
		// Sprites kept loaded: menu, arrows, cursor, black square, options preview, portraits.
		Sprite[] kept = { this.menuSprite, this.itemLeftSprite, this.itemLeftDisabledSprite, this.itemRightSprite, this.itemRightDisabledSprite, this.cursorSprite, this.blackSquareSprite, this.menuGame.m_inventoryButtonSprite };
		for (int i = 0; i < kept.Length; i++) {
			if (kept[i] != null) {
				kept[i].Read(graphicsAsset);
			}
		}
		for (int i = 0; i < this.playerArray.Length; i++) {
			if (this.playerArray[i].icon != null) {
				this.playerArray[i].icon.Read(graphicsAsset);
			}
		}
		this.UpdateLayout(true);
		// Resets scenes, objects, players, dialogs, then the scenario (which shows sentences).
		this.Reset();
		// MenuGame draws the splash screens but never loads them.
		for (int i = 0; i < 2; i++) {
			if (this.splashScreens[i] != null) {
				this.splashScreens[i].Read(graphicsAsset);
			}
		}
		graphicsAsset.Close();
		this.menuGame.Open((this.splashScreens[0] != null) ? MenuGame.ID_SPLASH1 : MenuGame.ID_MAIN, true);
	}
	private Rectangle ReadRect(Asset asset) {
		return new Rectangle(asset.ReadDataInt16(), asset.ReadDataInt16(), asset.ReadDataInt16(), asset.ReadDataInt16());
	}
	private UserEvent[] ReadEvents(Asset asset) {
		UserEvent[] events = new UserEvent[asset.ReadDataInt16()];
		for (int i = 0; i < events.Length; i++) {
			events[i] = new UserEvent();
			events[i].type = asset.ReadDataByte();
			events[i].objectName = asset.ReadDataString();
			events[i].targetName = asset.ReadDataString();
			events[i].script = asset.ReadScript();
		}
		return events;
	}
	private Obj ReadObj(Asset asset) {
		Obj obj = new Obj();
		obj.identifier = asset.ReadDataString();
		obj.hotspotX = asset.ReadDataInt16();
		obj.hotspotY = asset.ReadDataInt16();
		obj.unusedA = asset.ReadDataInt16();
		obj.unusedB = asset.ReadDataInt16();
		obj.walkSpeedX = asset.ReadDataInt16();
		obj.walkSpeedY = asset.ReadDataInt16();
		obj.hasTrail = asset.ReadDataBool();
		obj.trailPeriod = asset.ReadDataInt16() / 1000f;
		obj.trailLength = asset.ReadDataByte();
		obj.turnOnTheSpot = asset.ReadDataBool();
		obj.turnStepTime = asset.ReadDataInt16() / 1000f;
		obj.speakingColor = asset.ReadColor();
		obj.neverDrawn = asset.ReadDataBool();
		obj.caption = asset.ReadDataTerm();
		obj.notClickable = asset.ReadDataBool();
		obj.useHitBox = asset.ReadDataBool();
		obj.icon = asset.ReadSprite();
		obj.secondIcon = asset.ReadSprite();
		obj.sprites = new Sprite[asset.ReadDataInt16()];
		for (int i = 0; i < obj.sprites.Length; i++) {
			obj.sprites[i] = asset.ReadSprite();
			obj.sprites[i].packGroup = (PACKGROUP)asset.ReadDataByte();
			obj.sprites[i].label = asset.ReadDataString();
		}
		obj.subObjects = new SubObj[asset.ReadDataByte()];
		for (int i = 0; i < obj.subObjects.Length; i++) {
			obj.subObjects[i] = new SubObj();
			obj.subObjects[i].owner = obj;
			obj.subObjects[i].name = asset.ReadDataString();
			obj.subObjects[i].caption = asset.ReadDataTerm();
		}
		obj.anims = new Anim[asset.ReadDataByte()];
		for (int i = 0; i < obj.anims.Length; i++) {
			obj.anims[i] = this.ReadAnim(asset, obj);
		}
		obj.userEventArray = this.ReadEvents(asset);
		return obj;
	}
	private Anim ReadAnim(Asset asset, Obj obj) {
		Anim anim = new Anim();
		anim.name = asset.ReadDataString();
		anim.fps = asset.ReadDataByte();
		anim.triggerFrame = asset.ReadDataInt16();
		anim.loopCount = asset.ReadDataInt16();
		anim.innerLoopStart = asset.ReadDataInt16();
		anim.innerLoopEnd = asset.ReadDataInt16();
		anim.innerLoopCount = asset.ReadDataInt16();
		anim.profile = (PROFILE)asset.ReadDataByte();
		anim.directions = new AnimDir[AnimDir.COUNT];
		for (int d = 0; d < AnimDir.COUNT; d++) {
			anim.directions[d] = new AnimDir();
			anim.directions[d].m_id = d;
			anim.directions[d].m_frames = new Frame[asset.ReadDataByte()];
			for (int f = 0; f < anim.directions[d].m_frames.Length; f++) {
				anim.directions[d].m_frames[f] = this.ReadFrame(asset, obj);
			}
			anim.frameCount += anim.directions[d].m_frames.Length;
		}
		anim.defaultDirection = anim.directions[asset.ReadDataByte()];
		anim.sprites = new List<Sprite>();
		int count = asset.ReadDataByte();
		for (int i = 0; i < count; i++) {
			anim.sprites.Add(obj.sprites[asset.ReadDataInt16()]);
		}
		return anim;
	}
	private Frame ReadFrame(Asset asset, Obj obj) {
		Frame frame = new Frame();
		frame.m_unusedA = asset.ReadDataInt16();
		frame.m_unusedB = asset.ReadDataInt16();
		frame.m_destination = this.ReadRect(asset);
		frame.m_noMask = asset.ReadDataBool();
		frame.m_mask = asset.ReadMask();
		int sprite = asset.ReadDataInt16();
		frame.m_sprite = (sprite == -1) ? null : obj.sprites[sprite];
		frame.m_source = this.ReadRect(asset);
		frame.m_rotated = asset.ReadDataBool();
		frame.m_flipped = asset.ReadDataBool();
		frame.m_subObjRects = new Rectangle[asset.ReadDataByte()];
		for (int i = 0; i < frame.m_subObjRects.Length; i++) {
			frame.m_subObjRects[i] = this.ReadRect(asset);
		}
		return frame;
	}
	private Player ReadPlayer(Asset asset) {
		Player player = new Player();
		player.identifier = asset.ReadDataString();
		player.sceneScrolling = asset.ReadDataBool();
		player.smooth = asset.ReadDataBool();
		player.m_skipItemIcons = asset.ReadDataBool();
		player.icon = asset.ReadSprite();
		player.userEventArray = this.ReadEvents(asset);
		return player;
	}
	private Scene ReadScene(Asset asset) {
		Scene scene = new Scene();
		scene.identifier = asset.ReadDataString();
		scene.soundtrack = asset.ReadDataString();
		scene.width = asset.ReadDataInt16();
		scene.height = asset.ReadDataInt16();
		scene.m_background = asset.ReadBackgroundSprite();
		scene.m_backgroundVisibleAtStart = asset.ReadDataBool();
		scene.m_backgroundEffectAtStart = this.FindEffect(asset.ReadDataString());
		scene.m_sceneEffectAtStart = this.FindEffect(asset.ReadDataString());
		for (int i = 0; i < 4; i++) {
			scene.m_maskLayers[i] = asset.ReadBackgroundSprite();
			scene.m_maskVisibleAtStart[i] = asset.ReadDataBool();
			scene.m_maskEffectsAtStart[i] = this.FindEffect(asset.ReadDataString());
			scene.m_maskSpeeds[i] = asset.ReadDataInt16() / 1000f;
		}
		for (int i = 0; i < 2; i++) {
			scene.m_farLayers[i] = asset.ReadBackgroundSprite();
			scene.m_farVisibleAtStart[i] = asset.ReadDataBool();
			scene.m_farEffectsAtStart[i] = this.FindEffect(asset.ReadDataString());
			scene.m_farSpeeds[i] = asset.ReadDataInt16() / 1000f;
		}
		// The narrator speaks for no object.
		scene.m_narrator = new SceneObj();
		scene.m_narrator.m_scene = scene;
		scene.objArray = new SceneObj[asset.ReadDataByte()];
		for (int i = 0; i < scene.objArray.Length; i++) {
			scene.objArray[i] = this.ReadSceneObj(asset, scene);
		}
		scene.m_drawOrder = new SceneObj[scene.objArray.Length];
		scene.labelArray = new SceneLabel[asset.ReadDataByte()];
		for (int i = 0; i < scene.labelArray.Length; i++) {
			SceneLabel label = new SceneLabel();
			label.scene = scene;
			label.name = asset.ReadDataString();
			label.x = asset.ReadDataInt16();
			label.y = asset.ReadDataInt16();
			label.width = asset.ReadDataInt16();
			label.height = asset.ReadDataInt16();
			label.caption = asset.ReadDataTerm();
			label.showTitle = asset.ReadDataBool();
			label.forward = asset.ReadDataBool();
			scene.labelArray[i] = label;
		}
		scene.doorArray = new SceneDoor[asset.ReadDataByte()];
		for (int i = 0; i < scene.doorArray.Length; i++) {
			SceneDoor door = new SceneDoor();
			door.scene = scene;
			door.name = asset.ReadDataString();
			door.x = asset.ReadDataInt16();
			door.y = asset.ReadDataInt16();
			door.width = asset.ReadDataInt16();
			door.height = asset.ReadDataInt16();
			door.caption = asset.ReadDataTerm();
			door.complyHastyOnes = asset.ReadDataBool();
			scene.doorArray[i] = door;
		}
		scene.userEventArray = this.ReadEvents(asset);
		for (int i = 0; i < scene.userEventArray.Length; i++) {
			if (scene.userEventArray[i].type == UserEvent.EXECUTE) {
				scene.m_hasExecuteEvent = true;
			}
		}
		scene.goalArray = new Goal[asset.ReadDataByte()];
		for (int i = 0; i < scene.goalArray.Length; i++) {
			Goal goal = new Goal();
			goal.name = asset.ReadDataString();
			goal.goalStateArray = new GoalState[asset.ReadDataByte()];
			for (int j = 0; j < goal.goalStateArray.Length; j++) {
				goal.goalStateArray[j] = new GoalState();
				goal.goalStateArray[j].name = asset.ReadDataString();
				goal.goalStateArray[j].enterScript = asset.ReadScript();
				goal.goalStateArray[j].leaveScript = asset.ReadScript();
			}
			scene.goalArray[i] = goal;
		}
		return scene;
	}
	private SceneObj ReadSceneObj(Asset asset, Scene scene) {
		SceneObj sceneObj = new SceneObj();
		sceneObj.m_scene = scene;
		sceneObj.currentObject = this.FindObject(asset.ReadDataString());
		sceneObj.x = asset.ReadDataInt16();
		sceneObj.y = asset.ReadDataInt16();
		sceneObj.m_depthBias = asset.ReadDataInt16();
		sceneObj.m_usePlacedY = asset.ReadDataBool();
		sceneObj.m_speedX = sceneObj.currentObject.walkSpeedX;
		sceneObj.m_speedY = sceneObj.currentObject.walkSpeedY;
		sceneObj.m_scaleYs = new int[asset.ReadDataByte()];
		sceneObj.m_scales = new float[sceneObj.m_scaleYs.Length];
		for (int i = 0; i < sceneObj.m_scaleYs.Length; i++) {
			sceneObj.m_scaleYs[i] = asset.ReadDataInt16();
			sceneObj.m_scales[i] = asset.ReadDataInt16() / 1000f;
		}
		sceneObj.m_zoomYs = new int[asset.ReadDataByte()];
		sceneObj.m_zooms = new float[sceneObj.m_zoomYs.Length];
		for (int i = 0; i < sceneObj.m_zoomYs.Length; i++) {
			sceneObj.m_zoomYs[i] = asset.ReadDataInt16();
			sceneObj.m_zooms[i] = asset.ReadDataInt16() / 1000f;
		}
		sceneObj.m_spotPaths = new SpotPath[8];
		for (int i = 0; i < 8; i++) {
			int spots = asset.ReadDataByte();
			if (spots > 0) {
				sceneObj.m_spotPaths[i] = new SpotPath();
				sceneObj.m_spotPaths[i].m_spots = new Spot[spots];
				for (int j = 0; j < spots; j++) {
					Spot spot = new Spot();
					spot.x = asset.ReadDataInt16();
					spot.y = asset.ReadDataInt16();
					spot.name = asset.ReadDataString();
					spot.m_speed = asset.ReadDataInt16();
					spot.m_pause = asset.ReadDataInt16() / 1000f;
					sceneObj.m_spotPaths[i].m_spots[j] = spot;
				}
			}
		}
		sceneObj.m_sheets = new Sheet[8];
		for (int i = 0; i < 8; i++) {
			if (asset.ReadDataBool()) {
				sceneObj.m_sheets[i] = this.ReadSheet(asset);
			}
		}
		return sceneObj;
	}
	private Sheet ReadSheet(Asset asset) {
		Sheet sheet = new Sheet();
		List<SceneCell> cells = new List<SceneCell>();
		int runs = asset.ReadDataInt16();
		for (int i = 0; i < runs; i++) {
			int row = asset.ReadDataInt16();
			int column = asset.ReadDataInt16();
			int count = asset.ReadDataInt16();
			for (int j = 0; j < count; j++) {
				SceneCell cell = new SceneCell();
				cell.column = column + j;
				cell.row = row;
				for (int d = 0; d < AnimDir.COUNT; d++) {
					cell.allowedDirs[d] = true;
				}
				cells.Add(cell);
			}
		}
		int detailed = asset.ReadDataInt16();
		for (int i = 0; i < detailed; i++) {
			SceneCell cell = this.ReadCell(asset);
			cells.RemoveAll(c => c.column == cell.column && c.row == cell.row);
			cells.Add(cell);
		}
		List<SceneCell> zones = new List<SceneCell>();
		runs = asset.ReadDataInt16();
		for (int i = 0; i < runs; i++) {
			string name = asset.ReadDataString();
			int row = asset.ReadDataInt16();
			int column = asset.ReadDataInt16();
			int count = asset.ReadDataInt16();
			for (int j = 0; j < count; j++) {
				SceneCell zone = new SceneCell();
				zone.column = column + j;
				zone.row = row;
				zone.name = name;
				zones.Add(zone);
			}
		}
		sheet.m_cells = cells.ToArray();
		sheet.m_zones = zones.ToArray();
		sheet.m_path = new SheetPath(sheet);
		return sheet;
	}
	private SceneCell ReadCell(Asset asset) {
		SceneCell cell = new SceneCell();
		cell.column = asset.ReadDataInt16();
		cell.row = asset.ReadDataInt16();
		int turns = asset.ReadDataByte();
		for (int d = 0; d < AnimDir.COUNT; d++) {
			cell.allowedDirs[d] = (turns & (1 << d)) != 0;
		}
		cell.unusedFlag = asset.ReadDataBool();
		cell.unusedFirstValue = asset.ReadDataInt16();
		cell.unusedSecondValue = asset.ReadDataInt16();
		cell.name = asset.ReadDataString();
		cell.objectId = asset.ReadDataString();
		cell.objectBox = asset.ReadDataInt32();
		cell.objectAnim = asset.ReadDataString();
		cell.objectDir = (sbyte)asset.ReadDataSByte();
		cell.labelName = asset.ReadDataString();
		cell.labelBox = asset.ReadDataInt32();
		cell.labelAnim = asset.ReadDataString();
		cell.labelDir = (sbyte)asset.ReadDataSByte();
		cell.doorName = asset.ReadDataString();
		cell.doorBox = asset.ReadDataInt32();
		cell.doorAnim = asset.ReadDataString();
		cell.doorDir = (sbyte)asset.ReadDataSByte();
		cell.useCursorId = asset.ReadDataString();
		cell.useTargetId = asset.ReadDataString();
		cell.useBox = asset.ReadDataInt32();
		cell.useAnim = asset.ReadDataString();
		cell.useDir = (sbyte)asset.ReadDataSByte();
		cell.useLabelCursorId = asset.ReadDataString();
		cell.useLabelName = asset.ReadDataString();
		cell.useLabelBox = asset.ReadDataInt32();
		cell.useLabelAnim = asset.ReadDataString();
		cell.useLabelDir = (sbyte)asset.ReadDataSByte();
		return cell;
	}
	private Dialog ReadDialog(Asset asset) {
		Dialog dialog = new Dialog();
		dialog.m_identifier = asset.ReadDataString();
		dialog.m_startScript = asset.ReadScript();
		dialog.m_endScript = asset.ReadScript();
		List<int> ids = new List<int>();
		dialog.m_root = this.ReadSentence(asset, dialog, null, 0, ids);
		dialog.m_ids = ids.ToArray();
		return dialog;
	}
	private Sentence ReadSentence(Asset asset, Dialog dialog, Sentence parent, int index, List<int> ids) {
		Sentence sentence = new Sentence();
		sentence.m_dialog = dialog;
		sentence.m_parent = parent;
		sentence.m_index = index;
		sentence.m_id = asset.ReadDataInt16();
		sentence.m_isPlayer = asset.ReadDataBool();
		sentence.m_speaker = asset.ReadDataString();
		sentence.m_text = asset.ReadDataTerm();
		if (asset.ReadDataBool()) {
			sentence.m_voice = new SentenceVoice();
			for (int i = 0; i < this.languages.Length; i++) {
				int paragraphs = asset.ReadDataByte();
				for (int j = 0; j < paragraphs; j++) {
					sentence.m_voice.m_paths[i].Add(asset.ReadDataString());
				}
			}
		}
		sentence.m_closeBranch = asset.ReadDataBool();
		sentence.m_goToId = asset.ReadDataInt16();
		sentence.m_idsToShow = new int[asset.ReadDataByte()];
		for (int i = 0; i < sentence.m_idsToShow.Length; i++) {
			sentence.m_idsToShow[i] = asset.ReadDataInt16();
		}
		sentence.m_quitAfter = asset.ReadDataBool();
		sentence.m_direction = asset.ReadDataSByte();
		sentence.m_faceObject = asset.ReadDataString();
		sentence.m_keepDirection = asset.ReadDataBool();
		sentence.m_animName = asset.ReadDataString();
		sentence.m_keepAnim = asset.ReadDataBool();
		sentence.m_randomVariant = asset.ReadDataBool();
		sentence.m_noFallThrough = asset.ReadDataBool();
		sentence.m_choiceRequired = asset.ReadDataBool();
		sentence.m_neverHide = asset.ReadDataBool();
		sentence.m_showAtStart = asset.ReadDataBool();
		sentence.m_doNotSay = asset.ReadDataBool();
		sentence.m_onShow = asset.ReadDataInt32();
		sentence.m_onSuccess = asset.ReadDataInt32();
		sentence.m_tag = asset.ReadDataString();
		sentence.m_script = asset.ReadScript();
		int children = asset.ReadDataByte();
		// A leaf keeps m_children null: MenuDialog reads m_children[0] whenever it is not null.
		if (children > 0) {
			sentence.m_children = new Sentence[children];
			for (int i = 0; i < children; i++) {
				sentence.m_children[i] = this.ReadSentence(asset, dialog, sentence, i, ids);
			}
		}
		ids.Add(sentence.m_id);
		this.allSentences.Add(sentence);
		return sentence;
	}
	private Cinematic ReadCinematic(Asset asset) {
		Cinematic cinematic = new Cinematic();
		cinematic.m_identifier = asset.ReadDataString();
		cinematic.m_paths = new string[this.languages.Length];
		cinematic.m_soundtracks = new string[this.languages.Length];
		cinematic.m_subtitles = new List<CinematicText>[this.languages.Length];
		for (int i = 0; i < this.languages.Length; i++) {
			cinematic.m_paths[i] = asset.ReadDataString();
			cinematic.m_soundtracks[i] = asset.ReadDataString();
			cinematic.m_subtitles[i] = new List<CinematicText>();
			int count = asset.ReadDataByte();
			for (int j = 0; j < count; j++) {
				CinematicText text = new CinematicText();
				text.m_index = j;
				text.m_start = asset.ReadDataInt32() / 1000f;
				text.m_end = asset.ReadDataInt32() / 1000f;
				text.m_text = asset.ReadDataString();
				cinematic.m_subtitles[i].Add(text);
			}
		}
		cinematic.m_aspectRatio = asset.ReadDataInt16() / 1000f;
		cinematic.m_hasSubtitles = asset.ReadDataBool();
		cinematic.m_canSkip = asset.ReadDataBool();
		return cinematic;
	}

	// Update: clock, input, menu, then (unless the menu is open) cinematic or dialog, scenario
	// and scene, and the sounds unless paused.
	public void Update() {
		this.deltaTime = Math.Min(Time.deltaTime, 0.1f);
		this.elapsedTime += this.deltaTime;
		if (this.m_nextSceneId != null) {
			string sceneId = this.m_nextSceneId;
			this.m_nextSceneId = null;
			this.GoToScene(sceneId, true, false);
		}
		this.m_inputManager.Update();
		this.menuGame.Update();
		if (!this.menuGame.IsOpen()) {
			if (this.cinematicPlayer.IsActive()) {
				this.cinematicPlayer.Update();
			} else {
				this.menuDialog.Update();
				this.scenario.Update();
				if (this.GetCurrentScene() != null) {
					this.GetCurrentScene().Update();
				}
			}
		}
		if (this.m_pause) {
			return;
		}
		List<Sound> sounds = new List<Sound>(this.playingSfx);
		for (int i = 0; i < sounds.Count; i++) {
			sounds[i].CheckFinished();
		}
		if (this.voiceSoundtrack != null) {
			this.voiceSoundtrack.CheckFinished();
		}
		if (this.m_ambientFadeSeconds > 0f) {
			this.m_ambientFadeElapsed += this.deltaTime;
			if (this.m_ambientFadeElapsed >= this.m_ambientFadeSeconds) {
				this.StopAmbientNoise(0f);
			} else {
				this.m_ambientSound.SetVolume(this.m_ambientFadeVolume * (1f - this.m_ambientFadeElapsed / this.m_ambientFadeSeconds));
			}
		}
	}
	// Draw into a temporary target; PresentFrame blits it to previousRenderTarget and releases it.
	public void Draw() {
		this.previousRenderTarget = G.SetNewRenderTarget(G.CreateRenderTarget());
		Scene scene = this.GetCurrentScene();
		if (this.cinematicPlayer.IsActive()) {
			this.cinematicPlayer.Draw();
		} else if (scene != null) {
			scene.Draw();
			scene.DrawTexts();
			this.ShowHoverCaption(scene);
			Player player = this.getActivePlayer();
			if (this.isInventoryItemBarVisible && player != null) {
				int n = this.itemCellCount;
				G.graphicDevice.DrawSprite(this.blackSquareSprite.spriteMaterial, new Rectangle(0, this.screenArea.height - this.inventoryCellHeight, this.screenArea.width, this.inventoryCellHeight), 0.5f);
				G.graphicDevice.DrawSprite(((player.m_itemScroll > 0) ? this.itemLeftSprite : this.itemLeftDisabledSprite).spriteMaterial, this.inventoryCells[0], 1f);
				G.graphicDevice.DrawSprite(((player.m_itemScroll + n < player.inventory.Count) ? this.itemRightSprite : this.itemRightDisabledSprite).spriteMaterial, this.inventoryCells[n + 1], 1f);
				player.Draw();
			}
			if (!this.isInventoryDisabled && this.menuGame.m_inventoryButtonSprite != null) {
				G.graphicDevice.DrawSprite(this.menuGame.m_inventoryButtonSprite.spriteMaterial, this.inventoryCells[this.inventoryCells.Length - 1], 1f);
			}
		}
		this.menuDialog.Draw();
		this.menuGame.Draw();
		if (!G.m_isTouchMode) {
			Sprite cursor = (this.heldObject != null) ? this.heldObject.icon : this.cursorSprite;
			G.graphicDevice.DrawSprite(cursor.spriteMaterial, cursor.rectangle, 1f);
		}
		G.graphicDevice.PresentFrame();
	}
	// Caption of the label, object or door under the pointer, drawn above the pointer.
	private void ShowHoverCaption(Scene scene) {
		if (this.menuDialog.IsActive() || !this.IsInputEnabled()) {
			return;
		}
		int x = this.pointerSceneX;
		int y = this.pointerSceneY;
		Term caption = null;
		SceneLabel label = scene.FindLabelAt(x, y, true);
		SceneObj sceneObj = (label == null) ? scene.FindObjAt(x, y, this.heldObject == null) : null;
		SceneDoor door = scene.FindDoorAt(x, y);
		if (label != null) {
			caption = label.caption;
		} else if (sceneObj != null) {
			SubObj subObj = scene.FindSubObjAt(sceneObj, x, y);
			caption = (subObj != null) ? subObj.caption : sceneObj.currentObject.caption;
		} else if ((label = scene.FindLabelAt(x, y, false)) != null) {
			caption = label.caption;
		} else if (door != null) {
			caption = door.caption;
		}
		if (caption == null || caption.GetText().Length == 0) {
			return;
		}
		Point size = this.GetFont().GetTextSize(caption.GetText());
		this.GetFont().DrawText(caption.GetText(), this.pointerX - size.x / 2, this.pointerY - this.inventoryCellHeight / 2 - size.y, Color.white, 1f);
	}
	// Pause: every sound playing is paused, and resumed with the game; Update leaves them alone meanwhile.
	public void SetPause(bool pause) {
		this.m_pause = pause;
		List<Sound> sounds = new List<Sound>(this.playingSfx);
		sounds.Add(this.songSoundtrack);
		sounds.Add(this.ambientNoiseSoundtrack);
		sounds.Add(this.voiceSoundtrack);
		sounds.Add(this.cinematicPlayer.m_sound);
		for (int i = 0; i < sounds.Count; i++) {
			if (sounds[i] != null && sounds[i].audioSource != null) {
				if (pause) {
					sounds[i].audioSource.Pause();
				} else {
					sounds[i].audioSource.UnPause();
				}
			}
		}
	}

	public Shader GetShader(SHADER shader) {
		return this.m_shaders[(int)shader];
	}
	public string GetTextLanguageName() {
		return this.languages[this.textLanguage];
	}
	public string GetVoiceLanguageName() {
		return this.languages[this.voiceLanguage];
	}
	public string GetSubtitleModeText() {
		Term[] names = { Localization.termSubtitlesNone, Localization.termSubtitlesSlow, Localization.termSubtitlesFast, Localization.termSubtitlesManual };
		return names[(int)this.subtitleMode].GetText();
	}
	public string GetQualityText() {
		return ((this.quality == QUALITY.HIGH) ? Localization.termQualityHigh : Localization.termQualityLow).GetText();
	}
	public bool IsHighQuality() {
		return this.quality == QUALITY.HIGH;
	}
	// Text size: textSize 0..9 gives 0.5..1.4.
	public void ApplyTextSize() {
		this.latinFont.m_fontSize = 0.5f + 0.1f * this.textSize;
	}
	// Cell size: interfaceSize 0..5 gives 6/60..11/60 of the screen height.
	public void ApplyInterfaceSize() {
		this.inventoryCellWidth = this.screenArea.height * (6 + this.interfaceSize) / 60;
		this.inventoryCellHeight = this.inventoryCellWidth;
	}
	// Lays out the screen area (the height stays, the width follows the display), the cells and the
	// scenes. At start (init) it also applies quality, text size and cell size.
	public void UpdateLayout(bool init) {
		if (init) {
			Application.targetFrameRate = (this.quality == QUALITY.HIGH) ? G.FRAME_RATE_HIGH : G.FRAME_RATE_LOW;
			QualitySettings.vSyncCount = (this.quality == QUALITY.HIGH) ? 1 : 0;
			this.ApplyTextSize();
			this.ApplyInterfaceSize();
		}
		if (this.resolutionIndex != -1) {
			string[] size = this.screenResolutions[this.resolutionIndex].Split('x');
			Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), this.isFullScreen);
		} else if (this.isFullScreen != Screen.fullScreen) {
			Screen.SetResolution(Screen.width, Screen.height, this.isFullScreen);
		}
		this.screenArea.width = (int)Math.Round(this.screenArea.height * Screen.width / (double)Screen.height);
		G.InitScreen(Screen.width, Screen.height, Screen.fullScreen);
		this.screenRatio = G.viewRatio;
		// Bottom strip: [0] left arrow, [1..N] items, [N+1] right arrow, other players' portraits,
		// menu cell at the right end; the bar toggle cell sits at the top right.
		int w = this.inventoryCellWidth;
		int h = this.inventoryCellHeight;
		int portraits = Math.Max(this.playerArray.Length - 1, 0);
		this.itemCellCount = Math.Max(this.screenArea.width / w - 3 - portraits, 1);
		this.inventoryCells = new Rectangle[this.itemCellCount + 4 + portraits];
		int last = this.inventoryCells.Length - 1;
		for (int i = 0; i < last - 1; i++) {
			this.inventoryCells[i] = new Rectangle(i * w, this.screenArea.height - h, w, h);
		}
		this.inventoryCells[last - 1] = new Rectangle(this.screenArea.width - w, this.screenArea.height - h, w, h);
		this.inventoryCells[last] = new Rectangle(this.screenArea.width - 10 - w, 10, w, h);
		for (int i = 0; i < this.sceneArray.Length; i++) {
			this.sceneArray[i].UpdateLayout();
		}
	}
	private string OptionsPath() {
		return Path.Combine(Application.persistentDataPath, "options.sav");
	}
	public void writeOutOptions() {
		// m_lastUnlockedChapter rose (Box.SetDone): the game as it is now is that chapter's start.
		if (this.m_lastUnlockedChapter > this.m_chapterSaved) {
			this.m_chapterSaved = this.m_lastUnlockedChapter;
			this.SaveState(this.ChapterPath(this.m_lastUnlockedChapter));
		}
		using (FileStream stream = File.Create(this.OptionsPath())) {
			G.WriteByteInt(stream, this.textLanguage);
			G.WriteByteInt(stream, this.voiceLanguage);
			G.WriteByteInt(stream, (int)this.subtitleMode);
			G.WriteByteInt(stream, this.menuSoundsVolume);
			G.WriteByteInt(stream, this.menuSongVolume);
			G.WriteByteInt(stream, this.menuVoicesVolume);
			G.WriteByteInt(stream, this.menuAmbientNoiseVolume);
			G.WriteByteInt(stream, this.textSize);
			G.WriteByteInt(stream, this.interfaceSize);
			G.WriteByteInt(stream, (int)this.quality);
			G.WriteFourBytes(stream, this.resolutionIndex);
			G.WriteByteBool(stream, this.isFullScreen);
			G.WriteFourBytes(stream, this.m_lastUnlockedChapter);
		}
	}
	// A missing options file keeps the defaults.
	public void ReadOptions() {
		Asset asset = G.LoadAsset(this.OptionsPath(), true);
		if (asset == null) {
			return;
		}
		this.textLanguage = asset.ReadDataByte();
		this.voiceLanguage = asset.ReadDataByte();
		this.subtitleMode = (SUBTITLE)asset.ReadDataByte();
		this.menuSoundsVolume = asset.ReadDataByte();
		this.menuSongVolume = asset.ReadDataByte();
		this.menuVoicesVolume = asset.ReadDataByte();
		this.menuAmbientNoiseVolume = asset.ReadDataByte();
		this.textSize = asset.ReadDataByte();
		this.interfaceSize = asset.ReadDataByte();
		this.quality = (QUALITY)asset.ReadDataByte();
		this.resolutionIndex = asset.ReadDataInt32();
		this.isFullScreen = asset.ReadDataBool();
		this.m_lastUnlockedChapter = asset.ReadDataInt32();
		this.m_chapterSaved = this.m_lastUnlockedChapter;
		asset.Close();
	}

	public FontType GetFont() {
		return this.latinFont;
	}
	public Player getActivePlayer() {
		return this.m_activePlayer;
	}
	public Scene FindScene(string id) {
		for (int i = 0; i < this.sceneArray.Length; i++) {
			if (G.Compare(this.sceneArray[i].identifier, id) == 0) {
				return this.sceneArray[i];
			}
		}
		return null;
	}
	public Obj FindObject(string id) {
		for (int i = 0; i < this.objectArray.Length; i++) {
			if (G.Compare(this.objectArray[i].identifier, id) == 0) {
				return this.objectArray[i];
			}
		}
		return null;
	}
	public Cinematic FindCinematic(string id) {
		for (int i = 0; i < this.cinematicArray.Length; i++) {
			if (G.Compare(this.cinematicArray[i].m_identifier, id) == 0) {
				return this.cinematicArray[i];
			}
		}
		return null;
	}
	public Effect FindEffect(string id) {
		if (id == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.effectArray.Length; i++) {
			if (G.Compare(this.effectArray[i].identifier, id) == 0) {
				return this.effectArray[i];
			}
		}
		return null;
	}
	public Variable FindVariable(string name) {
		for (int i = 0; i < this.variableList.Count; i++) {
			if (G.Compare(this.variableList[i].name, name) == 0) {
				return this.variableList[i];
			}
		}
		return null;
	}
	public Scene GetCurrentScene() {
		return this.m_currentScene;
	}
	// "" is the current scene.
	public SceneObj FindSceneObject(string sceneId, string objId) {
		Scene scene = (sceneId == string.Empty) ? this.m_currentScene : this.FindScene(sceneId);
		return (scene == null) ? null : scene.FindSceneObj(objId);
	}
	public bool IsBoxDone(int id) {
		Box box = this.scenario.FindBox(id);
		return box != null && box.m_done;
	}
	// Portraits of the players other than the active one, from cell itemCellCount + 2 on.
	public Player FindPlayerAt(int x, int y) {
		int cell = this.itemCellCount + 2;
		for (int i = 0; i < this.playerArray.Length; i++) {
			if (this.playerArray[i] == this.m_activePlayer) {
				continue;
			}
			if (this.inventoryCells[cell].Contains(x, y)) {
				return this.playerArray[i];
			}
			cell++;
		}
		return null;
	}

	// The current scene's events first, then the object's, then the active player's (param1, "*").
	private void FireEvent(int type, Obj obj, string param1, string param2, bool twice) {
		Scene scene = this.GetCurrentScene();
		bool found = scene != null && scene.RunUserEvents(type, param1, param2, false, twice, null);
		if (obj != null && obj.RunUserEvents(type, param1, param2, found, twice)) {
			found = true;
		}
		if (!found && this.m_activePlayer != null) {
			this.m_activePlayer.RunUserEvents(type, param1, "*", false, false);
		}
	}
	public void FireSelectEvent(Obj obj, SubObj subObj) {
		this.FireEvent(UserEvent.SELECT, obj, obj.identifier, (subObj == null) ? string.Empty : subObj.name, false);
	}
	public void FireSelectExEvent(Obj obj, SubObj subObj) {
		this.FireEvent(UserEvent.SELECTEX, obj, obj.identifier, (subObj == null) ? string.Empty : subObj.name, false);
	}
	public void FireUseEvent(Obj objA, Obj objB, SubObj subObj, bool twice) {
		this.FireEvent(UserEvent.USE, objB, objA.identifier, objB.identifier, twice);
	}
	// Leaves the current scene (EXIT) and enters sceneId (ENTER, or ENTERSWITCH when bySwitch);
	// "" leaves to no scene. Not immediate (a script's goToScene), the change waits for the start of
	// the next frame, where no scene is being updated.
	public void GoToScene(string sceneId, bool immediate, bool bySwitch) {
		if (!immediate) {
			this.m_nextSceneId = sceneId;
			return;
		}
		Scene next = this.FindScene(sceneId);
		if (this.m_currentScene != null) {
			this.FireEvent(UserEvent.EXIT, null, this.m_currentScene.identifier, string.Empty, false);
			this.m_currentScene.Unload(next);
		}
		this.m_currentScene = next;
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].m_sceneObj = null;
		}
		if (next == null) {
			return;
		}
		next.UpdateLayout();
		next.Read();
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].m_sceneObj = next.FindSceneObj(this.playerArray[i].currentObject);
		}
		this.FireEvent(bySwitch ? UserEvent.ENTERSWITCH : UserEvent.ENTER, null, next.identifier, string.Empty, false);
	}
	// Makes playerId active. The previous player stops, its scene and position kept; the new player
	// goes back to the scene and position where it was left.
	public void SetActivePlayer(string playerId) {
		Player next = null;
		for (int i = 0; i < this.playerArray.Length; i++) {
			if (G.Compare(this.playerArray[i].identifier, playerId) == 0) {
				next = this.playerArray[i];
				break;
			}
		}
		if (next == null) {
			return;
		}
		Player previous = this.m_activePlayer;
		bool switched = previous != null && previous != next;
		if (switched) {
			if (previous.m_sceneObj != null) {
				previous.m_sceneObj.CancelWalk(false);
				previous.m_lastScene = this.m_currentScene;
				previous.m_lastX1K = previous.m_sceneObj.m_x1K;
				previous.m_lastY1K = previous.m_sceneObj.m_y1K;
			}
			this.FireEvent(UserEvent.SWITCH, null, next.identifier, string.Empty, false);
		}
		this.m_activePlayer = next;
		if (switched && next.m_lastScene != null && next.m_lastScene != this.m_currentScene) {
			this.GoToScene(next.m_lastScene.identifier, true, true);
		} else if (this.m_currentScene != null) {
			next.m_sceneObj = this.m_currentScene.FindSceneObj(next.currentObject);
		}
		if (this.m_currentScene == null) {
			return;
		}
		if (switched && next.m_sceneObj != null && next.m_lastScene == this.m_currentScene) {
			next.m_sceneObj.m_x1K = next.m_lastX1K;
			next.m_sceneObj.m_y1K = next.m_lastY1K;
			next.m_sceneObj.m_lastCellX = next.m_lastX1K / 16000;
			next.m_sceneObj.m_lastCellY = next.m_lastY1K / 16000;
		}
		this.m_currentScene.ScrollToPlayer();
	}
	public void SetObjectVisible(string sceneId, string objId, bool visible) {
		SceneObj sceneObj = this.FindSceneObject(sceneId, objId);
		if (sceneObj != null) {
			sceneObj.m_visibility = visible ? 1 : 0;
		}
	}
	// Starts dialog at sentenceId (0 = its root) after running its start script.
	public void StartDialog(string dialog, int sentenceId) {
		Dialog found = null;
		for (int i = 0; i < this.dialogArray.Length; i++) {
			if (G.Compare(this.dialogArray[i].m_identifier, dialog) == 0) {
				found = this.dialogArray[i];
				break;
			}
		}
		if (found == null) {
			return;
		}
		Sentence sentence = (sentenceId == 0) ? found.m_root : found.FindSentence(sentenceId);
		if (sentence == null) {
			return;
		}
		this.menuDialog.Quit();
		this.menuDialog.dialog = found;
		this.menuDialog.currentSentence = sentence;
		this.menuDialog.dialogGeneration++;
		found.m_startScript.Run();
		this.menuDialog.Next(sentence, false, true);
	}
	public void StopVoice() {
		this.m_voiceSound.Stop();
	}
	public void PlayVoice(string voice) {
		this.m_voiceSound.Stop();
		if (voice != string.Empty) {
			this.m_voiceSound.name = voice;
			this.m_voiceSound.Play(1f);
		}
	}
	// End of a cinematic box: CINEMATIC event, then the scene music again if a song replaced it.
	public void OnCinematicEnd(string data) {
		this.FireEvent(UserEvent.CINEMATIC, null, data, string.Empty, false);
		Scene scene = this.GetCurrentScene();
		if (scene != null && scene.soundtrack != string.Empty && this.sceneSoundtrack == null) {
			this.musicSound.name = scene.soundtrack;
			this.musicSound.Play(1f);
			this.sceneSoundtrack = this.musicSound;
		}
	}
	// New game from the game: everything back to its start state; the scenario restarts at box 0.
	public void Reset() {
		this.cinematicPlayer.Stop();
		this.menuDialog.Reset();
		this.m_currentScene = null;
		this.doStopSong();
		this.StopAmbientNoise(0f);
		this.m_voiceSound.Stop();
		List<Sound> sounds = new List<Sound>(this.playingSfx);
		for (int i = 0; i < sounds.Count; i++) {
			sounds[i].Stop();
		}
		for (int i = 0; i < this.sceneArray.Length; i++) {
			this.sceneArray[i].Reset();
		}
		for (int i = 0; i < this.objectArray.Length; i++) {
			this.objectArray[i].Reset();
		}
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].Reset();
		}
		for (int i = 0; i < this.dialogArray.Length; i++) {
			this.dialogArray[i].Reset();
		}
		this.variableList.Clear();
		this.m_activePlayer = null;
		this.heldObject = null;
		this.isInventoryItemBarVisible = false;
		this.isGameOver = false;
		this.isSaveDisabled = false;
		this.isInventoryDisabled = false;
		this.isInputBlocked = false;
		this.scenario.Reset();
	}
	public void Log(string text) {
		Debug.Log(text);
	}
	// Opens the main menu from the game.
	public void OpenMenu(bool open) {
		if (open && !this.menuGame.IsOpen()) {
			this.heldObject = null;
			this.isInventoryItemBarVisible = false;
			this.menuGame.Open(MenuGame.ID_MAIN, false, this.isSaveDisabled, false);
		}
	}
	public bool IsInputEnabled() {
		return !this.isInputBlocked;
	}
	public bool IsSkipBlocked() {
		return false;
	}

	// Songs and scene soundtracks share the looping music channel musicSound.
	public void doPlaySong(string name, float volume) {
		this.musicSound.name = name;
		this.musicSound.Play(volume);
		this.sceneSoundtrack = null;
	}
	public void doStopSong() {
		this.musicSound.Stop();
		this.sceneSoundtrack = null;
	}
	public bool isMusicOn() {
		return this.songSoundtrack != null;
	}
	public void PlayAmbientNoise(string name, float volume) {
		this.m_ambientFadeSeconds = 0f;
		this.m_ambientSound.name = name;
		this.m_ambientSound.Play(volume);
	}
	// Fades the ambient noise out over seconds (advanced in Update); 0 stops it now.
	public void StopAmbientNoise(float seconds) {
		if (seconds <= 0f) {
			this.m_ambientFadeSeconds = 0f;
			this.m_ambientSound.Stop();
			return;
		}
		this.m_ambientFadeSeconds = seconds;
		this.m_ambientFadeElapsed = 0f;
		this.m_ambientFadeVolume = this.m_ambientSound.GetVolume();
	}

	// Save layout (raw, G's writers): s time stamp, i32 length of the rest (G.IsSaveValid refuses
	// a file of another length), s scene id, s active player id, i16 variables, n x (s name,
	// s value), bool isSaveDisabled, bool isInventoryDisabled, then Scenario, every Obj, Scene (with its SceneObjs), Player
	// and Dialog in their array order. A chapter start is the same layout in chapter<n>.sav.
	public void Save(int slot) {
		this.SaveState(G.SaveFilePath(slot));
	}
	private string ChapterPath(int chapter) {
		return Path.Combine(Application.persistentDataPath, "chapter" + chapter + ".sav");
	}
	private void SaveState(string path) {
		MemoryStream body = new MemoryStream();
		G.WriteString(body, (this.m_currentScene == null) ? string.Empty : this.m_currentScene.identifier);
		G.WriteString(body, (this.m_activePlayer == null) ? string.Empty : this.m_activePlayer.identifier);
		G.WriteTwoBytes(body, this.variableList.Count);
		for (int i = 0; i < this.variableList.Count; i++) {
			G.WriteString(body, this.variableList[i].name);
			G.WriteString(body, this.variableList[i].value);
		}
		G.WriteByteBool(body, this.isSaveDisabled);
		G.WriteByteBool(body, this.isInventoryDisabled);
		this.scenario.Save(body);
		for (int i = 0; i < this.objectArray.Length; i++) {
			this.objectArray[i].Save(body);
		}
		for (int i = 0; i < this.sceneArray.Length; i++) {
			this.sceneArray[i].Save(body);
		}
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].Save(body);
		}
		for (int i = 0; i < this.dialogArray.Length; i++) {
			this.dialogArray[i].Save(body);
		}
		using (FileStream stream = File.Create(path)) {
			G.WriteString(stream, DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture));
			G.WriteFourBytes(stream, (int)body.Length);
			body.WriteTo(stream);
		}
	}
	// Loads save slot n, or chapter n's start: a new game's reset, the saved state over it, then the
	// saved scene entered again (ENTER) and LOAD fired.
	public void Load(int n, bool chapter) {
		Asset asset = G.LoadAsset(chapter ? this.ChapterPath(n) : G.SaveFilePath(n), true);
		this.Reset();
		asset.ReadDataString();
		asset.ReadDataInt32();
		string scene = asset.ReadDataString();
		string player = asset.ReadDataString();
		int variables = asset.ReadDataInt16();
		for (int i = 0; i < variables; i++) {
			Variable variable = new Variable();
			variable.name = asset.ReadDataString();
			variable.value = asset.ReadDataString();
			this.variableList.Add(variable);
		}
		this.isSaveDisabled = asset.ReadDataBool();
		this.isInventoryDisabled = asset.ReadDataBool();
		this.scenario.Load(asset);
		for (int i = 0; i < this.objectArray.Length; i++) {
			this.objectArray[i].Load(asset);
		}
		for (int i = 0; i < this.sceneArray.Length; i++) {
			this.sceneArray[i].Load(asset);
		}
		for (int i = 0; i < this.playerArray.Length; i++) {
			this.playerArray[i].Load(asset);
		}
		for (int i = 0; i < this.dialogArray.Length; i++) {
			this.dialogArray[i].Load(asset);
		}
		asset.Close();
		this.SetActivePlayer(player);
		this.GoToScene(scene, true, false);
		this.FireEvent(UserEvent.LOAD, null, scene, string.Empty, false);
	}
}
