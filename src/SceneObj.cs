using System;
using System.Collections.Generic;
using io = System.IO;
 
using UnityEngine;
 
public class SceneObj
{
	public Scene					paoScene;
	public Obj						pao_currentObject;
	public int[]					_509 = new int[7];
	public List<Frame>				_512 = new List<Frame>();
	public List<Rectangle>			_513 = new List<Rectangle>();
	public int						x;
	public int						y;
	public int						_487;
	public bool						_488;
	public int						_351;
	public int						_352;
	public SpotPath[]				_53;
	public Sheet[]					_489;
	public int[]					_490;
	public float[]					_491;
	public int[]					_492;
	public float[]					_493;
	public bool						m_dataLoaded;
	public int						_494;
	public int						_495;
	public int						_496;
	public int						_497;
	public string					_498;
	public int						_499;
	public string					_500;
	public string					_501;
	public string					_502;
	public int						_503;
	public bool						_504;
	public int						_505;
	public Anim						_44;
	public Goal						m_animGoal;
	public string					m_animDialog;
	public int						m_animSentence;
	public int						_41;
	public int						_25;
	public float					_506 = 0f;
	public int						_507 = 0;
	public int						_508 = 0;
	public int						_510;
	public Rectangle				_382 = new Rectangle(0, 0, 0, 0);
	public Rectangle				_511 = new Rectangle(0, 0, 0, 0);
	public float					_514 = 0f;
	public int						_515 = 0;
	public int						_516;
	public int						_517 = -1;
	public float					m_pao_spriteSize;
	public List<string>				_519 = new List<string>();
	public List<int>				_520 = new List<int>();
	public List<Rectangle>			_521 = new List<Rectangle>();
	public List<Point>				_522 = new List<Point>();
	public int						numLinesOfSpokenText = 0;
	public bool						_524 = true;
	public Point					_523 = new Point();
	public float					_525 = 0f;
	public float					_526 = 0f;
	public int						_527;
	public bool						_528;
	public bool						_529;
	public SceneObj					_530;
	public int						_531;
	public int						_532;
	public int						_533 = -1;
	public int						_534 = -1;
	public Message					_535;
	public int						_536 = -1;
	public int[]					_537;
	public float					_538;
	public bool						_539;
	public bool						_540;
	public int						_541;
	public int						_542;
	public int						_543;
	public int						_544;
	public int						_545;
	public string					_546;
	public float					_547;
	
	
	public SceneObj()
	{
	}
	
	public void paoSubCaption()
	{
		this.paoDestroySprite();
		this.m_dataLoaded = false;
		this._500 = "STOP";
		this._501 = "WALK";
		this._502 = "TALK";
		this._498 = string.Empty;
		this._499 = -1;
		this._503 = 0;
		this._504 = false;
		this._505 = 0;
		this._44 = null;
		this.m_animGoal = null;
		this.m_animDialog = string.Empty;
		this.m_animSentence = 0;
		this._41 = 1;
		this._25 = 0;
		this._506 = 0f;
		this._507 = 0;
		this._508 = 0;
		this._517 = -1;
		this._530 = null;
		this._531 = 0;
		this._532 = 0;
		this._533 = -1;
		this._534 = -1;
		if (this.pao_currentObject == null)
		{
			return;
		}
		this.__274(this._500);
	}
	
	public void pao_save(io.Stream stream)
	{
		G.WriteString(stream, this._500);
		G.WriteString(stream, this._501);
		G.WriteString(stream, this._502);
		G.WriteString(stream, this._498);
		G.WriteByteInt(stream, this._499);
		G.WriteByteInt(stream, this._503);
		G.WriteByteBool(stream, this._504);
		G.WriteByteInt(stream, this._505);
		if (this._44 == null)
		{
			G.WriteString(stream, this._500);
		}
		else if (this._44.name == this._501 || this._44.name == this._502)
		{
			G.WriteString(stream, this._500);
		}
		else
		{
			G.WriteString(stream, this._44.name);
		}
		if (this.m_animGoal == null)
		{
			G.WriteString(stream, string.Empty);
		}
		else
		{
			G.WriteString(stream, this.m_animGoal.name);
		}
		G.WriteString(stream, this.m_animDialog);
		G.WriteTwoBytes(stream, this.m_animSentence);
		G.WriteByteInt(stream, this._41);
		G.WriteString(stream, (this._530 != null && this._530.pao_currentObject != null) ? this._530.pao_currentObject.pao_identifier : string.Empty);
		G.WriteTwoBytes(stream, this._531);
		G.WriteTwoBytes(stream, this._532);
		if (G.gameReference.GetCurrentScene() == this.paoScene)
		{
			G.WriteByteBool(stream, true);
			G.WriteTwoBytes(stream, this.__268());
			G.WriteTwoBytes(stream, this.__269());
			G.WriteTwoBytes(stream, this._544);
			G.WriteTwoBytes(stream, this._545);
		}
		else
		{
			G.WriteByteBool(stream, false);
		}
	}
	
	public void __32(Asset asset)
	{
		this._500 = asset.ReadDataString();
		this._501 = asset.ReadDataString();
		this._502 = asset.ReadDataString();
		this._498 = asset.ReadDataString();
		this._499 = asset.ReadDataSByte();
		this._503 = asset.ReadDataSByte();
		this._504 = asset.ReadDataBool();
		this._505 = asset.ReadDataSByte();
		this.__274(asset.ReadDataString());
		this.m_animGoal = this.paoScene.FindGoal(asset.ReadDataString());
		this.m_animDialog = asset.ReadDataString();
		this.m_animSentence = (int)asset.ReadDataInt16();
		this.__276(asset.ReadDataSByte());
		this._530 = G.gameReference.FindSceneObject(this.paoScene.identifier, asset.ReadDataString());
		this._531 = (int)asset.ReadDataInt16();
		this._532 = (int)asset.ReadDataInt16();
		this.m_dataLoaded = asset.ReadDataBool();
		if (this.m_dataLoaded)
		{
			this._494 = (int)asset.ReadDataInt16();
			this._495 = (int)asset.ReadDataInt16();
			this._496 = (int)asset.ReadDataInt16();
			this._497 = (int)asset.ReadDataInt16();
		}
	}
	
	public void paoRead(Asset asset)
	{
		if (this.pao_currentObject == null)
		{
			return;
		}
		this._514 = 0f;
		this._512.Clear();
		this._513.Clear();
		if (this.pao_currentObject._370 && this._499 != 0)
		{
			this._499 = 0;
		}
		this.pao_currentObject.paoRead(asset, this.paoScene);
		if (this.m_dataLoaded)
		{
			this.m_dataLoaded = false;
			this._542 = this._494 * 1000;
			this._543 = this._495 * 1000;
			this._544 = this._496;
			this._545 = this._497;
		}
		else
		{
			this._542 = this.x * 1000;
			this._543 = this.y * 1000;
			this._544 = this._542 / 16000;
			this._545 = this._543 / 16000;
		}
		this._546 = this.__282(this.x, this.y);
		if (this._53 != null)
		{
			this._504 = false;
			for (int i = 0; i < 8; i++)
			{
				if (this._53[i] != null)
				{
					this._53[i]._7 = 0;
					this._53[i]._550 = 0f;
					this._53[i]._551 = false;
				}
			}
			if (this._53[this._503] != null && this._53[this._503]._548.Length > 0)
			{
				this._542 = this._53[this._503]._548[0].x * 1000;
				this._543 = this._53[this._503]._548[0].y * 1000;
				this._544 = this._542 / 16000;
				this._545 = this._543 / 16000;
			}
		}
		if (this._489 != null)
		{
			for (int j = 0; j < 8; j++)
			{
				if (this._489[j] != null && this._489[j]._555 != null)
				{
					this._489[j]._555.paoRead();
				}
			}
		}
	}
	
	public void paoDestroySprite(Scene nextScene = null)
	{
		if (this.pao_currentObject == null)
		{
			return;
		}
		if (this._489 != null)
		{
			for (int i = 0; i < 8; i++)
			{
				if (this._489[i] != null && this._489[i]._555 != null)
				{
					this._489[i]._555.paoDestroySprite();
				}
			}
		}
		this._541 = 0;
		this.pao_currentObject.paoDestroySprite(this.paoScene, nextScene);
		this._535 = null;
		this._533 = -1;
		this._534 = -1;
	}
	
	public int __272()
	{
		return this._542 / 16000;
	}
	
	public int __273()
	{
		return this._543 / 16000;
	}
	
	public int __268()
	{
		return this._542 / 1000;
	}
	
	public int __269()
	{
		return this._543 / 1000;
	}
	
	public void __274(string name)
	{
		this.__274(this.pao_currentObject.__206(name));
	}
	
	public void __274(Anim anim)
	{
		bool sameAnim = this._44 == anim;
		if (this._44 != null && this._44._365 != null && !sameAnim)
		{
			for (int i = 0; i < this._44._365.Count; i++)
			{
				this._44._365[i].Unload();
			}
		}
		G.gameReference.isInputBlocked = false;
		this.m_animGoal = null;
		this.m_animDialog = string.Empty;
		this.m_animSentence = 0;
		this._44 = anim;
		if (this._44 == null)
		{
			this._41 = 1;
			this._25 = 0;
			this._506 = 0f;
			this._507 = 0;
			this._508 = 0;
			this._509[0] = -1;
			this._510 = -1;
			this.__297();
		}
		else
		{
			bool needsReload = this._44._365 != null && this._44._365.Count > 0 && this._44._365[0].spriteMaterial == null;
			if (this._44._365 != null && (!sameAnim || needsReload))
			{
				Asset asset = G.LoadAsset(G.graphicPath);
				if (asset != null)
				{
					for (int j = 0; j < this._44._365.Count; j++)
					{
						this._44._365[j].Read(asset);
					}
				}
			}
			this.__276(this._41);
		}
	}
	
	public Anim __275()
	{
		return this._44;
	}
	
	public void __276(int dir)
	{
		if (this._44 == null || dir == -1)
		{
			return;
		}
		if (this._44.__208(dir))
		{
			this._41 = dir;
		}
		else if (!this._44.__208(this._41))
		{
			this._41 = this._44._379.m_id;
		}
		this._25 = 0;
		this._506 = 0f;
		this._507 = 0;
		this._508 = 0;
		this._509[0] = -1;
		this._510 = -1;
		this.__297();
	}
	
	public AnimDir __277()
	{
		if (this._44 == null)
		{
			return null;
		}
		if (this._41 == -1)
		{
			return null;
		}
		return this._44._378[this._41];
	}
	
	public void __278(SceneObj sceneObj)
	{
		if (this._44 == null || sceneObj == null)
		{
			return;
		}
		this.__276((this._542 <= sceneObj._542) ? 1 : 0);
	}
	
	public void __278(SceneLabel sceneLabel)
	{
		if (this._44 == null || sceneLabel == null)
		{
			return;
		}
		this.__276((this.__268() <= sceneLabel.paoCentreX()) ? 1 : 0);
	}
	
	public Frame __279()
	{
		if (this._44 == null)
		{
			return null;
		}
		if (this._41 == -1 || this._41 >= this._44._378.Length)
		{
			return null;
		}
		if (this._25 >= this._44._378[this._41].__212())
		{
			return null;
		}
		return this._44._378[this._41]._380[this._25];
	}
	
	public SceneCell __280(int x, int y)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		x /= 16;
		y /= 16;
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (this._489[this._505]._553[i].column == x && this._489[this._505]._553[i].row == y)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public SceneCell __281(string name)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].name, name) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public string __282(int x, int y)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return string.Empty;
		}
		x /= 16;
		y /= 16;
		for (int i = 0; i < this._489[this._505]._554.Length; i++)
		{
			if (this._489[this._505]._554[i].column == x && this._489[this._505]._554[i].row == y)
			{
				return this._489[this._505]._554[i].name;
			}
		}
		return string.Empty;
	}
	
	public SceneCell __283(int x, int y)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		int bestDistance = 268435455;
		SceneCell result = null;
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			int cx = this._489[this._505]._553[i].GetX();
			int cy = this._489[this._505]._553[i].GetY();
			int distance = G.DistanceSquared(x, y, cx, cy);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				result = this._489[this._505]._553[i];
			}
		}
		return result;
	}
	
	public SceneCell __284(Obj obj)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].objectId, obj.pao_identifier) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public SceneCell __284(SceneLabel label)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].labelName, label.name) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public SceneCell __284(SceneDoor door)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].doorName, door.name) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public SceneCell __285(Obj obj, Obj cursor)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].useCursorId, cursor.pao_identifier) == 0 && G.Compare(this._489[this._505]._553[i].useTargetId, obj.pao_identifier) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public SceneCell __285(SceneLabel label, Obj cursor)
	{
		if (this._489 == null || this._489[this._505] == null)
		{
			return null;
		}
		for (int i = 0; i < this._489[this._505]._553.Length; i++)
		{
			if (G.Compare(this._489[this._505]._553[i].useLabelCursorId, cursor.pao_identifier) == 0 && G.Compare(this._489[this._505]._553[i].useLabelName, label.name) == 0)
			{
				return this._489[this._505]._553[i];
			}
		}
		return null;
	}
	
	public float __286(int y)
	{
		float scale = 1f;
		if (this._490.Length >= 2)
		{
			if (y <= this._490[0])
			{
				scale = this._491[0];
			}
			else if (y >= this._490[this._490.Length - 1])
			{
				scale = this._491[this._491.Length - 1];
			}
			else
			{
				for (int i = 0; i < this._490.Length - 1; i++)
				{
					int lower = this._490[i];
					int upper = this._490[i + 1];
					if (y >= lower && y <= upper)
					{
						lower += 8;
						upper -= 8;
						if (y < lower)
						{
							y = lower;
						}
						else if (y > upper)
						{
							y = upper;
						}
						float t = 0.5f;
						if (lower != upper)
						{
							t = (float)(y - lower) / (float)(upper - lower);
						}
						scale = G.Lerp(t, this._491[i], this._491[i + 1]);
						break;
					}
				}
			}
		}
		if (scale <= 0f)
		{
			return 1E-05f;
		}
		if (scale > 1f)
		{
			return 1f;
		}
		return scale;
	}
	
	public float __287(int y)
	{
		float factor = 1f;
		if (this._492.Length >= 2)
		{
			if (y <= this._492[0])
			{
				factor = this._493[0];
			}
			else if (y >= this._492[this._492.Length - 1])
			{
				factor = this._493[this._493.Length - 1];
			}
			else
			{
				for (int i = 0; i < this._492.Length - 1; i++)
				{
					int lower = this._492[i];
					int upper = this._492[i + 1];
					if (y >= lower && y <= upper)
					{
						lower += 8;
						upper -= 8;
						if (y < lower)
						{
							y = lower;
						}
						else if (y > upper)
						{
							y = upper;
						}
						float t = 0.5f;
						if (lower != upper)
						{
							t = (float)(y - lower) / (float)(upper - lower);
						}
						factor = G.Lerp(t, this._493[i], this._493[i + 1]);
						break;
					}
				}
			}
		}
		if (factor < 1f)
		{
			return 1f;
		}
		if (factor > 4f)
		{
			return 4f;
		}
		return factor;
	}
	
	public void __288(int x, int y, Message msg = null, bool byUser = true)
	{
		bool isWalking = this._44 != null && this._44.name == this._501;
		this.__289(isWalking);
		if (this._489 == null || this._489[this._505] == null || this._489[this._505]._555 == null)
		{
			return;
		}
		Sheet sheet = this._489[this._505];
		SceneCell sceneCell = this.__283(x, y);
		if (sceneCell == null)
		{
			return;
		}
		bool turnFirst = false;
		this._536 = -1;
		this._540 = byUser;
		this._541 = sheet._555.__227(this._542, this._543, this._544, this._545, sceneCell.GetX(), sceneCell.GetY());
		if (this._541 == 1)
		{
			this.__290();
			if (!isWalking)
			{
				turnFirst = true;
				Anim anim = this.pao_currentObject.__206(this._501);
				if (anim == null || anim.pao_length == 0)
				{
					this._539 = false;
					this.__274(this._500);
				}
				else
				{
					this._539 = true;
					this.__274(this._501);
				}
			}
			this._535 = msg;
			sheet._555.__228(this._542, this._543, 0);
			this._547 = G.Angle(this._542, this._543, sheet._555._404, sheet._555._405);
			if (this._547 == -1f)
			{
				this._547 = 0f;
			}
			if (this.__272() == sceneCell.column && this.__273() == sceneCell.row)
			{
				turnFirst = false;
				this.Stop();
			}
			if (turnFirst && this.pao_currentObject._356)
			{
				AnimDir animDir = this.__277();
				Anim stopAnim = this.pao_currentObject.__206(this._500);
				if (animDir != null && stopAnim != null && stopAnim.pao_length > 0)
				{
					int id = animDir.m_id;
					int targetDir = G.AngleToDir(this._547);
					if (targetDir == -1 || !stopAnim.__208(targetDir))
					{
						targetDir = G.AngleToFallbackDir(this._547, id);
					}
					List<AnimDir> reverseAnimDirs = stopAnim.__210(id, targetDir);
					List<AnimDir> animDirs = stopAnim.__211(id, targetDir);
					if (reverseAnimDirs.Count != 0 && animDirs.Count != 0)
					{
						List<AnimDir> chosenDirs = animDirs;
						if (reverseAnimDirs.Count < animDirs.Count)
						{
							chosenDirs = reverseAnimDirs;
						}
						else if (reverseAnimDirs.Count > animDirs.Count)
						{
							chosenDirs = animDirs;
						}
						else if (id == 1 && targetDir == 0)
						{
							chosenDirs = reverseAnimDirs;
						}
						int turnCount = chosenDirs.Count - 2;
						if (turnCount > 0)
						{
							this._537 = new int[turnCount];
							for (int i = 0; i < turnCount; i++)
							{
								this._537[i] = chosenDirs[i + 1].m_id;
							}
							this._536 = 0;
							this._538 = 0f;
							this.__274(this._500);
							this.__276(this._537[0]);
						}
					}
				}
			}
			this._546 = string.Empty;
			this.__294(isWalking);
		}
		else if (isWalking)
		{
			this.__274(this._500);
		}
	}
	
	public void Stop()
	{
		if (this._541 == 0)
		{
			return;
		}
		this._541 = 0;
		this.__274(this._500);
		if (this._535 != null && this._535._269 == 1)
		{
			Scene scene = G.gameReference.GetCurrentScene();
			if (scene == null)
			{
				this._535 = null;
				return;
			}
			Message msg = this._535;
			int what = this._535._55;
			if (what != 1)
			{
				if (what != 2)
				{
					if (what != 3)
					{
						if (what != 4)
						{
							if (what != 5)
							{
								if (what != 6)
								{
									if (what != 7)
									{
										if (what == 8)
										{
											if (msg._44 == null)
											{
												this._535 = null;
												if (msg._343 == -1)
												{
													this.__278(msg._395);
												}
												else
												{
													this.__276(msg._343);
												}
												if (msg._345 != null && msg._345._269 == msg._346)
												{
													msg._345.paoOpenFile81();
												}
												if (msg._31 != string.Empty)
												{
													G.gameReference.StartDialog(msg._31, msg._321);
												}
											}
											else
											{
												msg._269++;
												this.__274(msg._44);
												if (msg._343 == -1)
												{
													this.__278(msg._395);
												}
												else
												{
													this.__276(msg._343);
												}
											}
										}
									}
									else if (msg._44 == null)
									{
										this._535 = null;
										if (msg._343 != -1)
										{
											this.__276(msg._343);
										}
										scene.RunPostEvent(msg._395.pao_currentObject, msg.m_post);
									}
									else
									{
										msg._269++;
										this.__274(msg._44);
										if (msg._343 != -1)
										{
											this.__276(msg._343);
										}
									}
								}
								else if (msg._44 == null)
								{
									this._535 = null;
									if (msg._343 != -1)
									{
										this.__276(msg._343);
									}
									scene.RunDoorEvent(msg.m_door);
								}
								else
								{
									msg._269++;
									this.__274(msg._44);
									if (msg._343 != -1)
									{
										this.__276(msg._343);
									}
								}
							}
							else if (msg._44 == null)
							{
								this._535 = null;
								if (msg._343 == -1)
								{
									this.__278(msg.m_label);
								}
								else
								{
									this.__276(msg._343);
								}
								scene.RunLabelEvent(msg.m_label);
							}
							else
							{
								msg._269++;
								this.__274(msg._44);
								if (msg._343 == -1)
								{
									this.__278(msg.m_label);
								}
								else
								{
									this.__276(msg._343);
								}
							}
						}
						else if (msg._44 == null)
						{
							this._535 = null;
							if (msg._343 == -1)
							{
								this.__278(msg.m_label);
							}
							else
							{
								this.__276(msg._343);
							}
							scene.RunUseLabelEvent(msg.m_objA, msg.m_label);
						}
						else
						{
							msg._269++;
							this.__274(msg._44);
							if (msg._343 == -1)
							{
								this.__278(msg.m_label);
							}
							else
							{
								this.__276(msg._343);
							}
						}
					}
					else if (msg._44 == null)
					{
						this._535 = null;
						if (msg._343 == -1)
						{
							this.__278(msg._395);
						}
						else
						{
							this.__276(msg._343);
						}
						G.gameReference.FireUseEvent(msg.m_objA, msg.m_objB, msg.m_subObj, msg.m_twice);
					}
					else
					{
						msg._269++;
						this.__274(msg._44);
						if (msg._343 == -1)
						{
							this.__278(msg._395);
						}
						else
						{
							this.__276(msg._343);
						}
					}
				}
				else if (msg._44 == null)
				{
					this._535 = null;
					if (msg._343 == -1)
					{
						this.__278(msg._395);
					}
					else
					{
						this.__276(msg._343);
					}
					G.gameReference.FireSelectExEvent(msg._395.pao_currentObject, msg.m_subObj);
				}
				else
				{
					msg._269++;
					this.__274(msg._44);
					if (msg._343 == -1)
					{
						this.__278(msg._395);
					}
					else
					{
						this.__276(msg._343);
					}
				}
			}
			else if (msg._44 == null)
			{
				this._535 = null;
				if (msg._343 == -1)
				{
					this.__278(msg._395);
				}
				else
				{
					this.__276(msg._343);
				}
				G.gameReference.FireSelectEvent(msg._395.pao_currentObject, msg.m_subObj);
			}
			else
			{
				msg._269++;
				this.__274(msg._44);
				if (msg._343 == -1)
				{
					this.__278(msg._395);
				}
				else
				{
					this.__276(msg._343);
				}
			}
		}
	}
	
	public void __289(bool keepCurAnim = false)
	{
		this._541 = 0;
		this._535 = null;
		if (!keepCurAnim)
		{
			this.__274(this._500);
		}
	}
	
	public void __290()
	{
		if (this._517 == -1)
		{
			return;
		}
		this._517 = -1;
		this.numLinesOfSpokenText = 0;
		this._519.Clear();
		this._520.Clear();
		this._521.Clear();
		this._522.Clear();
		this._525 = 0f;
		this._526 = 0f;
		if (this.pao_currentObject != null)
		{
			if (this._528)
			{
				if (this._541 == 1)
				{
					this.__274(this._539 ? this._501 : this._500);
				}
			}
			else
			{
				bool keepDirection = false;
				if (this._541 == 1)
				{
					this.__274(this._539 ? this._501 : this._500);
				}
				else if (this.__275() == null || this.__275().name != this._500)
				{
					this.__274(this._500);
				}
				else
				{
					keepDirection = true;
				}
				if (this._527 != -1 && !keepDirection)
				{
					this.__276(this._527);
				}
			}
		}
		G.gameReference.StopVoice();
	}
	
	public int __291(Sentence sentence, int indexParagraph)
	{
		if (this._517 != -1)
		{
			return 0;
		}
		int maxWidth = G.gameReference.screenArea.width / 2;
		if (this.pao_currentObject == null)
		{
			maxWidth = (int)((float)G.gameReference.screenArea.width / 1.5f);
		}
		else
		{
			AnimDir animDir = this.__277();
			this._527 = ((animDir != null) ? animDir.m_id : -1);
			this._529 = false;
			this._528 = false;
			Anim anim = null;
			if (sentence.m_note != string.Empty)
			{
				anim = this.pao_currentObject.__206(sentence.m_note);
				if (anim != null && anim.pao_length > 0 && anim._373 != -1 && anim._376 != -1)
				{
					this._529 = true;
				}
			}
			if (anim == null || anim.pao_length == 0)
			{
				anim = this.pao_currentObject.__206(this._502);
			}
			else
			{
				this._528 = sentence.m_flagC;
			}
			if (anim == null || anim.pao_length == 0)
			{
				if (this.__275() == null || this.__275().name != this._500)
				{
					this.__274(this._500);
				}
			}
			else
			{
				this.__274(anim.name);
			}
			SceneObj sceneObj = this.paoScene.FindSceneObj(sentence.m_label);
			if (sceneObj != null)
			{
				this.__278(sceneObj);
			}
			else if (sentence.m_number != -1)
			{
				this.__276(sentence.m_number);
			}
			if (sentence.m_flagB && this._41 != -1)
			{
				this._527 = this._41;
			}
			this.__24();
		}
		string[] paragraphs = sentence.m_text.GetLines();
		if (indexParagraph >= paragraphs.Length)
		{
			indexParagraph = 0;
		}
		if (!sentence.m_isPlayer && sentence.m_flagD)
		{
			indexParagraph = G.RandomInt(paragraphs.Length);
		}
		this._517 = 0;
		this.numLinesOfSpokenText = 0;
		G.SplitTextIntoLines(this._519, this._520, this._521, this._522, paragraphs[indexParagraph], G.gameReference.GetFont(), maxWidth);
		this.__292();
		if (sentence.m_voice == null)
		{
			G.gameReference.PlayVoice(string.Empty);
		}
		else
		{
			G.gameReference.PlayVoice(sentence.m_voice.GetPath(indexParagraph));
		}
		return indexParagraph;
	}
	
	public void __292()
	{
		if (this._517 == -1)
		{
			return;
		}
		G.gameReference.menuDialog.lastChangeTime = G.gameReference.elapsedTime;
		this._517 += this.numLinesOfSpokenText;
		if (this._517 >= this._519.Count)
		{
			this.__290();
			return;
		}
		int totalLength = 0;
		this.numLinesOfSpokenText = 0;
		for (int i = this._517; i < this._519.Count; i++)
		{
			if (this._519[i] == string.Empty)
			{
				if (this.numLinesOfSpokenText == 0)
				{
					this._517++;
					continue;
				}
				break;
			}
			else
			{
				this.numLinesOfSpokenText++;
				totalLength += this._520[i];
			}
		}
		this._524 = false;
		this._523.x = this.__268();
		this._523.y = this.paoScene.ViewToDocY(this._382.y - 20);
		this._525 = 0f;
		this._526 = Localization.GetSubtitleDuration(totalLength);
	}
	
	public bool __293()
	{
		return this._517 != -1;
	}
	
	public void paoCreate()
	{
		bool advancedText = false;
		if (this.__293())
		{
			this._525 += G.gameReference.deltaTime;
			if (this._525 >= this._526 && this._526 != -1f && (G.gameReference.voiceSoundtrack == null || this._517 + this.numLinesOfSpokenText < this._519.Count) && !this._529)
			{
				this.__292();
				advancedText = true;
			}
		}
		this.__295();
		if (this._541 == 1 && !this.__293())
		{
			if (this._536 != -1)
			{
				this._538 += G.gameReference.deltaTime;
				if (this._538 >= this.pao_currentObject._357)
				{
					this._538 = 0f;
					this._536++;
					if (this._536 >= this._537.Length)
					{
						this._536 = -1;
						if (this._539)
						{
							this.__274(this._501);
						}
					}
					else
					{
						this.__276(this._537[this._536]);
					}
				}
				if (this._536 != -1)
				{
					return;
				}
			}
			this.__294(false);
		}
		if (this._530 != null && !this.__293())
		{
			int leaderCellX = this._530.__272();
			int leaderCellY = this._530.__273();
			if (this._533 != leaderCellX || this._534 != leaderCellY)
			{
				this._533 = leaderCellX;
				this._534 = leaderCellY;
				int x = (this._530.__272() + this._531) * 16;
				int y = (this._530.__273() + this._532) * 16;
				Message msg = new Message();
				msg._55 = 8;
				msg._395 = this._530;
				msg._269 = 1;
				this.__288(x, y, msg, false);
			}
		}
		Anim anim = this.__275();
		AnimDir animDir = this.__277();
		if (anim == null || animDir == null)
		{
			return;
		}
		bool nextFrame = false;
		this._506 += G.gameReference.deltaTime;
		if (this._506 >= 1f / anim._18)
		{
			this._506 = 0f;
			nextFrame = true;
		}
		int shownFrame = this._25;
		bool finished = false;
		if (nextFrame)
		{
			if (anim._377 != PROFILE.NONE)
			{
				this.__297();
			}
			else
			{
				this._25++;
				shownFrame = this._25;
				Goal animGoal = this.m_animGoal;
				string animDialog = this.m_animDialog;
				int animSentence = this.m_animSentence;
				int loopEnd = (anim._375 == -1) ? (animDir.__212() - 1) : anim._375;
				if (this._25 > loopEnd && this._508 != -1)
				{
					if (anim._376 == -1)
					{
						this._25 = anim._374;
					}
					else if (anim._376 > 0)
					{
						this._508++;
						if (this._508 <= anim._376)
						{
							this._25 = anim._374;
						}
						else
						{
							this._508 = -1;
						}
					}
					else
					{
						this._508 = -1;
					}
				}
				if (this._25 >= animDir.__212())
				{
					if (anim._373 == -1)
					{
						this._25 = 0;
						this._508 = 0;
					}
					else if (anim._373 > 0)
					{
						this._507++;
						if (this._507 <= anim._373)
						{
							this._25 = 0;
							this._508 = 0;
						}
						else
						{
							finished = true;
						}
					}
					else
					{
						finished = true;
					}
				}
				if (finished)
				{
					this._529 = false;
					this.__274(this._500);
					if (!advancedText && this.__293() && (G.gameReference.voiceSoundtrack == null || this._517 + this.numLinesOfSpokenText < this._519.Count))
					{
						this.__292();
					}
					if (animGoal != null)
					{
						G.gameReference.isInputBlocked = false;
						this.m_animGoal = null;
						animGoal.paoOpenFile81();
					}
					if (animDialog != string.Empty)
					{
						G.gameReference.isInputBlocked = false;
						this.m_animDialog = string.Empty;
						this.m_animSentence = 0;
						G.gameReference.StartDialog(animDialog, animSentence);
					}
				}
			}
		}
		this.__24();
		if (this._535 != null && this._535._269 == 2 && G.gameReference.GetCurrentScene() != null)
		{
			bool triggerReached = false;
			switch (this._535._344)
			{
			case -2:
				if (this._535._44._372 == -1)
				{
					if (shownFrame >= animDir.__212() && finished)
					{
						triggerReached = true;
					}
				}
				else if (shownFrame >= this._535._44._372)
				{
					triggerReached = true;
				}
				break;
			case -1:
				if (shownFrame >= animDir.__212() && finished)
				{
					triggerReached = true;
				}
				break;
			default:
				if (shownFrame >= this._535._344)
				{
					triggerReached = true;
				}
				break;
			}
			if (triggerReached)
			{
				Scene scene = G.gameReference.GetCurrentScene();
				int what = this._535._55;
				SceneObj sceneObj = this._535._395;
				SubObj subObj = this._535.m_subObj;
				Obj objA = this._535.m_objA;
				Obj objB = this._535.m_objB;
				bool twice = this._535.m_twice;
				SceneLabel label = this._535.m_label;
				SceneDoor door = this._535.m_door;
				string post = this._535.m_post;
				string dialogName = this._535._31;
				int dialogSentenceId = this._535._321;
				Goal commandGoal = this._535._345;
				int commandGoalId = this._535._346;
				this._535 = null;
				switch (what)
				{
				default:
					if (what == 8)
					{
						if (commandGoal != null && commandGoal._269 == commandGoalId)
						{
							commandGoal.paoOpenFile81();
						}
						if (dialogName != string.Empty)
						{
							G.gameReference.StartDialog(dialogName, dialogSentenceId);
						}
					}
					break;
				case 1:
					G.gameReference.FireSelectEvent(sceneObj.pao_currentObject, subObj);
					break;
				case 2:
					G.gameReference.FireSelectExEvent(sceneObj.pao_currentObject, subObj);
					break;
				case 3:
					G.gameReference.FireUseEvent(objA, objB, subObj, twice);
					break;
				case 4:
					scene.RunUseLabelEvent(objA, label);
					break;
				case 5:
					scene.RunLabelEvent(label);
					break;
				case 6:
					scene.RunDoorEvent(door);
					break;
				case 7:
					scene.RunPostEvent(sceneObj.pao_currentObject, post);
					break;
				}
			}
		}
		if (this.pao_currentObject._353 && (float)G.gameReference.elapsedTime - this._514 > (float)this.pao_currentObject._354)
		{
			Frame frame = this.__279();
			if (frame != null)
			{
				this._512.Insert(0, frame);
				Rectangle item = this._511;
				item.x += this.paoScene.m_scrollX * 10;
				this._513.Insert(0, item);
				if (this._512.Count > this.pao_currentObject._355)
				{
					this._512.RemoveRange(this.pao_currentObject._355, this._512.Count - this.pao_currentObject._355);
					this._513.RemoveRange(this.pao_currentObject._355, this._513.Count - this.pao_currentObject._355);
				}
				this._514 = (float)G.gameReference.elapsedTime;
			}
		}
	}
	
	public void __294(bool pao_isWalking = false)
	{
		if (this._536 != -1)
		{
			return;
		}
		Sheet sheet = this._489[this._505];
		this.m_pao_spriteSize = this.__286(this.__269());
		int paoDestinationX = sheet._555._404;
		int paoDestinationY = sheet._555._405;
		int startX = this._542;
		int startY = this._543;
		float sinAbs = Mathf.Abs(Mathf.Sin(this._547));
		float cosAbs = Mathf.Abs(Mathf.Cos(this._547));
		float sum = sinAbs + cosAbs;
		float sinWeight = sinAbs / sum;
		float cosWeight = cosAbs / sum;
		float speed = ((float)this._351 * sinWeight + (float)this._352 * cosWeight) * this.m_pao_spriteSize;
		int step = (int)(speed * G.gameReference.deltaTime * 1000f);
		if (step > 16000)
		{
			step = 16000;
		}
		if (pao_isWalking)
		{
			step = 16000;
			Debug.Log("Acceleration!");
		}
		bool arrived = sheet._555.__228(this._542, this._543, step);
		this._542 += (int)(Mathf.Sin(this._547) * (float)step);
		this._543 += (int)(Mathf.Cos(this._547) * (float)step);
		float moveAngle = G.Angle(startX, startY, this._542, this._543);
		if (arrived)
		{
			this._542 = paoDestinationX;
			this._543 = paoDestinationY;
			this._544 = this._542 / 16000;
			this._545 = this._543 / 16000;
			this._547 = G.Angle(this._542, this._543, sheet._555._404, sheet._555._405);
			if (this._547 == -1f)
			{
				this._547 = 0f;
			}
		}
		if (sheet._555._403 == sheet._555._402 && startX == sheet._555._404 && startY == sheet._555._405)
		{
			this._542 = sheet._555._404;
			this._543 = sheet._555._405;
			this._544 = this._542 / 16000;
			this._545 = this._543 / 16000;
			this.Stop();
		}
		else if (moveAngle != -1f)
		{
			int newDir = G.AngleToDir(moveAngle);
			if (newDir != this._41 && this._44 != null && !this._44.__208(newDir))
			{
				newDir = G.AngleToFallbackDir(moveAngle, this._41);
			}
			if (newDir != this._41 && this._44.__208(newDir))
			{
				SceneCell sceneCell = this.__280(this.__268(), this.__269());
				if (sceneCell == null || sceneCell.allowedDirs[newDir])
				{
					this.__276(newDir);
				}
			}
		}
		if (!this.__296())
		{
			this.__289(false);
			this._542 = startX / 16000 * 16000 + 8000;
			this._543 = startY / 16000 * 16000 + 8000;
			this._544 = this._542 / 16000;
			this._545 = this._543 / 16000;
			this._547 = 0f;
			this._546 = string.Empty;
		}
	}
	
	public void __295()
	{
		if (this._53 == null || this._53[this._503] == null || !this._504)
		{
			return;
		}
		SpotPath spotPath = this._53[this._503];
		if (this.pao_currentObject == null || spotPath._548.Length < 2 || spotPath._7 >= spotPath._548.Length || spotPath._551)
		{
			return;
		}
		Spot spot = spotPath._548[spotPath._7];
		if (spotPath._550 > 0f)
		{
			spotPath._549 += G.gameReference.deltaTime;
			if (spotPath._549 < spotPath._550)
			{
				return;
			}
			spotPath._550 = 0f;
		}
		float remaining = spot._552 * G.gameReference.deltaTime;
		float posX = (float)this._542 / 1000f;
		float posY = (float)this._543 / 1000f;
		int nextIndex = spotPath._7;
		while (remaining > 0f)
		{
			nextIndex++;
			if (nextIndex >= spotPath._548.Length)
			{
				posX = spotPath._548[0].x;
				posY = spotPath._548[0].y;
				spotPath._7 = 0;
				break;
			}
			Spot target = spotPath._548[nextIndex];
			float angle = G.Angle((int)posX, (int)posY, target.x, target.y);
			float distance = G.Distance((int)posX, (int)posY, target.x, target.y);
			if (remaining < distance)
			{
				posX += Mathf.Sin(angle) * remaining;
				posY += Mathf.Cos(angle) * remaining;
				remaining = 0f;
			}
			else
			{
				posX += Mathf.Sin(angle) * distance;
				posY += Mathf.Cos(angle) * distance;
				remaining -= distance;
				spotPath._7++;
				if (target.name != "SPOT")
				{
					this.paoScene.RunUserEvents(9, this.pao_currentObject.pao_identifier, target.name, false, false, null);
					if (spotPath._551)
					{
						break;
					}
				}
				float pause = spotPath._548[spotPath._7].m_pause;
				if (pause > 0f)
				{
					spotPath._550 = pause;
					spotPath._549 = 0f;
					break;
				}
			}
		}
		this._542 = (int)(posX * 1000f);
		this._543 = (int)(posY * 1000f);
	}
	
	public bool __296()
	{
		string previousZone = this._546;
		this._546 = this.__282(this.__268(), this.__269());
		if (this._546 == previousZone)
		{
			return true;
		}
		Scene scene = G.gameReference.GetCurrentScene();
		if (scene == null)
		{
			return true;
		}
		if (previousZone != string.Empty)
		{
			scene.RunUserEvents(8, this.pao_currentObject.pao_identifier, previousZone, false, false, null);
		}
		bool blocked = false;
		if (this._546 != string.Empty)
		{
			Variable variable = new Variable();
			scene.RunUserEvents(7, this.pao_currentObject.pao_identifier, this._546, false, false, variable);
			if (variable.value != "0")
			{
				blocked = true;
			}
		}
		return !blocked;
	}
	
	public void __24()
	{
		if (this.pao_currentObject == null)
		{
			return;
		}
		Frame frame = this.__279();
		Rectangle rectangle;
		Rectangle rectangle2;
		if (frame == null)
		{
			rectangle.x = (rectangle.y = rectangle.width = (rectangle.height = 0));
			rectangle2.x = (rectangle2.y = rectangle2.width = (rectangle2.height = 0));
		}
		else
		{
			rectangle = frame._382;
			rectangle2 = rectangle;
		}
		int posY = this.__269();
		this._515 = (this._488 ? this.y : posY);
		int screenX = this.paoScene.DocToViewX(this.__268());
		int screenY = this.paoScene.DocToViewY(posY);
		this.m_pao_spriteSize = this.__286(this._515);
		this._382.x = screenX + (int)Mathf.Round((float)((float)(rectangle.x - this.pao_currentObject._347) * this.m_pao_spriteSize));
		this._382.y = screenY + (int)Mathf.Round((float)((float)(rectangle.y - this.pao_currentObject._348) * this.m_pao_spriteSize));
		this._382.width = (int)Mathf.Round((float)((float)rectangle.width * this.m_pao_spriteSize));
		this._382.height = (int)Mathf.Round((float)((float)rectangle.height * this.m_pao_spriteSize));
		this._511.x = (int)((float)screenX * 10f + (float)((rectangle2.x - this.pao_currentObject._347) * this.m_pao_spriteSize * 10f));
		this._511.y = (int)((float)screenY * 10f + (float)((rectangle2.y - this.pao_currentObject._348) * this.m_pao_spriteSize * 10f));
		this._511.width = (int)((float)rectangle2.width * this.m_pao_spriteSize * 10f);
		this._511.height = (int)((float)rectangle2.height * this.m_pao_spriteSize * 10f);
	}
	
	public void __297()
	{
		AnimDir animDir = this.__277();
		if (animDir == null || animDir.__212() == 0)
		{
			return;
		}
		this._510++;
		int nextFrame = this._509[this._510];
		if (nextFrame != -1)
		{
			this._25 = ((nextFrame >= animDir.__212()) ? 0 : nextFrame);
			return;
		}
		int count = 0;
		switch (this._44._377)
		{
		case PROFILE.MODEST:
		case PROFILE.CALM:
		case PROFILE.ARROGANT:
			count = G.RandomInt(4, 6);
			break;
		case PROFILE.NEUTRAL:
		case PROFILE.PROUD:
		case PROFILE.SHY:
			count = G.RandomInt(2, 5);
			break;
		case PROFILE.HYSTERIC:
		case PROFILE.NERVOUS:
		case PROFILE.ANGRY:
			count = G.RandomInt(1, 3);
			break;
		}
		int segment = animDir.__212() / 3;
		if (segment == 0)
		{
			this._510 = -1;
			return;
		}
		int currentSegment = this._25 / segment;
		int segmentIndex = 0;
		if (currentSegment == 0)
		{
			switch (this._44._377)
			{
			case PROFILE.NEUTRAL:
			case PROFILE.HYSTERIC:
			case PROFILE.CALM:
				segmentIndex = ((G.RandomInt(2) == 0) ? 1 : 2);
				break;
			case PROFILE.NERVOUS:
			case PROFILE.MODEST:
			case PROFILE.SHY:
				segmentIndex = ((G.RandomInt(6) == 0) ? 2 : 1);
				break;
			case PROFILE.ANGRY:
			case PROFILE.ARROGANT:
			case PROFILE.PROUD:
				segmentIndex = ((G.RandomInt(6) == 0) ? 1 : 2);
				break;
			}
		}
		this._510 = 0;
		this._509[count] = -1;
		for (int i = 0; i < count; i++)
		{
			int frame = segmentIndex * segment + G.RandomInt(segment);
			if (segment > 1 && i > 0 && frame == this._509[i - 1])
			{
				i--;
			}
			else if (this._44._377 == PROFILE.NEUTRAL && segment > 1 && i > 0 && this._509[i - 1] % segment == frame % segment)
			{
				i--;
			}
			else
			{
				this._509[i] = frame;
			}
		}
		this._25 = ((this._509[this._510] == -1) ? 0 : this._509[this._510]);
	}
	
	public void paoShow()
	{
		if (this._499 != 1 || this.pao_currentObject._358)
		{
			return;
		}
		if (this.pao_currentObject._353)
		{
			for (int i = 0; i < this._512.Count; i++)
			{
				float alpha = 1f - (float)(i + 1) / (float)this.pao_currentObject._355;
				Frame frame = this._512[i];
				if (frame != null && frame.m_sprite != null)
				{
					Rectangle rectangle = this._513[i];
					rectangle.x -= this.paoScene.m_scrollX * 10;
					G.graphicDevice.DrawSprite(frame, rectangle, alpha);
				}
			}
		}
		Frame currentFrame = this.__279();
		if (currentFrame != null && currentFrame.m_sprite != null)
		{
			G.graphicDevice.DrawSprite(currentFrame, this._511, 1f);
		}
	}
	
	public void pao_showText()
	{
		if (this._517 == -1 || G.gameReference.subtitleMode == SUBTITLE.NONE)
		{
			return;
		}
		int visibleLines = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index = this._517 + i;
			if (this._522[index].y != 0)
			{
				visibleLines++;
			}
		}
		if (visibleLines == 0)
		{
			return;
		}
		string[] lines = new string[visibleLines];
		Point[] positions = new Point[visibleLines];
		int margin = G.gameReference.GetFont().spaceWidth;
		int halfLineHeight = G.gameReference.GetFont().m_lineDistance / 2;
		int centreX = 0;
		int baseY = 0;
		if (this.pao_currentObject == null)
		{
			centreX = G.gameReference.screenArea.width / 2;
			baseY = G.gameReference.screenArea.height;
		}
		else
		{
			centreX = this.paoScene.DocToScreenX(this._523.x);
			baseY = this.paoScene.DocToScreenY(this._523.y);
		}
		if (baseY > G.gameReference.screenArea.height - halfLineHeight)
		{
			baseY = G.gameReference.screenArea.height - halfLineHeight;
		}
		int minX = this.paoScene.width;
		int maxX = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index2 = this._517 + i;
			if (this._522[index2].y != 0)
			{
				int edge = this.paoScene.ScreenToDocX(centreX - this._522[index2].x / 2 + this._521[index2].x);
				if (edge < minX)
				{
					minX = edge;
				}
				edge = this.paoScene.ScreenToDocX(centreX - this._522[index2].x / 2 + this._521[index2].__222());
				if (edge > maxX)
				{
					maxX = edge;
				}
			}
		}
		int leftX = this.paoScene.DocToViewX(minX);
		int rightX = this.paoScene.DocToViewX(maxX);
		if (!this._524)
		{
			this._524 = true;
			if (leftX < 0)
			{
				this.paoScene.ScrollTo(minX, true);
			}
			else if (rightX > G.gameReference.screenArea.width)
			{
				this.paoScene.ScrollTo(maxX, false);
			}
		}
		int topY = baseY;
		if (baseY - this._522[this._517].y < 0)
		{
			topY = baseY - (baseY - this._522[this._517].y);
		}
		int shiftRight = 0;
		int shiftLeft = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index3 = this._517 + i;
			if (this._522[index3].y != 0)
			{
				int lineX = centreX - this._522[index3].x / 2 + this._521[index3].x;
				if (lineX < margin)
				{
					lineX = margin - lineX;
					if (lineX > shiftRight)
					{
						shiftRight = lineX;
					}
				}
				else if (lineX + this._521[index3].width > G.gameReference.screenArea.width - margin)
				{
					lineX = lineX + this._521[index3].width - (G.gameReference.screenArea.width - margin);
					if (lineX > shiftLeft)
					{
						shiftLeft = lineX;
					}
				}
			}
		}
		int boxX = 0;
		int boxWidth = 0;
		int boxY = 0;
		int boxHeight = 0;
		boxX = G.gameReference.screenArea.width;
		boxWidth = 0;
		int line = 0;
		int slot = 0;
		while (line < this.numLinesOfSpokenText)
		{
			int index4 = this._517 + line;
			if (this._522[index4].y != 0)
			{
				int posX = centreX - this._522[index4].x / 2 + this._521[index4].x;
				posX += shiftRight;
				posX -= shiftLeft;
				int posY = topY - this._522[index4].y + this._521[index4].y;
				lines[slot] = this._519[index4];
				positions[slot] = new Point(posX, posY);
				slot++;
				boxX = ((posX > boxX) ? boxX : posX);
				boxWidth = ((this._522[index4].x - 2 * this._521[index4].x < boxWidth) ? boxWidth : (this._522[index4].x - 2 * this._521[index4].x));
				boxX -= 10;
				boxWidth += 20;
			}
			line++;
		}
		boxY = topY - this._522[this._517].y + this._521[this._517].y;
		boxHeight = this._522[this._517].y;
		if (this.pao_currentObject == null)
		{
			G.gameReference.GetFont().paoFormatText(G.gameReference.subtitleColor, ref lines, ref positions, boxX, boxWidth, boxY, boxHeight, 1f);
		}
		else
		{
			G.gameReference.GetFont().paoFormatText(this.pao_currentObject.pao_speakingColor, ref lines, ref positions, boxX, boxWidth, boxY, boxHeight, 1f);
		}
	}
}
