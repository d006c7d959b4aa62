/*
 * Holds one scene with its layered background sprites, scene objects, labels, doors, goals and
 * scripted events, and drives them each frame. Read loads graphics from an asset and resets scroll
 * and zoom state. Update advances scrolling, zoom, timed delays and every element, then resorts
 * the draw order. Draw renders far layers, background, objects in depth order, foreground mask
 * layers, then the zoom pass, scene effect and letterbox bars. Save and Load move the changeable
 * visibility, effect and caption state in one fixed order, and Reset restores start values after
 * Unload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Scene {
	public string identifier;
	public string soundtrack;
	/// <summary>
	/// Start values for visibility and effects, which Reset copies into the live fields; there are
	/// four mask slots and two far slots, and any slot may be null.
	/// </summary>
	public bool[] m_farVisibleAtStart = new bool[2];
	public bool m_backgroundVisibleAtStart;
	public bool[] m_maskVisibleAtStart = new bool[4];
	public BackgroundSprite m_background;
	public BackgroundSprite[] m_maskLayers = new BackgroundSprite[4];
	public BackgroundSprite[] m_farLayers = new BackgroundSprite[2];
	public Effect m_sceneEffectAtStart;
	public Effect[] m_maskEffectsAtStart = new Effect[4];
	public Effect m_backgroundEffectAtStart;
	public Effect[] m_farEffectsAtStart = new Effect[2];
	public SceneObj m_narrator;
	public SceneObj[] objArray;
	public SceneLabel[] labelArray;
	public SceneDoor[] doorArray;
	public UserEvent[] userEventArray;
	public bool m_hasExecuteEvent;
	public Goal[] goalArray;
	public int width;
	public int height;
	public int m_unusedFirstInt;
	public int m_unusedSecondInt;
	/// <summary>
	/// Parallax speed per layer. A speed of 0 spreads the layer's extra width over the whole scroll
	/// range in Draw; any other value shifts the layer by m_scrollX times that speed.
	/// </summary>
	public float[] m_maskSpeeds = new float[4];
	public float[] m_farSpeeds = new float[2];
	/// <summary>
	/// m_rcAll spans the full scene width. m_rcView is the visible part, clipped to the screen
	/// width and centred when the scene is narrower (see UpdateLayout).
	/// </summary>
	public Rectangle m_rcAll;
	public Rectangle m_rcView;
	/// <summary>
	/// -1 snaps to the player on the next UpdateScroll, 0 follows the player, 1 eases to a ScrollTo
	/// target, and 2 eases to the player and then returns to 0.
	/// </summary>
	public int m_scrollMode = -1;
	public float m_zoom;
	/// <summary>
	/// A value of 0 makes the next UpdateZoom snap instead of easing; Read sets it to 0.
	/// </summary>
	public float m_targetZoom;
	public int m_zoomOffsetX;
	public int m_zoomOffsetY;
	/// <summary>
	/// The screen rectangle scaled by m_zoom and centred on the screen; Draw stretches the rendered
	/// scene into it.
	/// </summary>
	public Rectangle m_rcZoom;
	public bool m_hasScrolling;
	public int m_scrollX;
	public float m_scrollProgress;
	public int m_scrollStartX;
	public int m_scrollEndX;
	/// <summary>
	/// objArray sorted ascending by m_depthY + m_depthBias. Draw uses this order, and FindObjAt
	/// tests it from the last entry backwards.
	/// </summary>
	public SceneObj[] m_drawOrder;
	/// <summary>
	/// Pending timers: Update advances and fires them, and CancelDelays and Unload remove them.
	/// </summary>
	public List<Delay> m_delays = new List<Delay>();
	public Effect m_sceneEffect;
	public Effect[] m_maskEffects = new Effect[4];
	public Effect m_backgroundEffect;
	public Effect[] m_farEffects = new Effect[2];
	/// <summary>
	/// Fade state per mask. A direction above 0 fades in, below 0 fades out and hides the layer at
	/// the end, and 0 draws with the fixed alpha in m_maskAlphas.
	/// </summary>
	public float[] m_maskFadeDirections = new float[4];
	public float[] m_maskFadeElapsed = new float[4];
	public float[] m_maskFadeDurations = new float[4];
	public float[] m_maskAlphas = new float[4];

	/// <summary>
	/// Centres a scene narrower than the screen and enables scrolling for a wider one. For example,
	/// with an 800-wide screen, width 640 gives m_rcView.x = 80 and no scrolling, while width 1280
	/// gives x = 0, a view width of 800 and m_hasScrolling true. m_rcAll is copied before the width
	/// is clipped, so it keeps the full scene width.
	/// </summary>
	public void UpdateLayout() {
		this.m_rcView.x = ((this.width < G.gameReference.screenArea.width) ? ((G.gameReference.screenArea.width - this.width) / 2) : 0);
		this.m_rcView.y = 0;
		this.m_rcView.width = this.width;
		this.m_rcView.height = this.height;
		this.m_rcAll = this.m_rcView;
		if (this.m_rcView.width > G.gameReference.screenArea.width) {
			this.m_rcView.width = G.gameReference.screenArea.width;
			this.m_hasScrolling = true;
		} else {
			this.m_hasScrolling = false;
		}
		this.m_scrollX = 0;
		this.m_scrollMode = 0;
	}
	/// <summary>
	/// Unloads first, then restores each layer's visibility and effect from the start fields, stops
	/// all mask fades at full alpha, and resets every label, door, object and the narrator.
	/// m_background must be set, because it is used directly.
	/// </summary>
	public void Reset() {
		this.Unload(null);
		this.m_sceneEffect = this.m_sceneEffectAtStart;
		for (int i = 0; i < 4; i++) {
			if (this.m_maskLayers[i] != null) {
				this.m_maskLayers[i].SetVisible(this.m_maskVisibleAtStart[i]);
			}
			this.m_maskEffects[i] = this.m_maskEffectsAtStart[i];
			this.m_maskFadeDirections[i] = 0f;
			this.m_maskAlphas[i] = 1f;
		}
		this.m_background.SetVisible(this.m_backgroundVisibleAtStart);
		this.m_backgroundEffect = this.m_backgroundEffectAtStart;
		for (int j = 0; j < 2; j++) {
			if (this.m_farLayers[j] != null) {
				this.m_farLayers[j].SetVisible(this.m_farVisibleAtStart[j]);
			}
			this.m_farEffects[j] = this.m_farEffectsAtStart[j];
		}
		for (int k = 0; k < this.labelArray.Length; k++) {
			this.labelArray[k].Reset();
		}
		for (int l = 0; l < this.doorArray.Length; l++) {
			this.doorArray[l].Reset();
		}
		for (int m = 0; m < this.objArray.Length; m++) {
			this.objArray[m].Reset();
		}
		this.m_narrator.Reset();
	}
	/// <summary>
	/// Writes state in exactly the order Load reads it: the scene effect id; four mask (visible,
	/// effect id) pairs; background visibility and effect; two far-layer pairs; one byte per label
	/// caption and per door caption; then each object's own data. An empty string means no effect.
	/// A null layer slot still writes false, so the slot count stays fixed.
	/// </summary>
	public void Save(Stream stream) {
		G.WriteString(stream, (this.m_sceneEffect == null) ? string.Empty : this.m_sceneEffect.identifier);
		for (int i = 0; i < 4; i++) {
			G.WriteByteBool(stream, (this.m_maskLayers[i] != null) && this.m_maskLayers[i].IsVisible());
			G.WriteString(stream, (this.m_maskEffects[i] == null) ? string.Empty : this.m_maskEffects[i].identifier);
		}
		G.WriteByteBool(stream, this.m_background.IsVisible());
		G.WriteString(stream, (this.m_backgroundEffect == null) ? string.Empty : this.m_backgroundEffect.identifier);
		for (int j = 0; j < 2; j++) {
			G.WriteByteBool(stream, (this.m_farLayers[j] != null) && this.m_farLayers[j].IsVisible());
			G.WriteString(stream, (this.m_farEffects[j] == null) ? string.Empty : this.m_farEffects[j].identifier);
		}
		for (int k = 0; k < this.labelArray.Length; k++) {
			G.WriteByteInt(stream, this.labelArray[k].caption.m_sub);
		}
		for (int l = 0; l < this.doorArray.Length; l++) {
			G.WriteByteInt(stream, this.doorArray[l].caption.m_sub);
		}
		for (int m = 0; m < this.objArray.Length; m++) {
			this.objArray[m].Save(stream);
		}
	}
	/// <summary>
	/// Reads back what Save wrote, in the same order; changing one without the other misaligns
	/// every later value. Each stored identifier is resolved through FindEffect.
	/// </summary>
	public void Load(Asset asset) {
		this.m_sceneEffect = G.gameReference.FindEffect(asset.ReadDataString());
		for (int i = 0; i < 4; i++) {
			if (this.m_maskLayers[i] != null) {
				this.m_maskLayers[i].SetVisible(asset.ReadDataBool());
			} else {
				// The slot is empty, but the stored flag is still consumed so later reads stay
				// aligned with Save.
				asset.ReadDataBool();
			}
			this.m_maskEffects[i] = G.gameReference.FindEffect(asset.ReadDataString());
		}
		this.m_background.SetVisible(asset.ReadDataBool());
		this.m_backgroundEffect = G.gameReference.FindEffect(asset.ReadDataString());
		for (int j = 0; j < 2; j++) {
			if (this.m_farLayers[j] != null) {
				this.m_farLayers[j].SetVisible(asset.ReadDataBool());
			} else {
				asset.ReadDataBool();
			}
			this.m_farEffects[j] = G.gameReference.FindEffect(asset.ReadDataString());
		}
		for (int k = 0; k < this.labelArray.Length; k++) {
			this.labelArray[k].caption.m_sub = asset.ReadDataByte();
		}
		for (int l = 0; l < this.doorArray.Length; l++) {
			this.doorArray[l].caption.m_sub = asset.ReadDataByte();
		}
		for (int m = 0; m < this.objArray.Length; m++) {
			this.objArray[m].Load(asset);
		}
	}
	/// <summary>
	/// Loads graphics from the asset at G.graphicPath. If no asset is returned, it exits before
	/// starting music or reading anything.
	/// </summary>
	public void Read() {
		Asset asset = G.LoadAsset(G.graphicPath, false);
		if (asset == null) {
			return;
		}
		// Starts the scene's soundtrack and records it as the current scene soundtrack; Unload
		// stops it again.
		if (this.soundtrack != string.Empty) {
			Debug.Log("soundtrack = " + this.soundtrack);
			G.gameReference.musicSound.name = this.soundtrack;
			G.gameReference.musicSound.Play(1f);
			G.gameReference.sceneSoundtrack = G.gameReference.musicSound;
		}
		if (this.m_sceneEffect != null) {
			this.m_sceneEffect.Read();
		}
		for (int i = 0; i < 4; i++) {
			if (this.m_maskEffects[i] != null) {
				this.m_maskEffects[i].Read();
			}
		}
		if (this.m_backgroundEffect != null) {
			this.m_backgroundEffect.Read();
		}
		for (int j = 0; j < 2; j++) {
			if (this.m_farEffects[j] != null) {
				this.m_farEffects[j].Read();
			}
		}
		this.m_background.Read(asset);
		for (int k = 0; k < 4; k++) {
			if (this.m_maskLayers[k] != null) {
				this.m_maskLayers[k].Read(asset);
			}
		}
		for (int l = 0; l < 2; l++) {
			if (this.m_farLayers[l] != null) {
				this.m_farLayers[l].Read(asset);
			}
		}
		for (int m = 0; m < this.objArray.Length; m++) {
			this.objArray[m].Read(asset);
		}
		this.m_narrator.Read(asset);
		// Once the objects are read, any with m_visibility -1 are marked visible through the game
		// under this scene's identifier.
		for (int n = 0; n < this.objArray.Length; n++) {
			if (this.objArray[n].m_visibility == -1) {
				G.gameReference.SetObjectVisible(this.identifier, this.objArray[n].currentObject.identifier, true);
			}
		}
		for (int i2 = 0; i2 < this.goalArray.Length; i2++) {
			this.goalArray[i2].Read();
		}
		// Builds m_drawOrder from the depths just read, before the first Update or Draw.
		this.SortDrawOrder();
		asset.Close();
		// Scroll mode -1 and target zoom 0 make the first UpdateScroll and UpdateZoom snap to the
		// player instead of easing.
		this.m_scrollMode = -1;
		this.m_zoom = 1f;
		this.m_targetZoom = 0f;
		this.m_zoomOffsetX = 0;
		this.m_zoomOffsetY = 0;
	}
	/// <summary>
	/// Releases goals, effects, layers and objects, drops pending delays and stops the soundtrack
	/// if the scene has one. nextScene is passed on to each object's Unload and to the narrator's.
	/// </summary>
	public void Unload(Scene nextScene = null) {
		for (int i = 0; i < this.goalArray.Length; i++) {
			this.goalArray[i].Unload();
		}
		if (this.m_sceneEffect != null) {
			this.m_sceneEffect.Unload();
		}
		for (int j = 0; j < 4; j++) {
			if (this.m_maskEffects[j] != null) {
				this.m_maskEffects[j].Unload();
			}
		}
		if (this.m_backgroundEffect != null) {
			this.m_backgroundEffect.Unload();
		}
		for (int k = 0; k < 2; k++) {
			if (this.m_farEffects[k] != null) {
				this.m_farEffects[k].Unload();
			}
		}
		this.m_delays.Clear();
		this.m_background.Unload();
		for (int l = 0; l < 4; l++) {
			if (this.m_maskLayers[l] != null) {
				this.m_maskLayers[l].Unload();
			}
		}
		for (int m = 0; m < 2; m++) {
			if (this.m_farLayers[m] != null) {
				this.m_farLayers[m].Unload();
			}
		}
		for (int n = 0; n < this.objArray.Length; n++) {
			this.objArray[n].Unload(nextScene);
		}
		this.m_narrator.Unload(nextScene);
		if (this.soundtrack != string.Empty) {
			G.gameReference.musicSound.Stop();
			G.gameReference.sceneSoundtrack = null;
		}
	}
	/// <summary>
	/// Linear search by the identifier of each object's currentObject. An empty uid or no match
	/// gives null, and the first match wins.
	/// </summary>
	public SceneObj FindSceneObj(string uid) {
		if (uid == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.objArray.Length; i++) {
			if (G.Compare(this.objArray[i].currentObject.identifier, uid) == 0) {
				return this.objArray[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Matches by reference to the Obj, not by identifier.
	/// </summary>
	public SceneObj FindSceneObj(Obj obj) {
		if (obj == null) {
			return null;
		}
		for (int i = 0; i < this.objArray.Length; i++) {
			if (this.objArray[i].currentObject == obj) {
				return this.objArray[i];
			}
		}
		return null;
	}
	/// <summary>
	/// FindLabel and FindGoal below follow the same pattern: an empty name gives null, otherwise
	/// the result is the first entry whose name compares equal through G.Compare.
	/// </summary>
	public SceneDoor FindDoor(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.doorArray.Length; i++) {
			if (G.Compare(this.doorArray[i].name, name) == 0) {
				return this.doorArray[i];
			}
		}
		return null;
	}
	public SceneLabel FindLabel(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.labelArray.Length; i++) {
			if (G.Compare(this.labelArray[i].name, name) == 0) {
				return this.labelArray[i];
			}
		}
		return null;
	}
	public Goal FindGoal(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.goalArray.Length; i++) {
			if (G.Compare(this.goalArray[i].name, name) == 0) {
				return this.goalArray[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Hit-tests a view-space point against visible objects (m_visibility 1), walking from the top
	/// of the draw order down, and returns the first hit. Points outside the screen, or in the
	/// inventory bar strip at the bottom while the bar is shown, give null. With excludePlayer set,
	/// the active player's own object is skipped.
	/// </summary>
	public SceneObj FindObjAt(int xView, int yView, bool excludePlayer) {
		if (!G.gameReference.screenArea.Contains(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.m_rcView.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		Player activePlayer = G.gameReference.getActivePlayer();
		for (int i = this.m_drawOrder.Length - 1; i >= 0; i--) {
			SceneObj sceneObj = this.m_drawOrder[i];
			if (sceneObj.m_visibility == 1) {
				if (excludePlayer && !(activePlayer == null)) {
					if (sceneObj == activePlayer.m_sceneObj) {
						continue;
					}
				}
				bool notClickable = sceneObj.currentObject.notClickable;
				bool hasCaption = sceneObj.currentObject.caption.GetText().Length != 0;
				bool hasSubObjs = sceneObj.currentObject.subObjects.Length != 0;
				// Objects that are not clickable or have no caption can still be hit, but only
				// through one of their sub-object rectangles.
				if (notClickable || !hasCaption) {
					if (!hasSubObjs) {
						continue;
					}
					if (this.FindSubObjAt(sceneObj, xView, yView) == null) {
						continue;
					}
				} else {
					// A sub-object hit wins before the bounding rectangle is even checked.
					if (hasSubObjs && this.FindSubObjAt(sceneObj, xView, yView) != null) {
						return sceneObj;
					}
					if (!sceneObj.m_rect.Contains(xView, yView)) {
						continue;
					}
					// Without a hit box, the frame's 1-bit mask decides, and a missing frame or
					// mask counts as a miss.
					if (!sceneObj.currentObject.useHitBox) {
						Frame frame = sceneObj.GetFrame();
						if (frame == null || frame.m_mask == null) {
							continue;
						}
						// Converts the point to unscaled frame pixels, then indexes the mask row
						// by row with the most significant bit first. For example, local (10, 2)
						// in a 16-wide frame gives index 42, byte 5 and bit mask 0x20. An index
						// outside the mask skips the test and counts as a hit.
						int num = xView - sceneObj.m_rect.x;
						int num2 = yView - sceneObj.m_rect.y;
						num = (int)(num / sceneObj.m_spriteSize);
						num2 = (int)(num2 / sceneObj.m_spriteSize);
						int num3 = num2 * frame.m_destination.width + num;
						if (num3 >= 0 && num3 / 8 < frame.m_mask.m_bits.Length) {
							byte b = frame.m_mask.m_bits[num3 / 8];
							if ((b & 1 << 7 - num3 % 8) == 0) {
								continue;
							}
						}
					}
				}
				return sceneObj;
			}
		}
		return null;
	}
	/// <summary>
	/// Maps the view point into unscaled frame coordinates and returns the first sub-object whose
	/// rectangle in frame.m_subObjRects (same index as in subObjects) contains it. The right and
	/// bottom edges are excluded.
	/// </summary>
	public SubObj FindSubObjAt(SceneObj sceneObj, int xView, int yView) {
		if (sceneObj == null || sceneObj.currentObject.subObjects.Length == 0) {
			return null;
		}
		Frame frame = sceneObj.GetFrame();
		if (frame == null) {
			return null;
		}
		int num = xView - sceneObj.m_rect.x;
		int num2 = yView - sceneObj.m_rect.y;
		num = (int)(num / sceneObj.m_spriteSize);
		num2 = (int)(num2 / sceneObj.m_spriteSize);
		for (int i = 0; i < sceneObj.currentObject.subObjects.Length; i++) {
			if (num >= frame.m_subObjRects[i].x && num2 >= frame.m_subObjRects[i].y && num < frame.m_subObjRects[i].Right() && num2 < frame.m_subObjRects[i].Bottom()) {
				return sceneObj.currentObject.subObjects[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Same screen and inventory-bar checks as FindObjAt. A label must also have a forward flag
	/// equal to forward and non-empty caption text; the first one in array order wins.
	/// </summary>
	public SceneLabel FindLabelAt(int xView, int yView, bool forward) {
		if (!G.gameReference.screenArea.Contains(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.m_rcView.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		for (int i = 0; i < this.labelArray.Length; i++) {
			if (this.labelArray[i].forward == forward && this.labelArray[i].rectangle.Contains(xView, yView) && this.labelArray[i].caption.GetText() != string.Empty) {
				return this.labelArray[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first door whose rectangle contains the point and whose caption is non-empty.
	/// SceneDoor.Update keeps these rectangles in view space.
	/// </summary>
	public SceneDoor FindDoorAt(int xView, int yView) {
		if (!G.gameReference.screenArea.Contains(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.m_rcView.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		for (int i = 0; i < this.doorArray.Length; i++) {
			if (this.doorArray[i].rectangle.Contains(xView, yView) && this.doorArray[i].caption.GetText() != string.Empty) {
				return this.doorArray[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Doc space is scene coordinates. View space adds the centring offset and subtracts the
	/// scroll, so m_rcView.x 80 and m_scrollX 0 map doc x 100 to view x 180. Y is not scrolled.
	/// </summary>
	public int DocToViewX(int x) {
		return this.m_rcView.x + x - this.m_scrollX;
	}
	public int DocToViewY(int y) {
		return this.m_rcView.y + y;
	}
	public void DocToView(ref Point pt) {
		pt.x = this.DocToViewX(pt.x);
		pt.y = this.DocToViewY(pt.y);
	}
	public void DocToView(ref Rectangle rc) {
		rc.x = this.DocToViewX(rc.x);
		rc.y = this.DocToViewY(rc.y);
	}
	/// <summary>
	/// The inverse of DocToViewX: view x 180 with m_rcView.x 80 and m_scrollX 50 gives doc x 150.
	/// </summary>
	public int ViewToDocX(int x) {
		return x - this.m_rcView.x + this.m_scrollX;
	}
	public int ViewToDocY(int y) {
		return y - this.m_rcView.y;
	}
	public void ViewToDoc(ref Point pt) {
		pt.x = this.ViewToDocX(pt.x);
		pt.y = this.ViewToDocY(pt.y);
	}
	public void ViewToDoc(ref Rectangle rc) {
		rc.x = this.ViewToDocX(rc.x);
		rc.y = this.ViewToDocY(rc.y);
	}
	/// <summary>
	/// Applies the scroll, then the zoom, then the zoomed view offset minus m_zoomOffsetX. For
	/// example, x 500, scroll 100, zoom 1.2, m_rcView.x 0 and offset 80 give 480 - 80 = 400. The
	/// int casts truncate toward zero.
	/// </summary>
	public int DocToScreenX(int x) {
		x -= this.m_scrollX;
		x = (int)(x * this.m_zoom);
		return x + ((int)(this.m_rcView.x * this.m_zoom) - this.m_zoomOffsetX);
	}
	public int DocToScreenY(int y) {
		y = (int)(y * this.m_zoom);
		return y + (this.m_rcView.y - this.m_zoomOffsetY);
	}
	/// <summary>
	/// The inverse of DocToScreenX: with the same values, 400 becomes (400 + 80) / 1.2 = 400, plus
	/// scroll 100 = 500.
	/// </summary>
	public int ScreenToDocX(int x) {
		x -= (int)(this.m_rcView.x * this.m_zoom) - this.m_zoomOffsetX;
		x = (int)(x / this.m_zoom);
		return x + this.m_scrollX;
	}
	/// <summary>
	/// Undoes DocToScreenY; m_rcView.y is not scaled by zoom in either direction.
	/// </summary>
	public int ScreenToDocY(int y) {
		y -= this.m_rcView.y - this.m_zoomOffsetY;
		return (int)(y / this.m_zoom);
	}
	/// <summary>
	/// Binary search over m_drawOrder[0, length) by m_depthY + m_depthBias, which must already be
	/// sorted ascending. On an exact tie it returns the matching index, otherwise the insertion
	/// point. For example, depths 10, 20, 30 give 2 for z 25 and 3 (length) for z 35.
	/// </summary>
	public int FindDepthIndex(int z, int length) {
		int num = 0;
		int num2 = length;
		while (num2 - num > 0) {
			int num3 = (num + num2) / 2;
			if (z == this.m_drawOrder[num3].m_depthY + this.m_drawOrder[num3].m_depthBias) {
				return num3;
			}
			if (z < this.m_drawOrder[num3].m_depthY + this.m_drawOrder[num3].m_depthBias) {
				num2 = num3;
			} else {
				num = num3 + 1;
			}
		}
		if (num >= length) {
			return length;
		}
		if (z < this.m_drawOrder[num].m_depthY + this.m_drawOrder[num].m_depthBias) {
			return num;
		}
		return num + 1;
	}
	/// <summary>
	/// Removes every pending delay whose name matches the goal's, whatever its type. Stepping i
	/// back after RemoveAt keeps the element that shifted into place from being skipped.
	/// </summary>
	public void CancelDelays(Goal goal) {
		for (int i = 0; i < this.m_delays.Count; i++) {
			if (G.Compare(this.m_delays[i].name, goal.name) == 0) {
				this.m_delays.RemoveAt(i);
				i--;
			}
		}
	}
	/// <summary>
	/// Starts an eased scroll (mode 1) from the current position to where doc x sits at the left
	/// screen edge, or at the right edge when leftSide is false. Mode 1 holds at the end until
	/// something else changes the mode.
	/// </summary>
	public void ScrollTo(int x, bool leftSide) {
		this.m_scrollMode = 1;
		this.m_scrollProgress = 0f;
		this.m_scrollStartX = this.m_scrollX;
		this.m_scrollEndX = this.GetEdgeScrollX(x, leftSide);
	}
	/// <summary>
	/// Acts only when the active player has a scene object and scene scrolling on. If the view is
	/// already centred, it sets mode 0. Otherwise it starts a new ease only when not already easing
	/// to the same target, so UpdateScroll can call it every frame in mode 2 without resetting
	/// progress, while a moving target restarts from the current position.
	/// </summary>
	public void ScrollToPlayer() {
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer != null && activePlayer.m_sceneObj != null && activePlayer.m_sceneScrolling) {
			int num = this.GetCenteredScrollX(activePlayer.m_sceneObj.GetX());
			if (num == this.m_scrollX) {
				this.m_scrollMode = 0;
				return;
			}
			if (this.m_scrollMode != 2 || num != this.m_scrollEndX) {
				this.m_scrollMode = 2;
				this.m_scrollProgress = 0f;
				this.m_scrollStartX = this.m_scrollX;
				this.m_scrollEndX = num;
			}
		}
	}
	/// <summary>
	/// Clamps x to the scene, then computes unscrolled view positions by zeroing m_scrollX around
	/// two DocToViewX calls and restoring it. The result is clamped to [0, right edge - screen
	/// width]. For example, with width 1280, screen 800 and m_rcView.x 0, x 1000 with leftSide
	/// gives 1000 clamped to 480, and without leftSide gives 1000 - 800 = 200.
	/// </summary>
	public int GetEdgeScrollX(int x, bool leftSide) {
		if (x < 0) {
			x = 0;
		} else if (x > this.width) {
			x = this.width;
		}
		int num = this.m_scrollX;
		this.m_scrollX = 0;
		int num2 = this.DocToViewX(x);
		int num3 = this.DocToViewX(this.width);
		this.m_scrollX = num;
		int num4 = num2;
		if (!leftSide) {
			num4 -= G.gameReference.screenArea.width;
		}
		if (num4 < 0) {
			num4 = 0;
		} else if (num4 > num3 - G.gameReference.screenArea.width) {
			num4 = num3 - G.gameReference.screenArea.width;
		}
		return num4;
	}
	/// <summary>
	/// Same clamping, but aims to put doc x at the screen centre: x 700 on an 800-wide screen gives
	/// 300, and x 100 gives -300, clamped to 0. Here x itself is not clamped to the scene.
	/// </summary>
	public int GetCenteredScrollX(int x) {
		int num = this.m_scrollX;
		this.m_scrollX = 0;
		int num2 = this.DocToViewX(x);
		int num3 = this.DocToViewX(this.width);
		this.m_scrollX = num;
		int num4 = num2 - G.gameReference.screenArea.width / 2;
		if (num4 < 0) {
			num4 = 0;
		} else if (num4 > num3 - G.gameReference.screenArea.width) {
			num4 = num3 - G.gameReference.screenArea.width;
		}
		return num4;
	}
	/// <summary>
	/// Runs each CLICK event bound to this scene's identifier. An empty targetName fires on any
	/// click; otherwise targetName must hold four comma-separated integers x1,y1,x2,y2 forming a
	/// half-open doc-space rectangle, so 10,20,110,70 fires for (50, 30). Any other number of parts
	/// is ignored, and int.Parse throws on a part that is not numeric.
	/// </summary>
	public void RunClickEvents(int xDoc, int yDoc) {
		for (int i = 0; i < this.userEventArray.Length; i++) {
			if (this.userEventArray[i].type == UserEvent.CLICK) {
				if (G.Compare(this.userEventArray[i].objectName, this.identifier) == 0) {
					if (this.userEventArray[i].targetName == string.Empty) {
						this.userEventArray[i].script.Run();
					} else {
						string[] array = this.userEventArray[i].targetName.Split(new char[]
						{
							','
						});
						if (array.Length == 4 && xDoc >= int.Parse(array[0]) && xDoc < int.Parse(array[2]) && yDoc >= int.Parse(array[1]) && yDoc < int.Parse(array[3])) {
							this.userEventArray[i].script.Run();
						}
					}
				}
			}
		}
	}
	public void RunLabelEvent(SceneLabel label) {
		this.RunUserEvents(UserEvent.LABEL, label.name, string.Empty, false, false, null);
	}
	/// <summary>
	/// If no scene event, including the scene's own wildcard fallbacks, handles using obj on the
	/// label, the active player's USELABEL events with target * get a chance.
	/// </summary>
	public void RunUseLabelEvent(Obj obj, SceneLabel label) {
		if (!this.RunUserEvents(UserEvent.USELABEL, obj.identifier, label.name, false, false, null)) {
			Player activePlayer = G.gameReference.getActivePlayer();
			if (activePlayer != null) {
				activePlayer.RunUserEvents(UserEvent.USELABEL, obj.identifier, "*", false, false);
			}
		}
	}
	public void RunDoorEvent(SceneDoor door) {
		this.RunUserEvents(UserEvent.DOOR, door.name, string.Empty, false, false, null);
	}
	public void RunPostEvent(Obj obj, string name) {
		this.RunUserEvents(UserEvent.POST, obj.identifier, name, false, false, null);
	}
	/// <summary>
	/// Runs every matching handler, not just the first. First come exact (param1, param2) matches,
	/// plus swapped (param2, param1) matches when twice is set for USE. Only if none ran and
	/// alreadyFound is false do (param1, *) handlers run, and only if those also found nothing do
	/// (*, *) handlers run. result starts at 0 and ends holding the last nonzero script return.
	/// Returns whether any handler ran.
	/// </summary>
	public bool RunUserEvents(int type, string param1, string param2, bool alreadyFound = false, bool twice = false, Variable result = null) {
		if (result != null) {
			result.value = "0";
		}
		bool found = false;
		for (int i = 0; i < this.userEventArray.Length; i++) {
			if (this.userEventArray[i].type == type) {
				if (G.Compare(this.userEventArray[i].objectName, param1) == 0) {
					if (G.Compare(this.userEventArray[i].targetName, param2) == 0) {
						found = true;
						int num = this.userEventArray[i].script.Run();
						if (result != null && num != 0) {
							result.value = num.ToString();
						}
					}
				}
			}
		}
		if (twice && type == UserEvent.USE) {
			for (int j = 0; j < this.userEventArray.Length; j++) {
				if (this.userEventArray[j].type == type) {
					if (G.Compare(this.userEventArray[j].objectName, param2) == 0) {
						if (G.Compare(this.userEventArray[j].targetName, param1) == 0) {
							found = true;
							int num2 = this.userEventArray[j].script.Run();
							if (result != null && num2 != 0) {
								result.value = num2.ToString();
							}
						}
					}
				}
			}
		}
		if (!found) {
			if (!alreadyFound) {
				for (int k = 0; k < this.userEventArray.Length; k++) {
					if (this.userEventArray[k].type == type) {
						if (G.Compare(this.userEventArray[k].objectName, param1) == 0) {
							// Wildcards are checked with == against * rather than through
							// G.Compare.
							if (this.userEventArray[k].targetName == "*") {
								found = true;
								int num3 = this.userEventArray[k].script.Run();
								if (result != null && num3 != 0) {
									result.value = num3.ToString();
								}
							}
						}
					}
				}
				if (!found) {
					for (int l = 0; l < this.userEventArray.Length; l++) {
						if (this.userEventArray[l].type == type) {
							if (this.userEventArray[l].objectName == "*") {
								if (this.userEventArray[l].targetName == "*") {
									found = true;
									int num4 = this.userEventArray[l].script.Run();
									if (result != null && num4 != 0) {
										result.value = num4.ToString();
									}
								}
							}
						}
					}
				}
			}
		}
		return found;
	}
	/// <summary>
	/// Insertion sort of objArray into m_drawOrder. For each object, FindDepthIndex finds its slot
	/// among the i objects already placed, later entries shift right by one, and m_drawIndex
	/// records where the object landed. m_drawOrder must be at least as long as objArray.
	/// </summary>
	public void SortDrawOrder() {
		for (int i = 0; i < this.objArray.Length; i++) {
			int num = this.FindDepthIndex(this.objArray[i].m_depthY + this.objArray[i].m_depthBias, i);
			if (num != i) {
				for (int j = i; j > num; j--) {
					this.m_drawOrder[j] = this.m_drawOrder[j - 1];
				}
			}
			this.m_drawOrder[num] = this.objArray[i];
			this.m_drawOrder[num].m_drawIndex = num;
		}
	}
	/// <summary>
	/// Takes the zoom that the player's scene object reports for its current Y. With smoothing on
	/// and a nonzero target, m_zoom moves toward it by 0.05 * deltaTime per call without
	/// overshooting; otherwise it snaps to the new value.
	/// </summary>
	public void UpdateZoom() {
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer == null || activePlayer.m_sceneObj == null) {
			return;
		}
		float num = activePlayer.m_sceneObj.GetZoom(activePlayer.m_sceneObj.GetY());
		if (this.m_targetZoom != 0f && activePlayer.m_smooth) {
			float num3 = 0.05f * G.gameReference.deltaTime;
			this.m_targetZoom = num;
			if (Mathf.Abs(this.m_targetZoom - this.m_zoom) < 0.0001f) {
				this.m_zoom = this.m_targetZoom;
			} else if (this.m_zoom < this.m_targetZoom) {
				this.m_zoom += num3;
				if (this.m_zoom > this.m_targetZoom) {
					this.m_zoom = this.m_targetZoom;
				}
			} else {
				this.m_zoom -= num3;
				if (this.m_zoom < this.m_targetZoom) {
					this.m_zoom = this.m_targetZoom;
				}
			}
		} else {
			this.m_zoom = num;
			this.m_targetZoom = num;
		}
		// At exactly 1 no offsets apply, and Draw skips the zoom pass.
		if (this.m_zoom == 1f) {
			this.m_targetZoom = 1f;
			this.m_zoomOffsetX = 0;
			this.m_zoomOffsetY = 0;
			return;
		}
		// Scales the screen rectangle by m_zoom and centres it. For example, 800x600 at zoom 1.2
		// gives 960x720 with offsets 80 and 60, so m_rcZoom starts 80 pixels left of and 60 above
		// the screen origin.
		Rectangle screenArea = G.gameReference.screenArea;
		float num4 = screenArea.width * this.m_zoom;
		float num5 = screenArea.height * this.m_zoom;
		this.m_rcZoom.width = (int)Mathf.Round(num4);
		this.m_rcZoom.height = (int)Mathf.Round(num5);
		this.m_zoomOffsetX = (int)Mathf.Round((num4 - screenArea.width) / 2f);
		this.m_zoomOffsetY = (int)Mathf.Round((num5 - screenArea.height) / 2f);
		this.m_rcZoom.x = screenArea.x - this.m_zoomOffsetX;
		this.m_rcZoom.y = screenArea.y - this.m_zoomOffsetY;
	}
	/// <summary>
	/// Does nothing for scenes no wider than the screen, or when the active player has no scene
	/// object or has scene scrolling off.
	/// </summary>
	public void UpdateScroll() {
		if (!this.m_hasScrolling) {
			return;
		}
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer == null || activePlayer.m_sceneObj == null || !activePlayer.m_sceneScrolling) {
			return;
		}
		int num = this.m_scrollMode;
		if (num != -1) {
			if (num == 0) {
				// Smooth follow moves toward the centred position at a speed that mixes m_speedX
				// and m_speedY by the normalised |sin| and |cos| of m_walkAngle. That speed is
				// scaled by sprite size and 0.7, and the scroll is clamped so it never passes the
				// target. A step under one pixel truncates to 0.
				if (activePlayer.m_smooth) {
					float num2 = Mathf.Abs(Mathf.Sin(activePlayer.m_sceneObj.m_walkAngle));
					float num3 = Mathf.Abs(Mathf.Cos(activePlayer.m_sceneObj.m_walkAngle));
					float num4 = num2 + num3;
					float num5 = num2 / num4;
					float num6 = num3 / num4;
					float num7 = (activePlayer.m_sceneObj.m_speedX * num5 + activePlayer.m_sceneObj.m_speedY * num6) * activePlayer.m_sceneObj.m_spriteSize;
					num7 *= 0.7f;
					int num8 = this.GetCenteredScrollX(activePlayer.m_sceneObj.GetX());
					if (this.m_scrollX < num8) {
						this.m_scrollX += (int)(num7 * G.gameReference.deltaTime);
						if (this.m_scrollX > num8) {
							this.m_scrollX = num8;
						}
					} else {
						this.m_scrollX -= (int)(num7 * G.gameReference.deltaTime);
						if (this.m_scrollX < num8) {
							this.m_scrollX = num8;
						}
					}
				} else {
					this.m_scrollX = this.GetCenteredScrollX(activePlayer.m_sceneObj.GetX());
				}
			} else if (num == 1) {
				// Progress reaches 1 once deltaTime has summed to 1. sin(progress * pi/2) eases
				// out, so progress 0.5 lands about 0.71 of the way from start to end.
				this.m_scrollProgress += G.gameReference.deltaTime * 1f;
				if (this.m_scrollProgress > 1f) {
					this.m_scrollProgress = 1f;
				}
				this.m_scrollX = G.Lerp(Mathf.Sin(this.m_scrollProgress * 1.5707964f), this.m_scrollStartX, this.m_scrollEndX);
			} else if (num == 2) {
				// Refreshes the target first, so a moving player restarts the ease; the mode
				// returns to follow once progress hits 1.
				this.ScrollToPlayer();
				this.m_scrollProgress += G.gameReference.deltaTime * 1f;
				if (this.m_scrollProgress > 1f) {
					this.m_scrollProgress = 1f;
				}
				this.m_scrollX = G.Lerp(Mathf.Sin(this.m_scrollProgress * 1.5707964f), this.m_scrollStartX, this.m_scrollEndX);
				if (this.m_scrollProgress == 1f) {
					this.m_scrollMode = 0;
				}
			}
		} else {
			// Mode -1 (the first frame after Read) snaps straight to the centred position.
			this.m_scrollMode = 0;
			this.m_scrollX = this.GetCenteredScrollX(activePlayer.m_sceneObj.GetX());
		}
	}
	/// <summary>
	/// Each frame runs in this order: scroll and zoom, delays, updates for labels, doors, objects
	/// and the narrator, object rectangles, draw order, then the EXECUTE event if the scene has
	/// one.
	/// </summary>
	public void Update() {
		this.UpdateScroll();
		this.UpdateZoom();
		List<Delay> list = null;
		for (int i = 0; i < this.m_delays.Count; i++) {
			this.m_delays[i].elapsed += G.gameReference.deltaTime;
			// Expired delays move to a separate list and fire only after the scan, so the removal
			// loop finishes before any handler runs; i-- makes up for RemoveAt.
			if (this.m_delays[i].elapsed >= this.m_delays[i].duration) {
				if (list == null) {
					list = new List<Delay>();
				}
				list.Add(this.m_delays[i]);
				this.m_delays.RemoveAt(i);
				i--;
			}
		}
		if (list != null) {
			for (int j = 0; j < list.Count; j++) {
				switch (list[j].type) {
				case Delay.EVENT:
					this.RunUserEvents(UserEvent.DELAY, list[j].name, string.Empty, false, false, null);
					break;
				case Delay.GOAL:
				{
					Goal goal = this.FindGoal(list[j].name);
					// A goal delay applies only if the goal still holds fromState and that state
					// is not -1; a goal that has moved on is left alone.
					if (goal != null && goal.currentState != -1 && goal.currentState == list[j].fromState) {
						goal.SetState(list[j].toState);
					}
					break;
				}
				}
			}
			list = null;
		}
		for (int k = 0; k < this.labelArray.Length; k++) {
			this.labelArray[k].Update();
		}
		for (int l = 0; l < this.doorArray.Length; l++) {
			this.doorArray[l].Update();
		}
		for (int m = 0; m < this.objArray.Length; m++) {
			this.objArray[m].Update();
		}
		this.m_narrator.Update();
		// Rectangles are refreshed after every element has updated, so Draw and later hit tests
		// use this frame's positions.
		for (int n = 0; n < this.objArray.Length; n++) {
			this.objArray[n].UpdateRect();
		}
		this.SortDrawOrder();
		if (this.m_hasExecuteEvent) {
			this.RunUserEvents(UserEvent.EXECUTE, this.identifier, string.Empty, false, false, null);
		}
	}
	/// <summary>
	/// Draws far layers (index 1, then 0), the background, objects by depth, mask layers (3 down to
	/// 0), then the zoom pass, scene effect and letterbox bars. num is the scroll fraction from 0
	/// to 1 used by zero-speed layers; for example, m_rcAll width 1280, view width 800 and
	/// m_scrollX 240 give 0.5.
	/// </summary>
	public void Draw() {
		Rectangle rc = this.m_rcAll;
		int x = rc.x;
		float num = (this.m_rcAll.width != this.m_rcView.width) ? ((float)this.m_scrollX / (float)(this.m_rcAll.width - this.m_rcView.width)) : 0f;
		for (int i = 1; i >= 0; i--) {
			if (this.m_farLayers[i] != null && this.m_farLayers[i].IsVisible()) {
				Rectangle rc2 = rc;
				rc2.height = this.m_rcView.height;
				// The layer is scaled to the view height, keeping its aspect ratio. At zero speed
				// it shifts left by its extra width times the fraction, so a 1000-wide layer over
				// an 800-wide view at 0.5 moves 100 left. It is then tiled rightward until past
				// the right edge of m_rcAll.
				rc2.width = (int)((float)this.m_farLayers[i].width / (float)this.m_farLayers[i].height * rc2.height);
				if (this.m_farSpeeds[i] == 0f) {
					rc2.x = x - (int)((rc2.width - this.m_rcView.width) * num);
				} else {
					rc2.x = x - (int)(this.m_scrollX * this.m_farSpeeds[i]);
				}
				while (rc2.x < this.m_rcAll.Right()) {
					G.graphicDevice.DrawSprite(this.m_farLayers[i], rc2, this.m_farEffects[i]);
					rc2.x += rc2.width;
				}
			}
		}
		rc.x = x - this.m_scrollX;
		if (this.m_background.IsVisible()) {
			G.graphicDevice.DrawSprite(this.m_background, rc, this.m_backgroundEffect);
		}
		for (int j = 0; j < this.m_drawOrder.Length; j++) {
			this.m_drawOrder[j].Draw();
		}
		for (int k = 3; k >= 0; k--) {
			if (this.m_maskLayers[k] != null && this.m_maskLayers[k].IsVisible()) {
				float num2 = this.m_maskAlphas[k];
				// Fades advance here, once per Draw call, not in Update. The linear 0 to 1 value
				// is clamped and eased before use, and a fade out that reaches 0 hides the layer
				// and ends the fade.
				if (this.m_maskFadeDirections[k] != 0f) {
					this.m_maskFadeElapsed[k] += G.gameReference.deltaTime;
					if (this.m_maskFadeElapsed[k] >= this.m_maskFadeDurations[k]) {
						this.m_maskFadeElapsed[k] = this.m_maskFadeDurations[k];
					}
					float num3;
					if (this.m_maskFadeDirections[k] > 0f) {
						num3 = this.m_maskFadeElapsed[k] / this.m_maskFadeDurations[k];
						if (num3 >= 1f) {
							this.m_maskFadeDirections[k] = 0f;
						}
					} else {
						num3 = 1f - this.m_maskFadeElapsed[k] / this.m_maskFadeDurations[k];
						if (num3 <= 0f) {
							this.m_maskFadeDirections[k] = 0f;
							this.m_maskLayers[k].SetVisible(false);
						}
					}
					num2 = G.Ease(G.Clamp(num3), 0f, 1f, true, true);
				}
				for (int l = 0; l < this.m_maskLayers[k].GetSpriteCount(); l++) {
					// Without isShaderAlphaPost the colour channels also carry the alpha; with it,
					// only the alpha changes.
					if (G.gameReference.isShaderAlphaPost) {
						this.m_maskLayers[k].sprites[l].spriteMaterial.color = new Color(1f, 1f, 1f, num2);
					} else {
						this.m_maskLayers[k].sprites[l].spriteMaterial.color = new Color(num2, num2, num2, num2);
					}
				}
				Rectangle rc3 = rc;
				rc3.height = this.m_rcView.height;
				rc3.width = (int)((float)this.m_maskLayers[k].width / (float)this.m_maskLayers[k].height * rc3.height);
				if (this.m_maskSpeeds[k] == 0f) {
					rc3.x = x - (int)((rc3.width - this.m_rcView.width) * num);
				} else {
					rc3.x = x - (int)(this.m_scrollX * this.m_maskSpeeds[k]);
				}
				while (rc3.x < this.m_rcAll.Right()) {
					G.graphicDevice.DrawSprite(this.m_maskLayers[k], rc3, this.m_maskEffects[k]);
					rc3.x += rc3.width;
				}
			}
		}
		// Swaps in a fresh render target, draws the texture returned by SetNewRenderTarget
		// stretched into m_rcZoom, then releases that texture.
		if (this.m_zoom != 1f) {
			RenderTexture renderTexture = G.CreateRenderTarget();
			RenderTexture renderTexture2 = G.SetNewRenderTarget(renderTexture);
			G.m_materialOpaque.mainTexture = renderTexture2;
			G.graphicDevice.DrawSprite(G.m_materialOpaque, this.m_rcZoom, 1f);
			G.m_materialOpaque.mainTexture = null;
			G.ReleaseRenderTarget(renderTexture2);
		}
		// Scene-effect pass: the same swap, then a clear to transparent, then the returned texture
		// is drawn full screen through the effect.
		if (this.m_sceneEffect != null) {
			RenderTexture renderTexture3 = G.CreateRenderTarget();
			RenderTexture renderTexture4 = G.SetNewRenderTarget(renderTexture3);
			G.ClearTransparent();
			G.graphicDevice.DrawFullScreen(renderTexture4, this.m_sceneEffect);
			G.ReleaseRenderTarget(renderTexture4);
		}
		// When the scene is narrower than the screen, black bars fill the space beside the zoomed
		// view width, with the odd pixel going to the right bar. For example, 800 - 639 = 161
		// gives 80 on the left and 81 on the right.
		if (this.m_rcView.x > 0) {
			int num4 = G.gameReference.screenArea.width - (int)(this.m_rcView.width * this.m_zoom);
			int num5 = num4 / 2;
			int num6 = num4 / 2 + num4 % 2;
			G.graphicDevice.DrawSprite(G.m_materialOpaqueBlack, new Rectangle(0, 0, num5, G.gameReference.screenArea.height), 1f);
			G.graphicDevice.DrawSprite(G.m_materialOpaqueBlack, new Rectangle(G.gameReference.screenArea.width - num6, 0, num6, G.gameReference.screenArea.height), 1f);
		}
	}
	/// <summary>
	/// Draws label texts first, then object texts in draw order, and the narrator's text last.
	/// </summary>
	public void DrawTexts() {
		for (int i = 0; i < this.labelArray.Length; i++) {
			this.labelArray[i].Draw();
		}
		for (int j = 0; j < this.m_drawOrder.Length; j++) {
			this.m_drawOrder[j].DrawText();
		}
		this.m_narrator.DrawText();
	}
}
