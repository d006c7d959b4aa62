using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Scene {
	public string pao_identifier;
	public string soundtrack;
	public bool[] _422 = new bool[2];
	public bool _421;
	public bool[] _423 = new bool[4];
	public BackgroundSprite _420;
	public BackgroundSprite[] _424 = new BackgroundSprite[4];
	public BackgroundSprite[] _425 = new BackgroundSprite[2];
	public Effect _426;
	public Effect[] _427 = new Effect[4];
	public Effect _428;
	public Effect[] _429 = new Effect[2];
	public SceneObj _430;
	public SceneObj[] paoObjArray;
	public SceneLabel[] paoLabelArray;
	public SceneDoor[] paoDoorArray;
	public UserEvent[] pao_userEventArray;
	public bool _433;
	public Goal[] paoGoalArray;
	public int width;
	public int height;
	public int _435;
	public int _436;
	public float[] m_maskSpeeds = new float[4];
	public float[] m_farSpeeds = new float[2];
	public Rectangle m_rcAll;
	public Rectangle rectangle;
	public int _441 = -1;
	public float m_zoom;
	public float _437;
	public int _438;
	public int _439;
	public Rectangle _440;
	public bool m_hasScrolling;
	public int _324;
	public float _442;
	public int _443;
	public int _444;
	public SceneObj[] _445;
	public List<Delay> _446 = new List<Delay>();
	public Effect _447;
	public Effect[] _448 = new Effect[4];
	public Effect _449;
	public Effect[] _450 = new Effect[2];
	public float[] _451 = new float[4];
	public float[] _452 = new float[4];
	public float[] _453 = new float[4];
	public float[] _454 = new float[4];

	public void paoOpenFile21() {
		this.rectangle.x = ((this.width < G.gameReference.screenArea.width) ? ((G.gameReference.screenArea.width - this.width) / 2) : 0);
		this.rectangle.y = 0;
		this.rectangle.width = this.width;
		this.rectangle.height = this.height;
		this.m_rcAll = this.rectangle;
		if (this.rectangle.width > G.gameReference.screenArea.width) {
			this.rectangle.width = G.gameReference.screenArea.width;
			this.m_hasScrolling = true;
		} else {
			this.m_hasScrolling = false;
		}
		this._324 = 0;
		this._441 = 0;
	}
	public void paoSubCaption() {
		this.paoDestroySprite(null);
		this._447 = this._426;
		for (int i = 0; i < 4; i++) {
			if (this._424[i] != null) {
				this._424[i].SetVisible(this._423[i]);
			}
			this._448[i] = this._427[i];
			this._451[i] = 0f;
			this._454[i] = 1f;
		}
		this._420.SetVisible(this._421);
		this._449 = this._428;
		for (int j = 0; j < 2; j++) {
			if (this._425[j] != null) {
				this._425[j].SetVisible(this._422[j]);
			}
			this._450[j] = this._429[j];
		}
		for (int k = 0; k < this.paoLabelArray.Length; k++) {
			this.paoLabelArray[k].paoSubCaption();
		}
		for (int l = 0; l < this.paoDoorArray.Length; l++) {
			this.paoDoorArray[l].paoSubCaption();
		}
		for (int m = 0; m < this.paoObjArray.Length; m++) {
			this.paoObjArray[m].paoSubCaption();
		}
		this._430.paoSubCaption();
	}
	public void pao_save(Stream stream) {
		G.WriteString(stream, (this._447 == null) ? string.Empty : this._447.pao_identifier);
		for (int i = 0; i < 4; i++) {
			G.WriteByteBool(stream, (this._424[i] != null) && this._424[i].IsVisible());
			G.WriteString(stream, (this._448[i] == null) ? string.Empty : this._448[i].pao_identifier);
		}
		G.WriteByteBool(stream, this._420.IsVisible());
		G.WriteString(stream, (this._449 == null) ? string.Empty : this._449.pao_identifier);
		for (int j = 0; j < 2; j++) {
			G.WriteByteBool(stream, (this._425[j] != null) && this._425[j].IsVisible());
			G.WriteString(stream, (this._450[j] == null) ? string.Empty : this._450[j].pao_identifier);
		}
		for (int k = 0; k < this.paoLabelArray.Length; k++) {
			G.WriteByteInt(stream, this.paoLabelArray[k].paoCaption.m_sub);
		}
		for (int l = 0; l < this.paoDoorArray.Length; l++) {
			G.WriteByteInt(stream, this.paoDoorArray[l].paoCaption.m_sub);
		}
		for (int m = 0; m < this.paoObjArray.Length; m++) {
			this.paoObjArray[m].pao_save(stream);
		}
	}
	public void __32(Asset asset) {
		this._447 = G.gameReference.FindEffect(asset.ReadDataString());
		for (int i = 0; i < 4; i++) {
			if (this._424[i] != null) {
				this._424[i].SetVisible(asset.ReadDataBool());
			} else {
				asset.ReadDataBool();
			}
			this._448[i] = G.gameReference.FindEffect(asset.ReadDataString());
		}
		this._420.SetVisible(asset.ReadDataBool());
		this._449 = G.gameReference.FindEffect(asset.ReadDataString());
		for (int j = 0; j < 2; j++) {
			if (this._425[j] != null) {
				this._425[j].SetVisible(asset.ReadDataBool());
			} else {
				asset.ReadDataBool();
			}
			this._450[j] = G.gameReference.FindEffect(asset.ReadDataString());
		}
		for (int k = 0; k < this.paoLabelArray.Length; k++) {
			this.paoLabelArray[k].paoCaption.m_sub = asset.ReadDataByte();
		}
		for (int l = 0; l < this.paoDoorArray.Length; l++) {
			this.paoDoorArray[l].paoCaption.m_sub = asset.ReadDataByte();
		}
		for (int m = 0; m < this.paoObjArray.Length; m++) {
			this.paoObjArray[m].__32(asset);
		}
	}
	public void paoRead() {
		Asset asset = G.LoadAsset(G.graphicPath, false);
		if (asset == null) {
			return;
		}
		if (this.soundtrack != string.Empty) {
			Debug.Log("Scene257 = " + this.soundtrack);
			G.gameReference.musicSound.name = this.soundtrack;
			G.gameReference.musicSound.Play(1f);
			G.gameReference.sceneSoundtrack = G.gameReference.musicSound;
		}
		if (this._447 != null) {
			this._447.paoRead();
		}
		for (int i = 0; i < 4; i++) {
			if (this._448[i] != null) {
				this._448[i].paoRead();
			}
		}
		if (this._449 != null) {
			this._449.paoRead();
		}
		for (int j = 0; j < 2; j++) {
			if (this._450[j] != null) {
				this._450[j].paoRead();
			}
		}
		this._420.Read(asset);
		for (int k = 0; k < 4; k++) {
			if (this._424[k] != null) {
				this._424[k].Read(asset);
			}
		}
		for (int l = 0; l < 2; l++) {
			if (this._425[l] != null) {
				this._425[l].Read(asset);
			}
		}
		for (int m = 0; m < this.paoObjArray.Length; m++) {
			this.paoObjArray[m].paoRead(asset);
		}
		this._430.paoRead(asset);
		for (int n = 0; n < this.paoObjArray.Length; n++) {
			if (this.paoObjArray[n]._499 == -1) {
				G.gameReference.SetObjectVisible(this.pao_identifier, this.paoObjArray[n].pao_currentObject.pao_identifier, true);
			}
		}
		for (int i2 = 0; i2 < this.paoGoalArray.Length; i2++) {
			this.paoGoalArray[i2].paoRead();
		}
		this.__263();
		asset.Close();
		this._441 = -1;
		this.m_zoom = 1f;
		this._437 = 0f;
		this._438 = 0;
		this._439 = 0;
	}
	public void paoDestroySprite(Scene nextScene = null) {
		for (int i = 0; i < this.paoGoalArray.Length; i++) {
			this.paoGoalArray[i].paoDestroySprite();
		}
		if (this._447 != null) {
			this._447.paoDestroySprite();
		}
		for (int j = 0; j < 4; j++) {
			if (this._448[j] != null) {
				this._448[j].paoDestroySprite();
			}
		}
		if (this._449 != null) {
			this._449.paoDestroySprite();
		}
		for (int k = 0; k < 2; k++) {
			if (this._450[k] != null) {
				this._450[k].paoDestroySprite();
			}
		}
		this._446.Clear();
		this._420.Unload();
		for (int l = 0; l < 4; l++) {
			if (this._424[l] != null) {
				this._424[l].Unload();
			}
		}
		for (int m = 0; m < 2; m++) {
			if (this._425[m] != null) {
				this._425[m].Unload();
			}
		}
		for (int n = 0; n < this.paoObjArray.Length; n++) {
			this.paoObjArray[n].paoDestroySprite(nextScene);
		}
		this._430.paoDestroySprite(nextScene);
		if (this.soundtrack != string.Empty) {
			G.gameReference.musicSound.Stop();
			G.gameReference.sceneSoundtrack = null;
		}
	}
	public SceneObj paoOpenFile48(string uid) {
		if (uid == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.paoObjArray.Length; i++) {
			if (G.Compare(this.paoObjArray[i].pao_currentObject.pao_identifier, uid) == 0) {
				return this.paoObjArray[i];
			}
		}
		return null;
	}
	public SceneObj paoOpenFile48(Obj obj) {
		if (obj == null) {
			return null;
		}
		for (int i = 0; i < this.paoObjArray.Length; i++) {
			if (this.paoObjArray[i].pao_currentObject == obj) {
				return this.paoObjArray[i];
			}
		}
		return null;
	}
	public SceneDoor __236(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.paoDoorArray.Length; i++) {
			if (G.Compare(this.paoDoorArray[i].name, name) == 0) {
				return this.paoDoorArray[i];
			}
		}
		return null;
	}
	public SceneLabel __237(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.paoLabelArray.Length; i++) {
			if (G.Compare(this.paoLabelArray[i].name, name) == 0) {
				return this.paoLabelArray[i];
			}
		}
		return null;
	}
	public Goal __238(string name) {
		if (name == string.Empty) {
			return null;
		}
		for (int i = 0; i < this.paoGoalArray.Length; i++) {
			if (G.Compare(this.paoGoalArray[i].name, name) == 0) {
				return this.paoGoalArray[i];
			}
		}
		return null;
	}
	public SceneObj __239(int xView, int yView, bool excludePlayer) {
		if (!G.gameReference.screenArea.__225(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.rectangle.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		Player activePlayer = G.gameReference.getActivePlayer();
		for (int i = this._445.Length - 1; i >= 0; i--) {
			SceneObj sceneObj = this._445[i];
			if (sceneObj._499 == 1) {
				if (excludePlayer && !(activePlayer == null)) {
					if (sceneObj == activePlayer._395) {
						continue;
					}
				}
				bool _361 = sceneObj.pao_currentObject._361;
				bool flag = sceneObj.pao_currentObject.paoCaption.paoText().Length != 0;
				bool flag2 = sceneObj.pao_currentObject._367.Length != 0;
				if (_361 || !flag) {
					if (!flag2) {
						continue;
					}
					if (this.__240(sceneObj, xView, yView) == null) {
						continue;
					}
				} else {
					if (flag2 && this.__240(sceneObj, xView, yView) != null) {
						return sceneObj;
					}
					if (!sceneObj._382.__225(xView, yView)) {
						continue;
					}
					if (!sceneObj.pao_currentObject._362) {
						Frame frame = sceneObj.__279();
						if (frame == null || frame._384 == null) {
							continue;
						}
						int num = xView - sceneObj._382.x;
						int num2 = yView - sceneObj._382.y;
						num = (int)((float)num / (float)sceneObj.m_pao_spriteSize);
						num2 = (int)((float)num2 / (float)sceneObj.m_pao_spriteSize);
						int num3 = num2 * frame._382.width + num;
						if (num3 >= 0 && num3 / 8 < frame._384._390.Length) {
							byte b = frame._384._390[num3 / 8];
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
	public SubObj __240(SceneObj sceneObj, int xView, int yView) {
		if (sceneObj == null || sceneObj.pao_currentObject._367.Length == 0) {
			return null;
		}
		Frame frame = sceneObj.__279();
		if (frame == null) {
			return null;
		}
		int num = xView - sceneObj._382.x;
		int num2 = yView - sceneObj._382.y;
		num = (int)((float)num / (float)sceneObj.m_pao_spriteSize);
		num2 = (int)((float)num2 / (float)sceneObj.m_pao_spriteSize);
		for (int i = 0; i < sceneObj.pao_currentObject._367.Length; i++) {
			if (num >= frame._387[i].x && num2 >= frame._387[i].y && num < frame._387[i].__222() && num2 < frame._387[i].Bottom()) {
				return sceneObj.pao_currentObject._367[i];
			}
		}
		return null;
	}
	public SceneLabel __241(int xView, int yView, bool forward) {
		if (!G.gameReference.screenArea.__225(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.rectangle.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		for (int i = 0; i < this.paoLabelArray.Length; i++) {
			if (this.paoLabelArray[i].forward == forward && this.paoLabelArray[i].rectangle.__225(xView, yView) && this.paoLabelArray[i].paoCaption.paoText() != string.Empty) {
				return this.paoLabelArray[i];
			}
		}
		return null;
	}
	public SceneDoor __242(int xView, int yView) {
		if (!G.gameReference.screenArea.__225(xView, yView)) {
			return null;
		}
		if (G.gameReference.isInventoryItemBarVisible && yView > this.rectangle.height - G.gameReference.inventoryCellHeight) {
			return null;
		}
		for (int i = 0; i < this.paoDoorArray.Length; i++) {
			if (this.paoDoorArray[i].rectangle.__225(xView, yView) && this.paoDoorArray[i].paoCaption.paoText() != string.Empty) {
				return this.paoDoorArray[i];
			}
		}
		return null;
	}
	public int __243(int x) {
		return this.rectangle.x + x - this._324;
	}
	public int __244(int y) {
		return this.rectangle.y + y;
	}
	public void __245(ref Point pt) {
		pt.x = this.__243(pt.x);
		pt.y = this.__244(pt.y);
	}
	public void __245(ref Rectangle rc) {
		rc.x = this.__243(rc.x);
		rc.y = this.__244(rc.y);
	}
	public int __246(int x) {
		return x - this.rectangle.x + this._324;
	}
	public int __247(int y) {
		return y - this.rectangle.y;
	}
	public void __248(ref Point pt) {
		pt.x = this.__246(pt.x);
		pt.y = this.__247(pt.y);
	}
	public void __248(ref Rectangle rc) {
		rc.x = this.__246(rc.x);
		rc.y = this.__247(rc.y);
	}
	public int __249(int x) {
		x -= this._324;
		x = (int)((float)x * this.m_zoom);
		return x + ((int)((float)this.rectangle.x * this.m_zoom) - this._438);
	}
	public int __250(int y) {
		y = (int)((float)y * this.m_zoom);
		return y + (this.rectangle.y - this._439);
	}
	public int __251(int x) {
		x -= (int)((float)this.rectangle.x * this.m_zoom) - this._438;
		x = (int)((float)x / this.m_zoom);
		return x + this._324;
	}
	public int __252(int y) {
		y -= this.rectangle.y - this._439;
		return (int)((float)y / this.m_zoom);
	}
	public int __253(int z, int length) {
		int num = 0;
		int num2 = length;
		while (num2 - num > 0) {
			int num3 = (num + num2) / 2;
			if (z == this._445[num3]._515 + this._445[num3]._487) {
				return num3;
			}
			if (z < this._445[num3]._515 + this._445[num3]._487) {
				num2 = num3;
			} else {
				num = num3 + 1;
			}
		}
		if (num >= length) {
			return length;
		}
		if (z < this._445[num]._515 + this._445[num]._487) {
			return num;
		}
		return num + 1;
	}
	public void paoOpenFile83(Goal goal) {
		for (int i = 0; i < this._446.Count; i++) {
			if (G.Compare(this._446[i].name, goal.name) == 0) {
				this._446.RemoveAt(i);
				i--;
			}
		}
	}
	public void __254(int x, bool leftSide) {
		this._441 = 1;
		this._442 = 0f;
		this._443 = this._324;
		this._444 = this.__256(x, leftSide);
	}
	public void __255() {
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer != null && activePlayer._395 != null && activePlayer.m_pao_sceneScrolling) {
			int num = this.__257(activePlayer._395.__268());
			if (num == this._324) {
				this._441 = 0;
				return;
			}
			if (this._441 != 2 || num != this._444) {
				this._441 = 2;
				this._442 = 0f;
				this._443 = this._324;
				this._444 = num;
			}
		}
	}
	public int __256(int x, bool leftSide) {
		if (x < 0) {
			x = 0;
		} else if (x > this.width) {
			x = this.width;
		}
		int num = this._324;
		this._324 = 0;
		int num2 = this.__243(x);
		int num3 = this.__243(this.width);
		this._324 = num;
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
	public int __257(int x) {
		int num = this._324;
		this._324 = 0;
		int num2 = this.__243(x);
		int num3 = this.__243(this.width);
		this._324 = num;
		int num4 = num2 - G.gameReference.screenArea.width / 2;
		if (num4 < 0) {
			num4 = 0;
		} else if (num4 > num3 - G.gameReference.screenArea.width) {
			num4 = num3 - G.gameReference.screenArea.width;
		}
		return num4;
	}
	public void __258(int xDoc, int yDoc) {
		for (int i = 0; i < this.pao_userEventArray.Length; i++) {
			if (this.pao_userEventArray[i].type == 16) {
				if (G.Compare(this.pao_userEventArray[i].objectName, this.pao_identifier) == 0) {
					if (this.pao_userEventArray[i].targetName == string.Empty) {
						this.pao_userEventArray[i].paoScript.__301();
					} else {
						string[] array = this.pao_userEventArray[i].targetName.Split(new char[]
						{
							','
						});
						if (array.Length == 4 && xDoc >= int.Parse(array[0]) && xDoc < int.Parse(array[2]) && yDoc >= int.Parse(array[1]) && yDoc < int.Parse(array[3])) {
							this.pao_userEventArray[i].paoScript.__301();
						}
					}
				}
			}
		}
	}
	public void __259(SceneLabel label) {
		this.__207(3, label.name, string.Empty, false, false, null);
	}
	public void __260(Obj obj, SceneLabel label) {
		if (!this.__207(6, obj.pao_identifier, label.name, false, false, null)) {
			Player activePlayer = G.gameReference.getActivePlayer();
			if (activePlayer != null) {
				activePlayer.__207(6, obj.pao_identifier, "*", false, false);
			}
		}
	}
	public void __261(SceneDoor door) {
		this.__207(4, door.name, string.Empty, false, false, null);
	}
	public void __262(Obj obj, string name) {
		this.__207(10, obj.pao_identifier, name, false, false, null);
	}
	public bool __207(int type, string param1, string param2, bool alreadyFound = false, bool twice = false, Variable result = null) {
		if (result != null) {
			result.value = "0";
		}
		bool flag = false;
		for (int i = 0; i < this.pao_userEventArray.Length; i++) {
			if (this.pao_userEventArray[i].type == type) {
				if (G.Compare(this.pao_userEventArray[i].objectName, param1) == 0) {
					if (G.Compare(this.pao_userEventArray[i].targetName, param2) == 0) {
						flag = true;
						int num = this.pao_userEventArray[i].paoScript.__301();
						if (result != null && num != 0) {
							result.value = num.ToString();
						}
					}
				}
			}
		}
		if (twice && type == 5) {
			for (int j = 0; j < this.pao_userEventArray.Length; j++) {
				if (this.pao_userEventArray[j].type == type) {
					if (G.Compare(this.pao_userEventArray[j].objectName, param2) == 0) {
						if (G.Compare(this.pao_userEventArray[j].targetName, param1) == 0) {
							flag = true;
							int num2 = this.pao_userEventArray[j].paoScript.__301();
							if (result != null && num2 != 0) {
								result.value = num2.ToString();
							}
						}
					}
				}
			}
		}
		if (!flag) {
			if (!alreadyFound) {
				for (int k = 0; k < this.pao_userEventArray.Length; k++) {
					if (this.pao_userEventArray[k].type == type) {
						if (G.Compare(this.pao_userEventArray[k].objectName, param1) == 0) {
							if (this.pao_userEventArray[k].targetName == "*") {
								flag = true;
								int num3 = this.pao_userEventArray[k].paoScript.__301();
								if (result != null && num3 != 0) {
									result.value = num3.ToString();
								}
							}
						}
					}
				}
				if (!flag) {
					for (int l = 0; l < this.pao_userEventArray.Length; l++) {
						if (this.pao_userEventArray[l].type == type) {
							if (this.pao_userEventArray[l].objectName == "*") {
								if (this.pao_userEventArray[l].targetName == "*") {
									flag = true;
									int num4 = this.pao_userEventArray[l].paoScript.__301();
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
		return flag;
	}
	public void __263() {
		for (int i = 0; i < this.paoObjArray.Length; i++) {
			int num = this.__253(this.paoObjArray[i]._515 + this.paoObjArray[i]._487, i);
			if (num != i) {
				for (int j = i; j > num; j--) {
					this._445[j] = this._445[j - 1];
				}
			}
			this._445[num] = this.paoObjArray[i];
			this._445[num]._516 = num;
		}
	}
	public void __264() {
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer == null || activePlayer._395 == null) {
			return;
		}
		float num = activePlayer._395.__287(activePlayer._395.__269());
		if (this._437 != 0f && activePlayer.m_pao_smooth) {
			float num2 = 0.05f;
			float num3 = num2 * G.gameReference.deltaTime;
			this._437 = num;
			if (Mathf.Abs(this._437 - this.m_zoom) < 0.0001f) {
				this.m_zoom = this._437;
			} else if (this.m_zoom < this._437) {
				this.m_zoom += num3;
				if (this.m_zoom > this._437) {
					this.m_zoom = this._437;
				}
			} else {
				this.m_zoom -= num3;
				if (this.m_zoom < this._437) {
					this.m_zoom = this._437;
				}
			}
		} else {
			this.m_zoom = num;
			this._437 = num;
		}
		if (this.m_zoom == 1f) {
			this._437 = 1f;
			this._438 = 0;
			this._439 = 0;
			return;
		}
		Rectangle paoScreenArea = G.gameReference.screenArea;
		float num4 = (float)paoScreenArea.width * this.m_zoom;
		float num5 = (float)paoScreenArea.height * this.m_zoom;
		this._440.width = (int)Mathf.Round(num4);
		this._440.height = (int)Mathf.Round(num5);
		this._438 = (int)Mathf.Round((num4 - (float)paoScreenArea.width) / 2f);
		this._439 = (int)Mathf.Round((num5 - (float)paoScreenArea.height) / 2f);
		this._440.x = paoScreenArea.x - this._438;
		this._440.y = paoScreenArea.y - this._439;
	}
	public void __265() {
		if (!this.m_hasScrolling) {
			return;
		}
		Player activePlayer = G.gameReference.getActivePlayer();
		if (activePlayer == null || activePlayer._395 == null || !activePlayer.m_pao_sceneScrolling) {
			return;
		}
		int num = this._441;
		if (num != -1) {
			if (num == 0) {
				if (activePlayer.m_pao_smooth) {
					float num2 = Mathf.Abs(Mathf.Sin(activePlayer._395._547));
					float num3 = Mathf.Abs(Mathf.Cos(activePlayer._395._547));
					float num4 = num2 + num3;
					float num5 = num2 / num4;
					float num6 = num3 / num4;
					float num7 = (activePlayer._395._351 * num5 + activePlayer._395._352 * num6) * activePlayer._395.m_pao_spriteSize;
					num7 *= 0.7f;
					int num8 = this.__257(activePlayer._395.__268());
					if (this._324 < num8) {
						this._324 += (int)(num7 * G.gameReference.deltaTime);
						if (this._324 > num8) {
							this._324 = num8;
						}
					} else {
						this._324 -= (int)(num7 * G.gameReference.deltaTime);
						if (this._324 < num8) {
							this._324 = num8;
						}
					}
				} else {
					this._324 = this.__257(activePlayer._395.__268());
				}
			} else if (num == 1) {
				this._442 += G.gameReference.deltaTime * 1f;
				if (this._442 > 1f) {
					this._442 = 1f;
				}
				this._324 = G.Lerp(Mathf.Sin(this._442 * 1.5707964f), this._443, this._444);
			} else if (num == 2) {
				this.__255();
				this._442 += G.gameReference.deltaTime * 1f;
				if (this._442 > 1f) {
					this._442 = 1f;
				}
				this._324 = G.Lerp(Mathf.Sin(this._442 * 1.5707964f), this._443, this._444);
				if (this._442 == 1f) {
					this._441 = 0;
				}
			}
		} else {
			this._441 = 0;
			this._324 = this.__257(activePlayer._395.__268());
		}
	}
	public void __28() {
		this.__265();
		this.__264();
		List<Delay> list = null;
		for (int i = 0; i < this._446.Count; i++) {
			this._446[i].pao_fadingRate += G.gameReference.deltaTime;
			if (this._446[i].pao_fadingRate >= this._446[i]._20) {
				if (list == null) {
					list = new List<Delay>();
				}
				list.Add(this._446[i]);
				this._446.RemoveAt(i);
				i--;
			}
		}
		if (list != null) {
			for (int j = 0; j < list.Count; j++) {
				switch (list[j]._55) {
				case 1:
					this.__207(17, list[j].name, string.Empty, false, false, null);
					break;
				case 2:
				{
					Goal goal = this.__238(list[j].name);
					if (goal != null && goal._269 != -1 && goal._269 == list[j]._455) {
						goal.paoOpenFile80(list[j]._456);
					}
					break;
				}
				}
			}
			list = null;
		}
		for (int k = 0; k < this.paoLabelArray.Length; k++) {
			this.paoLabelArray[k].paoCreate();
		}
		for (int l = 0; l < this.paoDoorArray.Length; l++) {
			this.paoDoorArray[l].paoCreate();
		}
		for (int m = 0; m < this.paoObjArray.Length; m++) {
			this.paoObjArray[m].paoCreate();
		}
		this._430.paoCreate();
		for (int n = 0; n < this.paoObjArray.Length; n++) {
			this.paoObjArray[n].__24();
		}
		this.__263();
		if (this._433) {
			this.__207(13, this.pao_identifier, string.Empty, false, false, null);
		}
	}
	public void paoShow() {
		Rectangle rc = this.m_rcAll;
		int x = rc.x;
		float num = (this.m_rcAll.width != this.rectangle.width) ? ((float)this._324 / (float)(this.m_rcAll.width - this.rectangle.width)) : 0f;
		for (int i = 1; i >= 0; i--) {
			if (this._425[i] != null && this._425[i].IsVisible()) {
				Rectangle rc2 = rc;
				rc2.height = this.rectangle.height;
				rc2.width = (int)((float)this._425[i].width / (float)this._425[i].height * (float)rc2.height);
				if (this.m_farSpeeds[i] == 0f) {
					rc2.x = x - (int)((float)(rc2.width - this.rectangle.width) * num);
				} else {
					rc2.x = x - (int)((float)this._324 * this.m_farSpeeds[i]);
				}
				while (rc2.x < this.m_rcAll.__222()) {
					G.graphicDevice.DrawSprite(this._425[i], rc2, this._450[i]);
					rc2.x += rc2.width;
				}
			}
		}
		rc.x = x - this._324;
		if (this._420.IsVisible()) {
			G.graphicDevice.DrawSprite(this._420, rc, this._449);
		}
		for (int j = 0; j < this._445.Length; j++) {
			this._445[j].paoShow();
		}
		for (int k = 3; k >= 0; k--) {
			if (this._424[k] != null && this._424[k].IsVisible()) {
				float num2 = this._454[k];
				if (this._451[k] != 0f) {
					this._452[k] += G.gameReference.deltaTime;
					if (this._452[k] >= this._453[k]) {
						this._452[k] = this._453[k];
					}
					float num3;
					if (this._451[k] > 0f) {
						num3 = this._452[k] / this._453[k];
						if (num3 >= 1f) {
							this._451[k] = 0f;
						}
					} else {
						num3 = 1f - this._452[k] / this._453[k];
						if (num3 <= 0f) {
							this._451[k] = 0f;
							this._424[k].SetVisible(false);
						}
					}
					num2 = G.Ease(G.Clamp(num3), 0f, 1f, true, true);
				}
				for (int l = 0; l < this._424[k].GetSpriteCount(); l++) {
					if (G.gameReference.isShaderAlphaPost) {
						this._424[k].sprites[l].spriteMaterial.color = new Color(1f, 1f, 1f, num2);
					} else {
						this._424[k].sprites[l].spriteMaterial.color = new Color(num2, num2, num2, num2);
					}
				}
				Rectangle rc3 = rc;
				rc3.height = this.rectangle.height;
				rc3.width = (int)((float)this._424[k].width / (float)this._424[k].height * (float)rc3.height);
				if (this.m_maskSpeeds[k] == 0f) {
					rc3.x = x - (int)((float)(rc3.width - this.rectangle.width) * num);
				} else {
					rc3.x = x - (int)((float)this._324 * this.m_maskSpeeds[k]);
				}
				while (rc3.x < this.m_rcAll.__222()) {
					G.graphicDevice.DrawSprite(this._424[k], rc3, this._448[k]);
					rc3.x += rc3.width;
				}
			}
		}
		if (this.m_zoom != 1f) {
			RenderTexture renderTexture = G.CreateRenderTarget();
			RenderTexture renderTexture2 = G.SetNewRenderTarget(renderTexture);
			G.m_materialOpaque.mainTexture = renderTexture2;
			G.graphicDevice.DrawSprite(G.m_materialOpaque, this._440, 1f);
			G.m_materialOpaque.mainTexture = null;
			G.ReleaseRenderTarget(renderTexture2);
		}
		if (this._447 != null) {
			RenderTexture renderTexture3 = G.CreateRenderTarget();
			RenderTexture renderTexture4 = G.SetNewRenderTarget(renderTexture3);
			G.ClearTransparent();
			G.graphicDevice.paoOpenFile92(renderTexture4, this._447);
			G.ReleaseRenderTarget(renderTexture4);
		}
		if (this.rectangle.x > 0) {
			int value = (int)((float)this.rectangle.width * this.m_zoom);
			int num4 = G.gameReference.screenArea.width - value;
			int num5 = num4 / 2;
			int num6 = num4 / 2 + num4 % 2;
			G.graphicDevice.DrawSprite(G.m_materialOpaqueBlack, new Rectangle(0, 0, num5, G.gameReference.screenArea.height), 1f);
			G.graphicDevice.DrawSprite(G.m_materialOpaqueBlack, new Rectangle(G.gameReference.screenArea.width - num6, 0, num6, G.gameReference.screenArea.height), 1f);
		}
	}
	public void __266() {
		for (int i = 0; i < this.paoLabelArray.Length; i++) {
			this.paoLabelArray[i].paoShow();
		}
		for (int j = 0; j < this._445.Length; j++) {
			this._445[j].pao_showText();
		}
		this._430.pao_showText();
	}
}
