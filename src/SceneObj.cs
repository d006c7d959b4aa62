/*
 * Drives one placed object in a scene: animation playback with per-direction frames and loops,
 * grid-based walking and on-the-spot turning, looping spot paths, spoken subtitles, depth scaling
 * and drawing. Position is kept in thousandths of a document unit in m_x1K/m_y1K, and cells are 16
 * units wide, so the pixel and cell getters divide by 1000 and 16000. Save and Load write and read
 * the same field sequence, and Read later turns the loaded or placed position into live state when
 * the scene is entered. Update is the per-tick entry point; it advances text, paths, walking,
 * frames and any pending Message, then UpdateRect refreshes the rectangles that Draw and DrawText
 * use. A Message holds a deferred action that fires either when a walk stops (state 1) or when its
 * animation reaches a trigger frame (state 2).
 */
using System;
using System.Collections.Generic;
using System.IO;
 
using UnityEngine;
 
public class SceneObj
{
	/// <summary>
	/// Owning scene; used for coordinate conversion between document, view and screen space, goal
	/// lookup and running user events.
	/// </summary>
	public Scene					m_scene;
	public Obj						currentObject;
	/// <summary>
	/// Buffered frame indices for profile-driven talk animation; a -1 entry marks the end of the
	/// generated sequence and makes NextTalkFrame build a new one.
	/// </summary>
	public int[]					m_talkFrames = new int[7];
	/// <summary>
	/// Parallel to m_trailRects, newest first and capped at currentObject.trailLength; each
	/// rectangle has the scroll offset added in tenths, which Draw subtracts again.
	/// </summary>
	public List<Frame>				m_trailFrames = new List<Frame>();
	public List<Rectangle>			m_trailRects = new List<Rectangle>();
	/// <summary>
	/// Placed position in document units; Read uses it when no saved position is pending, and
	/// UpdateRect uses y for depth when m_usePlacedY is set.
	/// </summary>
	public int						x;
	public int						y;
	public int						m_depthBias;
	public bool						m_usePlacedY;
	/// <summary>
	/// Base walk speeds, blended by walk angle in WalkStep and multiplied by the depth scale.
	/// </summary>
	public int						m_speedX;
	public int						m_speedY;
	/// <summary>
	/// Indexed by m_spotPathIndex; Read and the sheet loops assume eight slots, any of which may be
	/// null.
	/// </summary>
	public SpotPath[]				m_spotPaths;
	/// <summary>
	/// Walk sheets indexed by m_sheetIndex; each holds the cells, zones and path used for routing
	/// and zone events.
	/// </summary>
	public Sheet[]					m_sheets;
	/// <summary>
	/// Parallel breakpoint arrays for GetScale (and m_zoomYs/m_zooms for GetZoom); each y list is
	/// read as ascending, with one factor per y.
	/// </summary>
	public int[]					m_scaleYs;
	public float[]					m_scales;
	public int[]					m_zoomYs;
	public float[]					m_zooms;
	/// <summary>
	/// Set by Load and consumed once by the next Read, which then clears it.
	/// </summary>
	public bool						m_hasSavedPosition;
	public int						m_savedX;
	public int						m_savedY;
	public int						m_savedCellX;
	public int						m_savedCellY;
	public string					m_savedText;
	/// <summary>
	/// Only the value 1 lets Draw render the object; Reset sets -1 and Read forces 0 for a disabled
	/// object.
	/// </summary>
	public int						m_visibility;
	public string					m_stopAnimName;
	public string					m_walkAnimName;
	public string					m_talkAnimName;
	public int						m_spotPathIndex;
	public bool						m_spotPathRunning;
	public int						m_sheetIndex;
	/// <summary>
	/// Current animation; PlayAnim is the only method here that assigns it, and it also clears the
	/// goal, dialog and sentence below.
	/// </summary>
	public Anim						m_anim;
	/// <summary>
	/// Goal advanced and dialog started when a finite animation finishes in Update.
	/// </summary>
	public Goal						m_animGoal;
	public string					m_animDialog;
	public int						m_animSentence;
	/// <summary>
	/// Index into m_anim.directions; -1 means no direction, which GetAnimDir and GetFrame report as
	/// null.
	/// </summary>
	public int						m_direction;
	public int						m_frameIndex;
	public float					m_frameTimer = 0f;
	public int						m_loopCount = 0;
	/// <summary>
	/// Counts passes through the inner loop section; -1 means that section is finished for this
	/// outer loop.
	/// </summary>
	public int						m_innerLoopCount = 0;
	public int						m_talkFrameIndex;
	/// <summary>
	/// View-space bounds in whole pixels, used for hit areas and to place speech above the sprite.
	/// </summary>
	public Rectangle				m_rect = new Rectangle(0, 0, 0, 0);
	/// <summary>
	/// Draw rectangle in tenths of a pixel, so sub-pixel positions survive scaling.
	/// </summary>
	public Rectangle				m_drawRect = new Rectangle(0, 0, 0, 0);
	public float					m_lastTrailTime = 0f;
	/// <summary>
	/// Y used for depth scaling; the placed y when m_usePlacedY is set, otherwise the live
	/// position.
	/// </summary>
	public int						m_depthY = 0;
	public int						m_drawIndex;
	/// <summary>
	/// -1 means not talking; otherwise the index into m_spokenLines of the first line on the
	/// current subtitle page.
	/// </summary>
	public int						m_firstSpokenLine = -1;
	public float					m_spriteSize;
	/// <summary>
	/// Parallel lists filled by G.SplitTextIntoLines; an empty entry in m_spokenLines separates
	/// pages for AdvanceText.
	/// </summary>
	public List<string>				m_spokenLines = new List<string>();
	public List<int>				m_spokenWordCounts = new List<int>();
	public List<Rectangle>			m_spokenLineRects = new List<Rectangle>();
	public List<Point>				m_spokenBlockSizes = new List<Point>();
	/// <summary>
	/// Number of lines on the current page; AdvanceText adds it to m_firstSpokenLine to move to the
	/// next page.
	/// </summary>
	public int						numLinesOfSpokenText = 0;
	/// <summary>
	/// Cleared when a new page starts so DrawText scrolls the scene at most once per page.
	/// </summary>
	public bool						m_textScrolled = true;
	/// <summary>
	/// Document-space anchor for the subtitle, captured when a page starts so the text stays put
	/// while the speaker moves.
	/// </summary>
	public Point					m_textPosition = new Point();
	public float					m_textTimer = 0f;
	/// <summary>
	/// A value of -1 stops Update from advancing text on a timer.
	/// </summary>
	public float					m_textDuration = 0f;
	/// <summary>
	/// Direction StopTalking restores, or -1 for none.
	/// </summary>
	public int						m_directionAfterTalk;
	public bool						m_keepTalkAnim;
	/// <summary>
	/// When set, the talk text does not advance by timer until the talk animation finishes.
	/// </summary>
	public bool						m_waitForTalkAnim;
	/// <summary>
	/// Object this one follows; Update walks toward the leader's cell plus the follow offsets
	/// whenever the leader changes cell.
	/// </summary>
	public SceneObj					m_leader;
	public int						m_followOffsetX;
	public int						m_followOffsetY;
	/// <summary>
	/// Leader cell seen last; -1 forces a new walk on the next Update.
	/// </summary>
	public int						m_leaderCellX = -1;
	public int						m_leaderCellY = -1;
	/// <summary>
	/// Pending deferred action; m_state 1 waits for the walk to stop, 2 waits for its animation
	/// trigger frame.
	/// </summary>
	public Message					m_message;
	/// <summary>
	/// Index into m_turnDirs while turning on the spot; -1 when not turning.
	/// </summary>
	public int						m_turnIndex = -1;
	public int[]					m_turnDirs;
	public float					m_turnTimer;
	public bool						m_hasWalkAnim;
	public bool						m_walkByUser;
	/// <summary>
	/// 0 when idle; 1 while following a route from FindRoute.
	/// </summary>
	public int						m_walkState;
	/// <summary>
	/// Position in thousandths of a document unit; x 40.5 is stored as 40500.
	/// </summary>
	public int						m_x1K;
	public int						m_y1K;
	/// <summary>
	/// Cell last reached on the path, passed to FindRoute as the start cell.
	/// </summary>
	public int						m_lastCellX;
	public int						m_lastCellY;
	/// <summary>
	/// Zone name under the object, empty when none; UpdateZone compares against it to fire enter
	/// and leave events.
	/// </summary>
	public string					m_zone;
	/// <summary>
	/// Radians, with x moving by the sine and y by the cosine of this angle.
	/// </summary>
	public float					m_walkAngle;
	
	
	public SceneObj()
	{
	}
	
	/// <summary>
	/// Unload runs first, so the sheet paths and current object are released before fields go back
	/// to defaults.
	/// </summary>
	public void Reset()
	{
		this.Unload();
		this.m_hasSavedPosition = false;
		this.m_stopAnimName = "STOP";
		this.m_walkAnimName = "WALK";
		this.m_talkAnimName = "TALK";
		this.m_savedText = string.Empty;
		this.m_visibility = -1;
		this.m_spotPathIndex = 0;
		this.m_spotPathRunning = false;
		this.m_sheetIndex = 0;
		this.m_anim = null;
		this.m_animGoal = null;
		this.m_animDialog = string.Empty;
		this.m_animSentence = 0;
		this.m_direction = AnimDir.RIGHT;
		this.m_frameIndex = 0;
		this.m_frameTimer = 0f;
		this.m_loopCount = 0;
		this.m_innerLoopCount = 0;
		this.m_firstSpokenLine = -1;
		this.m_leader = null;
		this.m_followOffsetX = 0;
		this.m_followOffsetY = 0;
		this.m_leaderCellX = -1;
		this.m_leaderCellY = -1;
		// PlayAnim(string) calls currentObject.FindAnim, so it can only run once an object is
		// attached.
		if (this.currentObject == null)
		{
			return;
		}
		this.PlayAnim(this.m_stopAnimName);
	}
	
	/// <summary>
	/// Writes the persistent state in the exact sequence Load reads it; any change here must be
	/// mirrored there.
	/// </summary>
	public void Save(Stream stream)
	{
		G.WriteString(stream, this.m_stopAnimName);
		G.WriteString(stream, this.m_walkAnimName);
		G.WriteString(stream, this.m_talkAnimName);
		G.WriteString(stream, this.m_savedText);
		G.WriteByteInt(stream, this.m_visibility);
		G.WriteByteInt(stream, this.m_spotPathIndex);
		G.WriteByteBool(stream, this.m_spotPathRunning);
		G.WriteByteInt(stream, this.m_sheetIndex);
		// Walk and talk animations are saved as the stop animation, so a reload never restores a
		// walk or talk in progress.
		if (this.m_anim == null)
		{
			G.WriteString(stream, this.m_stopAnimName);
		}
		else if (this.m_anim.name == this.m_walkAnimName || this.m_anim.name == this.m_talkAnimName)
		{
			G.WriteString(stream, this.m_stopAnimName);
		}
		else
		{
			G.WriteString(stream, this.m_anim.name);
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
		G.WriteByteInt(stream, this.m_direction);
		// The leader is stored by identifier and resolved again in Load; an empty string means no
		// leader.
		G.WriteString(stream, (this.m_leader != null && this.m_leader.currentObject != null) ? this.m_leader.currentObject.identifier : string.Empty);
		G.WriteTwoBytes(stream, this.m_followOffsetX);
		G.WriteTwoBytes(stream, this.m_followOffsetY);
		// The position block is written only while this object's scene is current; the leading
		// flag tells Load whether four values follow.
		if (G.gameReference.GetCurrentScene() == this.m_scene)
		{
			G.WriteByteBool(stream, true);
			// GetX and GetY are in document units; Read multiplies them back by 1000.
			G.WriteTwoBytes(stream, this.GetX());
			G.WriteTwoBytes(stream, this.GetY());
			G.WriteTwoBytes(stream, this.m_lastCellX);
			G.WriteTwoBytes(stream, this.m_lastCellY);
		}
		else
		{
			G.WriteByteBool(stream, false);
		}
	}
	
	/// <summary>
	/// Must read fields in the order Save wrote them.
	/// </summary>
	public void Load(Asset asset)
	{
		this.m_stopAnimName = asset.ReadDataString();
		this.m_walkAnimName = asset.ReadDataString();
		this.m_talkAnimName = asset.ReadDataString();
		this.m_savedText = asset.ReadDataString();
		this.m_visibility = asset.ReadDataSByte();
		this.m_spotPathIndex = asset.ReadDataSByte();
		this.m_spotPathRunning = asset.ReadDataBool();
		this.m_sheetIndex = asset.ReadDataSByte();
		// PlayAnim clears m_animGoal, m_animDialog and m_animSentence, so those must be read after
		// this call and not before.
		this.PlayAnim(asset.ReadDataString());
		this.m_animGoal = this.m_scene.FindGoal(asset.ReadDataString());
		this.m_animDialog = asset.ReadDataString();
		this.m_animSentence = asset.ReadDataInt16();
		// SetDirection ignores -1 and does nothing when the animation was not found.
		this.SetDirection(asset.ReadDataSByte());
		this.m_leader = G.gameReference.FindSceneObject(this.m_scene.identifier, asset.ReadDataString());
		this.m_followOffsetX = asset.ReadDataInt16();
		this.m_followOffsetY = asset.ReadDataInt16();
		// Saved coordinates are only stored here; Read applies them when the scene is entered.
		this.m_hasSavedPosition = asset.ReadDataBool();
		if (this.m_hasSavedPosition)
		{
			this.m_savedX = asset.ReadDataInt16();
			this.m_savedY = asset.ReadDataInt16();
			this.m_savedCellX = asset.ReadDataInt16();
			this.m_savedCellY = asset.ReadDataInt16();
		}
	}
	
	/// <summary>
	/// Rebuilds runtime state when the scene is entered; does nothing without an attached object.
	/// </summary>
	public void Read(Asset asset)
	{
		if (this.currentObject == null)
		{
			return;
		}
		this.m_lastTrailTime = 0f;
		this.m_trailFrames.Clear();
		this.m_trailRects.Clear();
		if (this.currentObject.isDisabled && this.m_visibility != 0)
		{
			this.m_visibility = 0;
		}
		this.currentObject.Read(asset, this.m_scene);
		if (this.m_hasSavedPosition)
		{
			this.m_hasSavedPosition = false;
			// The saved values are in document units and become thousandths here.
			this.m_x1K = this.m_savedX * 1000;
			this.m_y1K = this.m_savedY * 1000;
			this.m_lastCellX = this.m_savedCellX;
			this.m_lastCellY = this.m_savedCellY;
		}
		else
		{
			this.m_x1K = this.x * 1000;
			this.m_y1K = this.y * 1000;
			// 16000 is one 16-unit cell in thousandths; for example x 40 gives 40000 / 16000 =
			// cell 2.
			this.m_lastCellX = this.m_x1K / 16000;
			this.m_lastCellY = this.m_y1K / 16000;
		}
		// Setting the zone now means the first UpdateZone sees no change and fires no enter event
		// for the starting zone.
		this.m_zone = this.GetZoneAt(this.x, this.y);
		// Every spot path is rewound, and the running flag is cleared, so the path only moves once
		// something sets it running again.
		if (this.m_spotPaths != null)
		{
			this.m_spotPathRunning = false;
			for (int i = 0; i < 8; i++)
			{
				if (this.m_spotPaths[i] != null)
				{
					this.m_spotPaths[i].m_index = 0;
					this.m_spotPaths[i].m_pause = 0f;
					this.m_spotPaths[i].m_halted = false;
				}
			}
			// When the active spot path has spots, the object is placed on its first spot,
			// overriding a saved or placed position.
			if (this.m_spotPaths[this.m_spotPathIndex] != null && this.m_spotPaths[this.m_spotPathIndex].m_spots.Length > 0)
			{
				this.m_x1K = this.m_spotPaths[this.m_spotPathIndex].m_spots[0].x * 1000;
				this.m_y1K = this.m_spotPaths[this.m_spotPathIndex].m_spots[0].y * 1000;
				this.m_lastCellX = this.m_x1K / 16000;
				this.m_lastCellY = this.m_y1K / 16000;
			}
		}
		if (this.m_sheets != null)
		{
			for (int j = 0; j < 8; j++)
			{
				if (this.m_sheets[j] != null && this.m_sheets[j].m_path != null)
				{
					this.m_sheets[j].m_path.Read();
				}
			}
		}
	}
	
	/// <summary>
	/// Stops walking and drops any pending Message without firing it; the leader cells go back to
	/// -1 so following restarts on the next Update.
	/// </summary>
	public void Unload(Scene nextScene = null)
	{
		if (this.currentObject == null)
		{
			return;
		}
		if (this.m_sheets != null)
		{
			for (int i = 0; i < 8; i++)
			{
				if (this.m_sheets[i] != null && this.m_sheets[i].m_path != null)
				{
					this.m_sheets[i].m_path.Unload();
				}
			}
		}
		this.m_walkState = 0;
		this.currentObject.Unload(this.m_scene, nextScene);
		this.m_message = null;
		this.m_leaderCellX = -1;
		this.m_leaderCellY = -1;
	}
	
	/// <summary>
	/// Division truncates toward zero, so for example m_x1K 40500 gives cell 2, and anything from
	/// -15999 to 15999 gives cell 0.
	/// </summary>
	public int GetCellX()
	{
		return this.m_x1K / 16000;
	}
	
	public int GetCellY()
	{
		return this.m_y1K / 16000;
	}
	
	public int GetX()
	{
		return this.m_x1K / 1000;
	}
	
	public int GetY()
	{
		return this.m_y1K / 1000;
	}
	
	/// <summary>
	/// A name that FindAnim does not find leads to PlayAnim(null), which resets the frame state.
	/// </summary>
	public void PlayAnim(string name)
	{
		this.PlayAnim(this.currentObject.FindAnim(name));
	}
	
	/// <summary>
	/// Switches animation: sprites of the previous animation are unloaded only when the animation
	/// changes, and input blocking plus any goal or dialog tied to an animation are cleared on
	/// every call.
	/// </summary>
	public void PlayAnim(Anim anim)
	{
		bool sameAnim = this.m_anim == anim;
		if (this.m_anim != null && this.m_anim.sprites != null && !sameAnim)
		{
			for (int i = 0; i < this.m_anim.sprites.Count; i++)
			{
				this.m_anim.sprites[i].Unload();
			}
		}
		G.gameReference.isInputBlocked = false;
		this.m_animGoal = null;
		this.m_animDialog = string.Empty;
		this.m_animSentence = 0;
		this.m_anim = anim;
		// With no animation the direction falls back to RIGHT; NextTalkFrame then returns at once
		// because GetAnimDir is null.
		if (this.m_anim == null)
		{
			this.m_direction = AnimDir.RIGHT;
			this.m_frameIndex = 0;
			this.m_frameTimer = 0f;
			this.m_loopCount = 0;
			this.m_innerLoopCount = 0;
			this.m_talkFrames[0] = -1;
			this.m_talkFrameIndex = -1;
			this.NextTalkFrame();
		}
		else
		{
			// Replaying the same animation reloads its sprites only when the first sprite has lost
			// its material.
			bool needsReload = this.m_anim.sprites != null && this.m_anim.sprites.Count > 0 && this.m_anim.sprites[0].spriteMaterial == null;
			if (this.m_anim.sprites != null && (!sameAnim || needsReload))
			{
				Asset asset = G.LoadAsset(G.graphicPath);
				if (asset != null)
				{
					for (int j = 0; j < this.m_anim.sprites.Count; j++)
					{
						this.m_anim.sprites[j].Read(asset);
					}
				}
			}
			// SetDirection keeps the current direction if the new animation has it and restarts
			// frames, so calling PlayAnim with the running animation restarts it.
			this.SetDirection(this.m_direction);
		}
	}
	
	public Anim GetAnim()
	{
		return this.m_anim;
	}
	
	/// <summary>
	/// Picks the requested direction if the animation has it, else keeps the current one if valid,
	/// else the animation's default; frame, loop and talk state are reset in every case except an
	/// early return. For example, facing LEFT in an animation that has only LEFT and RIGHT, a
	/// request for another direction stays LEFT but the frames restart.
	/// </summary>
	public void SetDirection(int dir)
	{
		if (this.m_anim == null || dir == -1)
		{
			return;
		}
		if (this.m_anim.HasDirection(dir))
		{
			this.m_direction = dir;
		}
		else if (!this.m_anim.HasDirection(this.m_direction))
		{
			this.m_direction = this.m_anim.defaultDirection.m_id;
		}
		this.m_frameIndex = 0;
		this.m_frameTimer = 0f;
		this.m_loopCount = 0;
		this.m_innerLoopCount = 0;
		this.m_talkFrames[0] = -1;
		this.m_talkFrameIndex = -1;
		this.NextTalkFrame();
	}
	
	/// <summary>
	/// Unlike GetFrame, this does not check m_direction against the length of the directions array.
	/// </summary>
	public AnimDir GetAnimDir()
	{
		if (this.m_anim == null)
		{
			return null;
		}
		if (this.m_direction == -1)
		{
			return null;
		}
		return this.m_anim.directions[this.m_direction];
	}
	
	/// <summary>
	/// Compares fixed-point x positions; equal positions face RIGHT.
	/// </summary>
	public void Face(SceneObj sceneObj)
	{
		if (this.m_anim == null || sceneObj == null)
		{
			return;
		}
		this.SetDirection((this.m_x1K <= sceneObj.m_x1K) ? AnimDir.RIGHT : AnimDir.LEFT);
	}
	
	public void Face(SceneLabel sceneLabel)
	{
		if (this.m_anim == null || sceneLabel == null)
		{
			return;
		}
		this.SetDirection((this.GetX() <= sceneLabel.CentreX()) ? AnimDir.RIGHT : AnimDir.LEFT);
	}
	
	/// <summary>
	/// Returns null when there is no animation, no valid direction or the frame index has run past
	/// the end, for example just after a finite animation ends.
	/// </summary>
	public Frame GetFrame()
	{
		if (this.m_anim == null)
		{
			return null;
		}
		if (this.m_direction == -1 || this.m_direction >= this.m_anim.directions.Length)
		{
			return null;
		}
		if (this.m_frameIndex >= this.m_anim.directions[this.m_direction].GetFrameCount())
		{
			return null;
		}
		return this.m_anim.directions[this.m_direction].m_frames[this.m_frameIndex];
	}
	
	/// <summary>
	/// Linear scan of the current sheet's cells; document coordinates become column and row by
	/// dividing by 16, so (40, 70) looks for column 2, row 4. Returns null when absent.
	/// </summary>
	public SceneCell GetCellAt(int x, int y)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		x /= 16;
		y /= 16;
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (this.m_sheets[this.m_sheetIndex].m_cells[i].column == x && this.m_sheets[this.m_sheetIndex].m_cells[i].row == y)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// G.Compare returning 0 is treated as a match; the first matching cell is returned.
	/// </summary>
	public SceneCell FindCell(string name)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].name, name) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same cell mapping as GetCellAt, but over the sheet's zones; returns the empty string when no
	/// zone covers the cell.
	/// </summary>
	public string GetZoneAt(int x, int y)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return string.Empty;
		}
		x /= 16;
		y /= 16;
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_zones.Length; i++)
		{
			if (this.m_sheets[this.m_sheetIndex].m_zones[i].column == x && this.m_sheets[this.m_sheetIndex].m_zones[i].row == y)
			{
				return this.m_sheets[this.m_sheetIndex].m_zones[i].name;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Keeps the first cell with the smallest squared distance; a cell at or beyond the starting
	/// bound is never chosen, and an empty cell list gives null.
	/// </summary>
	public SceneCell FindNearestCell(int x, int y)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		int bestDistance = 268435455;
		SceneCell result = null;
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			int cx = this.m_sheets[this.m_sheetIndex].m_cells[i].GetX();
			int cy = this.m_sheets[this.m_sheetIndex].m_cells[i].GetY();
			int distance = G.DistanceSquared(x, y, cx, cy);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				result = this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return result;
	}
	
	/// <summary>
	/// First cell on the current sheet whose objectId matches the object's identifier.
	/// </summary>
	public SceneCell FindCellFor(Obj obj)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].objectId, obj.identifier) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	public SceneCell FindCellFor(SceneLabel label)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].labelName, label.name) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	public SceneCell FindCellFor(SceneDoor door)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].doorName, door.name) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Both the cursor and the target must match on the same cell.
	/// </summary>
	public SceneCell FindUseCell(Obj obj, Obj cursor)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].useCursorId, cursor.identifier) == 0 && G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].useTargetId, obj.identifier) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	public SceneCell FindUseCell(SceneLabel label, Obj cursor)
	{
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_sheets[this.m_sheetIndex].m_cells.Length; i++)
		{
			if (G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].useLabelCursorId, cursor.identifier) == 0 && G.Compare(this.m_sheets[this.m_sheetIndex].m_cells[i].useLabelName, label.name) == 0)
			{
				return this.m_sheets[this.m_sheetIndex].m_cells[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Piecewise-linear scale by y with an 8-unit flat zone just inside each breakpoint. For ys
	/// [100, 200] and scales [0.5, 1.0], y 150 gives lower 108, upper 192, t = 42/84 = 0.5 and a
	/// blend of 0.75. Fewer than two breakpoints gives 1. The result is clamped to at most 1, and a
	/// value of 0 or less becomes 1E-05 so sizes never reach zero.
	/// </summary>
	public float GetScale(int y)
	{
		float scale = 1f;
		if (this.m_scaleYs.Length >= 2)
		{
			if (y <= this.m_scaleYs[0])
			{
				scale = this.m_scales[0];
			}
			else if (y >= this.m_scaleYs[this.m_scaleYs.Length - 1])
			{
				scale = this.m_scales[this.m_scales.Length - 1];
			}
			else
			{
				for (int i = 0; i < this.m_scaleYs.Length - 1; i++)
				{
					int lower = this.m_scaleYs[i];
					int upper = this.m_scaleYs[i + 1];
					if (y >= lower && y <= upper)
					{
						// Clamping y into the inner range makes values near a breakpoint use that
						// breakpoint's scale exactly; a segment exactly 16 wide makes lower equal
						// upper, and t stays 0.5.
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
						scale = G.Lerp(t, this.m_scales[i], this.m_scales[i + 1]);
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
	
	/// <summary>
	/// Same interpolation as GetScale over the zoom breakpoints, but the result is clamped to the
	/// range 1 to 4.
	/// </summary>
	public float GetZoom(int y)
	{
		float factor = 1f;
		if (this.m_zoomYs.Length >= 2)
		{
			if (y <= this.m_zoomYs[0])
			{
				factor = this.m_zooms[0];
			}
			else if (y >= this.m_zoomYs[this.m_zoomYs.Length - 1])
			{
				factor = this.m_zooms[this.m_zooms.Length - 1];
			}
			else
			{
				for (int i = 0; i < this.m_zoomYs.Length - 1; i++)
				{
					int lower = this.m_zoomYs[i];
					int upper = this.m_zoomYs[i + 1];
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
						factor = G.Lerp(t, this.m_zooms[i], this.m_zooms[i + 1]);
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
	
	/// <summary>
	/// Starts a route to the cell nearest (x, y) on the current sheet; msg, if given, fires when
	/// Stop is reached, and byUser is recorded in m_walkByUser.
	/// </summary>
	public void WalkTo(int x, int y, Message msg = null, bool byUser = true)
	{
		bool isWalking = this.m_anim != null && this.m_anim.name == this.m_walkAnimName;
		// An object already walking keeps its walk animation so it does not restart; otherwise it
		// returns to the stop animation.
		this.CancelWalk(isWalking);
		if (this.m_sheets == null || this.m_sheets[this.m_sheetIndex] == null || this.m_sheets[this.m_sheetIndex].m_path == null)
		{
			return;
		}
		Sheet sheet = this.m_sheets[this.m_sheetIndex];
		SceneCell sceneCell = this.FindNearestCell(x, y);
		if (sceneCell == null)
		{
			return;
		}
		bool turnFirst = false;
		this.m_turnIndex = -1;
		this.m_walkByUser = byUser;
		// A result of 1 means a route was found and walking begins.
		this.m_walkState = sheet.m_path.FindRoute(this.m_x1K, this.m_y1K, this.m_lastCellX, this.m_lastCellY, sceneCell.GetX(), sceneCell.GetY());
		if (this.m_walkState == 1)
		{
			// Update does not walk while talking, so any speech is ended first.
			this.StopTalking();
			if (!isWalking)
			{
				turnFirst = true;
				Anim anim = this.currentObject.FindAnim(this.m_walkAnimName);
				// Without usable walk frames the object slides using the stop animation, and
				// m_hasWalkAnim records this for StopTalking and turning.
				if (anim == null || anim.frameCount == 0)
				{
					this.m_hasWalkAnim = false;
					this.PlayAnim(this.m_stopAnimName);
				}
				else
				{
					this.m_hasWalkAnim = true;
					this.PlayAnim(this.m_walkAnimName);
				}
			}
			this.m_message = msg;
			// Called with a step of 0 before the current waypoint coordinates are read for the
			// first walk angle.
			sheet.m_path.ReachWaypoint(this.m_x1K, this.m_y1K, 0);
			this.m_walkAngle = G.Angle(this.m_x1K, this.m_y1K, sheet.m_path.m_currentWayX, sheet.m_path.m_currentWayY);
			// G.Angle returns -1 when no direction can be taken; 0 is used in that case.
			if (this.m_walkAngle == -1f)
			{
				this.m_walkAngle = 0f;
			}
			// When the object already stands in the target cell, Stop runs at once and fires any
			// message, and turning is skipped.
			if (this.GetCellX() == sceneCell.column && this.GetCellY() == sceneCell.row)
			{
				turnFirst = false;
				this.Stop();
			}
			// For objects that turn on the spot, the route from the current direction to the walk
			// direction is built from the stop animation's directions.
			if (turnFirst && this.currentObject.turnOnTheSpot)
			{
				AnimDir animDir = this.GetAnimDir();
				Anim stopAnim = this.currentObject.FindAnim(this.m_stopAnimName);
				if (animDir != null && stopAnim != null && stopAnim.frameCount > 0)
				{
					int id = animDir.m_id;
					int targetDir = G.AngleToDir(this.m_walkAngle);
					if (targetDir == -1 || !stopAnim.HasDirection(targetDir))
					{
						targetDir = G.AngleToFallbackDir(this.m_walkAngle, id);
					}
					List<AnimDir> reverseAnimDirs = stopAnim.GetTurnDirectionsReverse(id, targetDir);
					List<AnimDir> animDirs = stopAnim.GetTurnDirections(id, targetDir);
					// The shorter of the two rotations wins; on a tie, RIGHT to LEFT takes the
					// reverse list and every other tie takes the forward list.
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
						else if (id == AnimDir.RIGHT && targetDir == AnimDir.LEFT)
						{
							chosenDirs = reverseAnimDirs;
						}
						// The first and last entries are skipped, so a chosen list of 4 directions
						// gives 2 intermediate turn steps.
						int turnCount = chosenDirs.Count - 2;
						if (turnCount > 0)
						{
							this.m_turnDirs = new int[turnCount];
							for (int i = 0; i < turnCount; i++)
							{
								this.m_turnDirs[i] = chosenDirs[i + 1].m_id;
							}
							this.m_turnIndex = 0;
							this.m_turnTimer = 0f;
							// Update then steps through m_turnDirs once per turnStepTime and plays
							// the walk animation when the turn ends.
							this.PlayAnim(this.m_stopAnimName);
							this.SetDirection(this.m_turnDirs[0]);
						}
					}
				}
			}
			// Clearing the zone makes the next UpdateZone treat the current zone as newly entered.
			this.m_zone = string.Empty;
			// When already walking, WalkStep forces a full-cell step.
			this.WalkStep(isWalking);
		}
		else if (isWalking)
		{
			// No route: an object that was walking returns to the stop animation.
			this.PlayAnim(this.m_stopAnimName);
		}
	}
	
	/// <summary>
	/// Ends a walk and handles a Message waiting in state 1. A message without an animation is
	/// cleared, the object faces its target and the event fires at once. A message with an
	/// animation moves to state 2, and Update fires it when the trigger frame is reached.
	/// </summary>
	public void Stop()
	{
		if (this.m_walkState == 0)
		{
			return;
		}
		this.m_walkState = 0;
		this.PlayAnim(this.m_stopAnimName);
		// Only messages still waiting for arrival are handled; a message already in state 2 is
		// left to Update.
		if (this.m_message != null && this.m_message.m_state == 1)
		{
			Scene scene = G.gameReference.GetCurrentScene();
			// Without a current scene the message is dropped unfired.
			if (scene == null)
			{
				this.m_message = null;
				return;
			}
			Message msg = this.m_message;
			int what = this.m_message.m_type;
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
										// Type 8, used for following and commands: the goal
										// advances only if it is still in the recorded state, then
										// the named dialog starts.
										if (what == 8)
										{
											if (msg.m_anim == null)
											{
												// Cleared before any event runs, so an event that
												// assigns a new m_message keeps it.
												this.m_message = null;
												if (msg.m_direction == -1)
												{
													this.Face(msg.m_sceneObj);
												}
												else
												{
													this.SetDirection(msg.m_direction);
												}
												if (msg.m_goal != null && msg.m_goal.currentState == msg.m_goalState)
												{
													msg.m_goal.Next();
												}
												if (msg.m_dialogName != string.Empty)
												{
													G.gameReference.StartDialog(msg.m_dialogName, msg.m_dialogSentenceId);
												}
											}
											else
											{
												msg.m_state++;
												// PlayAnim comes before Face or SetDirection because
												// they check directions of the animation now
												// playing.
												this.PlayAnim(msg.m_anim);
												if (msg.m_direction == -1)
												{
													this.Face(msg.m_sceneObj);
												}
												else
												{
													this.SetDirection(msg.m_direction);
												}
											}
										}
									}
									else if (msg.m_anim == null)
									{
										this.m_message = null;
										if (msg.m_direction != -1)
										{
											this.SetDirection(msg.m_direction);
										}
										scene.RunPostEvent(msg.m_sceneObj.currentObject, msg.m_post);
									}
									else
									{
										msg.m_state++;
										this.PlayAnim(msg.m_anim);
										if (msg.m_direction != -1)
										{
											this.SetDirection(msg.m_direction);
										}
									}
								}
								else if (msg.m_anim == null)
								{
									this.m_message = null;
									if (msg.m_direction != -1)
									{
										this.SetDirection(msg.m_direction);
									}
									scene.RunDoorEvent(msg.m_door);
								}
								else
								{
									msg.m_state++;
									this.PlayAnim(msg.m_anim);
									if (msg.m_direction != -1)
									{
										this.SetDirection(msg.m_direction);
									}
								}
							}
							else if (msg.m_anim == null)
							{
								this.m_message = null;
								if (msg.m_direction == -1)
								{
									this.Face(msg.m_label);
								}
								else
								{
									this.SetDirection(msg.m_direction);
								}
								scene.RunLabelEvent(msg.m_label);
							}
							else
							{
								msg.m_state++;
								this.PlayAnim(msg.m_anim);
								if (msg.m_direction == -1)
								{
									this.Face(msg.m_label);
								}
								else
								{
									this.SetDirection(msg.m_direction);
								}
							}
						}
						else if (msg.m_anim == null)
						{
							this.m_message = null;
							if (msg.m_direction == -1)
							{
								this.Face(msg.m_label);
							}
							else
							{
								this.SetDirection(msg.m_direction);
							}
							scene.RunUseLabelEvent(msg.m_objA, msg.m_label);
						}
						else
						{
							msg.m_state++;
							this.PlayAnim(msg.m_anim);
							if (msg.m_direction == -1)
							{
								this.Face(msg.m_label);
							}
							else
							{
								this.SetDirection(msg.m_direction);
							}
						}
					}
					else if (msg.m_anim == null)
					{
						this.m_message = null;
						if (msg.m_direction == -1)
						{
							this.Face(msg.m_sceneObj);
						}
						else
						{
							this.SetDirection(msg.m_direction);
						}
						G.gameReference.FireUseEvent(msg.m_objA, msg.m_objB, msg.m_subObj, msg.m_twice);
					}
					else
					{
						msg.m_state++;
						this.PlayAnim(msg.m_anim);
						if (msg.m_direction == -1)
						{
							this.Face(msg.m_sceneObj);
						}
						else
						{
							this.SetDirection(msg.m_direction);
						}
					}
				}
				else if (msg.m_anim == null)
				{
					this.m_message = null;
					if (msg.m_direction == -1)
					{
						this.Face(msg.m_sceneObj);
					}
					else
					{
						this.SetDirection(msg.m_direction);
					}
					G.gameReference.FireSelectExEvent(msg.m_sceneObj.currentObject, msg.m_subObj);
				}
				else
				{
					msg.m_state++;
					this.PlayAnim(msg.m_anim);
					if (msg.m_direction == -1)
					{
						this.Face(msg.m_sceneObj);
					}
					else
					{
						this.SetDirection(msg.m_direction);
					}
				}
			}
			else if (msg.m_anim == null)
			{
				this.m_message = null;
				if (msg.m_direction == -1)
				{
					this.Face(msg.m_sceneObj);
				}
				else
				{
					this.SetDirection(msg.m_direction);
				}
				G.gameReference.FireSelectEvent(msg.m_sceneObj.currentObject, msg.m_subObj);
			}
			else
			{
				msg.m_state++;
				this.PlayAnim(msg.m_anim);
				if (msg.m_direction == -1)
				{
					this.Face(msg.m_sceneObj);
				}
				else
				{
					this.SetDirection(msg.m_direction);
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike Stop, drops any pending Message without firing it.
	/// </summary>
	public void CancelWalk(bool keepCurAnim = false)
	{
		this.m_walkState = 0;
		this.m_message = null;
		if (!keepCurAnim)
		{
			this.PlayAnim(this.m_stopAnimName);
		}
	}
	
	/// <summary>
	/// Ends speech, clearing every page list, and stops the voice; nothing happens unless talking.
	/// </summary>
	public void StopTalking()
	{
		if (this.m_firstSpokenLine == -1)
		{
			return;
		}
		this.m_firstSpokenLine = -1;
		this.numLinesOfSpokenText = 0;
		this.m_spokenLines.Clear();
		this.m_spokenWordCounts.Clear();
		this.m_spokenLineRects.Clear();
		this.m_spokenBlockSizes.Clear();
		this.m_textTimer = 0f;
		this.m_textDuration = 0f;
		if (this.currentObject != null)
		{
			// A kept talk animation stays on screen unless the object is walking, in which case
			// walking resumes.
			if (this.m_keepTalkAnim)
			{
				if (this.m_walkState == 1)
				{
					this.PlayAnim(this.m_hasWalkAnim ? this.m_walkAnimName : this.m_stopAnimName);
				}
			}
			else
			{
				bool keepDirection = false;
				if (this.m_walkState == 1)
				{
					this.PlayAnim(this.m_hasWalkAnim ? this.m_walkAnimName : this.m_stopAnimName);
				}
				else if (this.GetAnim() == null || this.GetAnim().name != this.m_stopAnimName)
				{
					this.PlayAnim(this.m_stopAnimName);
				}
				else
				{
					// Already on the stop animation: the direction set during speech is left as it
					// is.
					keepDirection = true;
				}
				if (this.m_directionAfterTalk != -1 && !keepDirection)
				{
					this.SetDirection(this.m_directionAfterTalk);
				}
			}
		}
		G.gameReference.StopVoice();
	}
	
	/// <summary>
	/// Starts a sentence unless one is already being spoken, in which case it returns 0 and does
	/// nothing. Returns the paragraph index used, which also selects the voice file.
	/// </summary>
	public int Say(Sentence sentence, int indexParagraph)
	{
		if (this.m_firstSpokenLine != -1)
		{
			return 0;
		}
		// Objects wrap text at half the screen width; with no object the text is wrapped at width
		// / 1.5, for example 640 on a 960-wide screen.
		int maxWidth = G.gameReference.screenArea.width / 2;
		if (this.currentObject == null)
		{
			maxWidth = (int)(G.gameReference.screenArea.width / 1.5f);
		}
		else
		{
			AnimDir animDir = this.GetAnimDir();
			this.m_directionAfterTalk = ((animDir != null) ? animDir.m_id : -1);
			this.m_waitForTalkAnim = false;
			this.m_keepTalkAnim = false;
			Anim anim = null;
			if (sentence.m_animName != string.Empty)
			{
				anim = this.currentObject.FindAnim(sentence.m_animName);
				// Only a finite animation (no -1 loop counts) makes the text wait for it, because
				// an endless one would never finish.
				if (anim != null && anim.frameCount > 0 && anim.loopCount != -1 && anim.innerLoopCount != -1)
				{
					this.m_waitForTalkAnim = true;
				}
			}
			// Falls back to the talk animation, then below to the stop animation, when the
			// sentence animation is missing or has no frames.
			if (anim == null || anim.frameCount == 0)
			{
				anim = this.currentObject.FindAnim(this.m_talkAnimName);
			}
			else
			{
				this.m_keepTalkAnim = sentence.m_keepAnim;
			}
			if (anim == null || anim.frameCount == 0)
			{
				if (this.GetAnim() == null || this.GetAnim().name != this.m_stopAnimName)
				{
					this.PlayAnim(this.m_stopAnimName);
				}
			}
			else
			{
				this.PlayAnim(anim.name);
			}
			// A face target wins over an explicit direction.
			SceneObj sceneObj = this.m_scene.FindSceneObj(sentence.m_faceObject);
			if (sceneObj != null)
			{
				this.Face(sceneObj);
			}
			else if (sentence.m_direction != -1)
			{
				this.SetDirection(sentence.m_direction);
			}
			// With m_keepDirection, the direction chosen for speech is also restored afterwards.
			if (sentence.m_keepDirection && this.m_direction != -1)
			{
				this.m_directionAfterTalk = this.m_direction;
			}
			// AdvanceText reads m_rect.y, so the rectangle must match the new animation first.
			this.UpdateRect();
		}
		string[] paragraphs = sentence.m_text.GetLines();
		// An out-of-range paragraph falls back to the first one; non-player random variants ignore
		// the request entirely.
		if (indexParagraph >= paragraphs.Length)
		{
			indexParagraph = 0;
		}
		if (!sentence.m_isPlayer && sentence.m_randomVariant)
		{
			indexParagraph = G.RandomInt(paragraphs.Length);
		}
		// Starting at 0 with a count of 0 makes AdvanceText add nothing and build the first page.
		this.m_firstSpokenLine = 0;
		this.numLinesOfSpokenText = 0;
		G.SplitTextIntoLines(this.m_spokenLines, this.m_spokenWordCounts, this.m_spokenLineRects, this.m_spokenBlockSizes, paragraphs[indexParagraph], G.gameReference.GetFont(), maxWidth);
		this.AdvanceText();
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
	
	public void AdvanceText()
	{
		if (this.m_firstSpokenLine == -1)
		{
			return;
		}
		G.gameReference.menuDialog.lastChangeTime = G.gameReference.elapsedTime;
		this.m_firstSpokenLine += this.numLinesOfSpokenText;
		if (this.m_firstSpokenLine >= this.m_spokenLines.Count)
		{
			this.StopTalking();
			return;
		}
		int totalWords = 0;
		this.numLinesOfSpokenText = 0;
		for (int i = this.m_firstSpokenLine; i < this.m_spokenLines.Count; i++)
		{
			if (this.m_spokenLines[i] == string.Empty)
			{
				if (this.numLinesOfSpokenText == 0)
				{
					this.m_firstSpokenLine++;
					continue;
				}
				break;
			}
			else
			{
				this.numLinesOfSpokenText++;
				totalWords += this.m_spokenWordCounts[i];
			}
		}
		this.m_textScrolled = false;
		this.m_textPosition.x = this.GetX();
		// The text anchors 20 pixels above the sprite's view rectangle, converted to document
		// space.
		this.m_textPosition.y = this.m_scene.ViewToDocY(this.m_rect.y - 20);
		this.m_textTimer = 0f;
		// Display time comes from the page's total word count.
		this.m_textDuration = Localization.GetSubtitleDuration(totalWords);
	}
	
	public bool IsTalking()
	{
		return this.m_firstSpokenLine != -1;
	}
	
	/// <summary>
	/// Per-tick update; the order is text, spot path, turning or walking, following, frame advance,
	/// rectangle refresh, message trigger and trail.
	/// </summary>
	public void Update()
	{
		bool advancedText = false;
		if (this.IsTalking())
		{
			this.m_textTimer += G.gameReference.deltaTime;
			// The timer advances pages only while no voice plays or more pages remain, so the last
			// page stays up for the voice, and not while waiting for a talk animation.
			if (this.m_textTimer >= this.m_textDuration && this.m_textDuration != -1f && (G.gameReference.voiceSoundtrack == null || this.m_firstSpokenLine + this.numLinesOfSpokenText < this.m_spokenLines.Count) && !this.m_waitForTalkAnim)
			{
				this.AdvanceText();
				advancedText = true;
			}
		}
		this.FollowSpotPath();
		// Walking pauses while talking.
		if (this.m_walkState == 1 && !this.IsTalking())
		{
			if (this.m_turnIndex != -1)
			{
				this.m_turnTimer += G.gameReference.deltaTime;
				if (this.m_turnTimer >= this.currentObject.turnStepTime)
				{
					this.m_turnTimer = 0f;
					this.m_turnIndex++;
					if (this.m_turnIndex >= this.m_turnDirs.Length)
					{
						this.m_turnIndex = -1;
						if (this.m_hasWalkAnim)
						{
							this.PlayAnim(this.m_walkAnimName);
						}
					}
					else
					{
						this.SetDirection(this.m_turnDirs[this.m_turnIndex]);
					}
				}
				// While a turn is in progress the rest of Update is skipped, including frame
				// advance, message triggers and trail.
				if (this.m_turnIndex != -1)
				{
					return;
				}
			}
			this.WalkStep(false);
		}
		if (this.m_leader != null && !this.IsTalking())
		{
			int leaderCellX = this.m_leader.GetCellX();
			int leaderCellY = this.m_leader.GetCellY();
			// A new walk starts only when the leader changes cell, targeting the leader's cell
			// plus the follow offsets in cells.
			if (this.m_leaderCellX != leaderCellX || this.m_leaderCellY != leaderCellY)
			{
				this.m_leaderCellX = leaderCellX;
				this.m_leaderCellY = leaderCellY;
				int x = (this.m_leader.GetCellX() + this.m_followOffsetX) * 16;
				int y = (this.m_leader.GetCellY() + this.m_followOffsetY) * 16;
				Message msg = new Message();
				msg.m_type = 8;
				msg.m_sceneObj = this.m_leader;
				// Type 8 in state 1 makes Stop handle this message on arrival; byUser is false.
				msg.m_state = 1;
				this.WalkTo(x, y, msg, false);
			}
		}
		Anim anim = this.GetAnim();
		AnimDir animDir = this.GetAnimDir();
		if (anim == null || animDir == null)
		{
			return;
		}
		bool nextFrame = false;
		this.m_frameTimer += G.gameReference.deltaTime;
		// One frame step per 1/fps seconds; the timer resets to 0, so leftover time is dropped.
		if (this.m_frameTimer >= 1f / anim.fps)
		{
			this.m_frameTimer = 0f;
			nextFrame = true;
		}
		int shownFrame = this.m_frameIndex;
		bool finished = false;
		if (nextFrame)
		{
			// Animations with a talk profile pick frames through NextTalkFrame instead of playing
			// in order.
			if (anim.profile != PROFILE.NONE)
			{
				this.NextTalkFrame();
			}
			else
			{
				this.m_frameIndex++;
				shownFrame = this.m_frameIndex;
				// Copied before a possible PlayAnim, which clears these fields.
				Goal animGoal = this.m_animGoal;
				string animDialog = this.m_animDialog;
				int animSentence = this.m_animSentence;
				// Passing the inner loop end jumps back to innerLoopStart. With innerLoopCount 2
				// the count goes 1 and 2 with jumps, then 3 becomes -1, so the section plays three
				// times; -1 repeats forever and 0 plays it once.
				int loopEnd = (anim.innerLoopEnd == -1) ? (animDir.GetFrameCount() - 1) : anim.innerLoopEnd;
				if (this.m_frameIndex > loopEnd && this.m_innerLoopCount != -1)
				{
					if (anim.innerLoopCount == -1)
					{
						this.m_frameIndex = anim.innerLoopStart;
					}
					else if (anim.innerLoopCount > 0)
					{
						this.m_innerLoopCount++;
						if (this.m_innerLoopCount <= anim.innerLoopCount)
						{
							this.m_frameIndex = anim.innerLoopStart;
						}
						else
						{
							this.m_innerLoopCount = -1;
						}
					}
					else
					{
						this.m_innerLoopCount = -1;
					}
				}
				// Past the last frame: loopCount -1 loops forever, n above 0 plays n + 1 times in
				// total, and 0 plays once; each restart also resets the inner loop counter.
				if (this.m_frameIndex >= animDir.GetFrameCount())
				{
					if (anim.loopCount == -1)
					{
						this.m_frameIndex = 0;
						this.m_innerLoopCount = 0;
					}
					else if (anim.loopCount > 0)
					{
						this.m_loopCount++;
						if (this.m_loopCount <= anim.loopCount)
						{
							this.m_frameIndex = 0;
							this.m_innerLoopCount = 0;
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
					this.m_waitForTalkAnim = false;
					this.PlayAnim(this.m_stopAnimName);
					// A talk animation that held the text releases it, and the page advances now
					// unless it already advanced this tick.
					if (!advancedText && this.IsTalking() && (G.gameReference.voiceSoundtrack == null || this.m_firstSpokenLine + this.numLinesOfSpokenText < this.m_spokenLines.Count))
					{
						this.AdvanceText();
					}
					if (animGoal != null)
					{
						G.gameReference.isInputBlocked = false;
						this.m_animGoal = null;
						animGoal.Next();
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
		this.UpdateRect();
		if (this.m_message != null && this.m_message.m_state == 2 && G.gameReference.GetCurrentScene() != null)
		{
			bool triggerReached = false;
			switch (this.m_message.m_triggerFrame)
			{
			// -2 uses the animation's own trigger frame, and -1 there or here means the end of a
			// finished animation; any other value is a frame index.
			case -2:
				if (this.m_message.m_anim.triggerFrame == -1)
				{
					// shownFrame is taken before PlayAnim resets the frame, so it can equal the
					// frame count when a finite animation ends.
					if (shownFrame >= animDir.GetFrameCount() && finished)
					{
						triggerReached = true;
					}
				}
				else if (shownFrame >= this.m_message.m_anim.triggerFrame)
				{
					triggerReached = true;
				}
				break;
			case -1:
				if (shownFrame >= animDir.GetFrameCount() && finished)
				{
					triggerReached = true;
				}
				break;
			default:
				if (shownFrame >= this.m_message.m_triggerFrame)
				{
					triggerReached = true;
				}
				break;
			}
			if (triggerReached)
			{
				Scene scene = G.gameReference.GetCurrentScene();
				int what = this.m_message.m_type;
				SceneObj sceneObj = this.m_message.m_sceneObj;
				SubObj subObj = this.m_message.m_subObj;
				Obj objA = this.m_message.m_objA;
				Obj objB = this.m_message.m_objB;
				bool twice = this.m_message.m_twice;
				SceneLabel label = this.m_message.m_label;
				SceneDoor door = this.m_message.m_door;
				string post = this.m_message.m_post;
				string dialogName = this.m_message.m_dialogName;
				int dialogSentenceId = this.m_message.m_dialogSentenceId;
				Goal commandGoal = this.m_message.m_goal;
				int commandGoalId = this.m_message.m_goalState;
				// The fields are copied and the message cleared before dispatch, so an event that
				// sets a new message is not overwritten.
				this.m_message = null;
				switch (what)
				{
				default:
					if (what == 8)
					{
						if (commandGoal != null && commandGoal.currentState == commandGoalId)
						{
							commandGoal.Next();
						}
						if (dialogName != string.Empty)
						{
							G.gameReference.StartDialog(dialogName, dialogSentenceId);
						}
					}
					break;
				case 1:
					G.gameReference.FireSelectEvent(sceneObj.currentObject, subObj);
					break;
				case 2:
					G.gameReference.FireSelectExEvent(sceneObj.currentObject, subObj);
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
					scene.RunPostEvent(sceneObj.currentObject, post);
					break;
				}
			}
		}
		// Every trailPeriod seconds the current frame is pushed to the front and the lists are
		// trimmed to trailLength.
		if (this.currentObject.hasTrail && G.gameReference.elapsedTime - this.m_lastTrailTime > this.currentObject.trailPeriod)
		{
			Frame frame = this.GetFrame();
			if (frame != null)
			{
				this.m_trailFrames.Insert(0, frame);
				Rectangle item = this.m_drawRect;
				item.x += this.m_scene.m_scrollX * 10;
				this.m_trailRects.Insert(0, item);
				if (this.m_trailFrames.Count > this.currentObject.trailLength)
				{
					this.m_trailFrames.RemoveRange(this.currentObject.trailLength, this.m_trailFrames.Count - this.currentObject.trailLength);
					this.m_trailRects.RemoveRange(this.currentObject.trailLength, this.m_trailRects.Count - this.currentObject.trailLength);
				}
				this.m_lastTrailTime = G.gameReference.elapsedTime;
			}
		}
	}
	
	/// <summary>
	/// Moves one step toward the current waypoint; does nothing while turning on the spot.
	/// </summary>
	public void WalkStep(bool isWalking = false)
	{
		if (this.m_turnIndex != -1)
		{
			return;
		}
		Sheet sheet = this.m_sheets[this.m_sheetIndex];
		this.m_spriteSize = this.GetScale(this.GetY());
		int waypointX = sheet.m_path.m_currentWayX;
		int waypointY = sheet.m_path.m_currentWayY;
		int startX = this.m_x1K;
		int startY = this.m_y1K;
		float sinAbs = Mathf.Abs(Mathf.Sin(this.m_walkAngle));
		float cosAbs = Mathf.Abs(Mathf.Cos(this.m_walkAngle));
		float sum = sinAbs + cosAbs;
		// Weights split the speed between axes: an angle of pi/2 (pure x) uses m_speedX alone, and
		// 45 degrees averages both speeds.
		float sinWeight = sinAbs / sum;
		float cosWeight = cosAbs / sum;
		float speed = (this.m_speedX * sinWeight + this.m_speedY * cosWeight) * this.m_spriteSize;
		// The step is in thousandths and is capped at one cell (16000) per tick.
		int step = (int)(speed * G.gameReference.deltaTime * 1000f);
		if (step > 16000)
		{
			step = 16000;
		}
		if (isWalking)
		{
			step = 16000;
			Debug.Log("Acceleration!");
		}
		// The waypoint captured before this call is where the object snaps if it arrives, since
		// ReachWaypoint may move the path on to the next way.
		bool arrived = sheet.m_path.ReachWaypoint(this.m_x1K, this.m_y1K, step);
		this.m_x1K += (int)(Mathf.Sin(this.m_walkAngle) * step);
		this.m_y1K += (int)(Mathf.Cos(this.m_walkAngle) * step);
		float moveAngle = G.Angle(startX, startY, this.m_x1K, this.m_y1K);
		if (arrived)
		{
			this.m_x1K = waypointX;
			this.m_y1K = waypointY;
			this.m_lastCellX = this.m_x1K / 16000;
			this.m_lastCellY = this.m_y1K / 16000;
			this.m_walkAngle = G.Angle(this.m_x1K, this.m_y1K, sheet.m_path.m_currentWayX, sheet.m_path.m_currentWayY);
			if (this.m_walkAngle == -1f)
			{
				this.m_walkAngle = 0f;
			}
		}
		// The walk ends only when the last way is current and the step started exactly on it.
		if (sheet.m_path.m_currentWay == sheet.m_path.m_lastWay && startX == sheet.m_path.m_currentWayX && startY == sheet.m_path.m_currentWayY)
		{
			this.m_x1K = sheet.m_path.m_currentWayX;
			this.m_y1K = sheet.m_path.m_currentWayY;
			this.m_lastCellX = this.m_x1K / 16000;
			this.m_lastCellY = this.m_y1K / 16000;
			this.Stop();
		}
		else if (moveAngle != -1f)
		{
			// Direction follows the actual movement; an unsupported direction falls back to a
			// neighbour, and the cell under the object may forbid it.
			int newDir = G.AngleToDir(moveAngle);
			if (newDir != this.m_direction && this.m_anim != null && !this.m_anim.HasDirection(newDir))
			{
				newDir = G.AngleToFallbackDir(moveAngle, this.m_direction);
			}
			if (newDir != this.m_direction && this.m_anim.HasDirection(newDir))
			{
				SceneCell sceneCell = this.GetCellAt(this.GetX(), this.GetY());
				if (sceneCell == null || sceneCell.allowedDirs[newDir])
				{
					this.SetDirection(newDir);
				}
			}
		}
		// A zone whose enter event blocks cancels the walk and snaps back to the centre of the
		// starting cell; for example startX 40500 gives 2 * 16000 + 8000 = 40000.
		if (!this.UpdateZone())
		{
			this.CancelWalk(false);
			this.m_x1K = startX / 16000 * 16000 + 8000;
			this.m_y1K = startY / 16000 * 16000 + 8000;
			this.m_lastCellX = this.m_x1K / 16000;
			this.m_lastCellY = this.m_y1K / 16000;
			this.m_walkAngle = 0f;
			this.m_zone = string.Empty;
		}
	}
	
	/// <summary>
	/// Moves along the active spot path by speed * deltaTime document units per tick, possibly
	/// across several spots. Requires a running, unhalted path with at least two spots.
	/// </summary>
	public void FollowSpotPath()
	{
		if (this.m_spotPaths == null || this.m_spotPaths[this.m_spotPathIndex] == null || !this.m_spotPathRunning)
		{
			return;
		}
		SpotPath spotPath = this.m_spotPaths[this.m_spotPathIndex];
		if (this.currentObject == null || spotPath.m_spots.Length < 2 || spotPath.m_index >= spotPath.m_spots.Length || spotPath.m_halted)
		{
			return;
		}
		Spot spot = spotPath.m_spots[spotPath.m_index];
		// A pause set at a reached spot holds the object until m_waited reaches it.
		if (spotPath.m_pause > 0f)
		{
			spotPath.m_waited += G.gameReference.deltaTime;
			if (spotPath.m_waited < spotPath.m_pause)
			{
				return;
			}
			spotPath.m_pause = 0f;
		}
		float remaining = spot.m_speed * G.gameReference.deltaTime;
		float posX = this.m_x1K / 1000f;
		float posY = this.m_y1K / 1000f;
		int nextIndex = spotPath.m_index;
		while (remaining > 0f)
		{
			nextIndex++;
			// Past the last spot the object jumps back to the first spot and the path restarts.
			if (nextIndex >= spotPath.m_spots.Length)
			{
				posX = spotPath.m_spots[0].x;
				posY = spotPath.m_spots[0].y;
				spotPath.m_index = 0;
				break;
			}
			Spot target = spotPath.m_spots[nextIndex];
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
				// m_index now points at the spot just reached.
				spotPath.m_index++;
				// Spots not named "SPOT" fire a SPOT user event, which may halt the path mid-step.
				if (target.name != "SPOT")
				{
					this.m_scene.RunUserEvents(UserEvent.SPOT, this.currentObject.identifier, target.name, false, false, null);
					if (spotPath.m_halted)
					{
						break;
					}
				}
				float pause = spotPath.m_spots[spotPath.m_index].m_pause;
				if (pause > 0f)
				{
					spotPath.m_pause = pause;
					spotPath.m_waited = 0f;
					break;
				}
			}
		}
		// Converted back to thousandths; truncation drops any smaller fraction.
		this.m_x1K = (int)(posX * 1000f);
		this.m_y1K = (int)(posY * 1000f);
	}
	
	/// <summary>
	/// Fires a leave event for the old zone and an enter event for the new one; returns false when
	/// the enter handler sets the variable to anything but "0". m_zone is updated even without a
	/// current scene.
	/// </summary>
	public bool UpdateZone()
	{
		string previousZone = this.m_zone;
		this.m_zone = this.GetZoneAt(this.GetX(), this.GetY());
		if (this.m_zone == previousZone)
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
			scene.RunUserEvents(UserEvent.CELLOUT, this.currentObject.identifier, previousZone, false, false, null);
		}
		bool blocked = false;
		if (this.m_zone != string.Empty)
		{
			Variable variable = new Variable();
			scene.RunUserEvents(UserEvent.CELLIN, this.currentObject.identifier, this.m_zone, false, false, variable);
			if (variable.value != "0")
			{
				blocked = true;
			}
		}
		return !blocked;
	}
	
	/// <summary>
	/// Recomputes both rectangles from the current frame, hotspot and depth scale; a missing frame
	/// gives an empty rectangle at the object's position.
	/// </summary>
	public void UpdateRect()
	{
		if (this.currentObject == null)
		{
			return;
		}
		Frame frame = this.GetFrame();
		Rectangle rectangle;
		Rectangle rectangle2;
		if (frame == null)
		{
			rectangle.x = (rectangle.y = rectangle.width = (rectangle.height = 0));
			rectangle2.x = (rectangle2.y = rectangle2.width = (rectangle2.height = 0));
		}
		else
		{
			rectangle = frame.m_destination;
			rectangle2 = rectangle;
		}
		int posY = this.GetY();
		this.m_depthY = (this.m_usePlacedY ? this.y : posY);
		int screenX = this.m_scene.DocToViewX(this.GetX());
		int screenY = this.m_scene.DocToViewY(posY);
		this.m_spriteSize = this.GetScale(this.m_depthY);
		// With screenX 100, frame x 0, hotspot 20 and scale 0.5, m_rect.x is 100 + round(-10) = 90
		// and m_drawRect.x is 1000 - 100 = 900 tenths.
		this.m_rect.x = screenX + (int)Mathf.Round((rectangle.x - this.currentObject.hotspotX) * this.m_spriteSize);
		this.m_rect.y = screenY + (int)Mathf.Round((rectangle.y - this.currentObject.hotspotY) * this.m_spriteSize);
		this.m_rect.width = (int)Mathf.Round(rectangle.width * this.m_spriteSize);
		this.m_rect.height = (int)Mathf.Round(rectangle.height * this.m_spriteSize);
		this.m_drawRect.x = (int)(screenX * 10f + (rectangle2.x - this.currentObject.hotspotX) * this.m_spriteSize * 10f);
		this.m_drawRect.y = (int)(screenY * 10f + (rectangle2.y - this.currentObject.hotspotY) * this.m_spriteSize * 10f);
		this.m_drawRect.width = (int)(rectangle2.width * this.m_spriteSize * 10f);
		this.m_drawRect.height = (int)(rectangle2.height * this.m_spriteSize * 10f);
	}
	
	/// <summary>
	/// Plays the next buffered talk frame; when the buffer runs out, generates a short random
	/// sequence within one third of the direction's frames.
	/// </summary>
	public void NextTalkFrame()
	{
		AnimDir animDir = this.GetAnimDir();
		if (animDir == null || animDir.GetFrameCount() == 0)
		{
			return;
		}
		this.m_talkFrameIndex++;
		int nextFrame = this.m_talkFrames[this.m_talkFrameIndex];
		if (nextFrame != -1)
		{
			// A buffered index past the frame count falls back to frame 0.
			this.m_frameIndex = ((nextFrame >= animDir.GetFrameCount()) ? 0 : nextFrame);
			return;
		}
		int count = 0;
		// The profile sets how many frames the sequence holds; a profile not listed here leaves
		// the count at 0.
		switch (this.m_anim.profile)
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
		int segment = animDir.GetFrameCount() / 3;
		// With fewer than three frames there are no thirds; the buffer is marked empty and the
		// frame stays unchanged.
		if (segment == 0)
		{
			this.m_talkFrameIndex = -1;
			return;
		}
		int currentSegment = this.m_frameIndex / segment;
		int segmentIndex = 0;
		// From the first third the sequence moves to the second or third, with profile-specific
		// odds; from any other third it returns to the first (segmentIndex 0).
		if (currentSegment == 0)
		{
			switch (this.m_anim.profile)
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
		this.m_talkFrameIndex = 0;
		// The terminator goes after the last generated entry, so a count of 0 leaves frame 0
		// shown.
		this.m_talkFrames[count] = -1;
		for (int i = 0; i < count; i++)
		{
			// With 9 frames the segment is 3, so segmentIndex 2 offsets into the third that starts
			// at frame 6.
			int frame = segmentIndex * segment + G.RandomInt(segment);
			// Immediate repeats are rejected and retried; NEUTRAL also rejects the same offset
			// within a third.
			if (segment > 1 && i > 0 && frame == this.m_talkFrames[i - 1])
			{
				i--;
			}
			else if (this.m_anim.profile == PROFILE.NEUTRAL && segment > 1 && i > 0 && this.m_talkFrames[i - 1] % segment == frame % segment)
			{
				i--;
			}
			else
			{
				this.m_talkFrames[i] = frame;
			}
		}
		this.m_frameIndex = ((this.m_talkFrames[this.m_talkFrameIndex] == -1) ? 0 : this.m_talkFrames[this.m_talkFrameIndex]);
	}
	
	/// <summary>
	/// Only visibility 1 draws; trail entries fade linearly, for example with trailLength 4 the
	/// first is at alpha 0.75 and the fourth at 0.
	/// </summary>
	public void Draw()
	{
		if (this.m_visibility != 1 || this.currentObject.neverDrawn)
		{
			return;
		}
		if (this.currentObject.hasTrail)
		{
			for (int i = 0; i < this.m_trailFrames.Count; i++)
			{
				float alpha = 1f - (float)(i + 1) / (float)this.currentObject.trailLength;
				Frame frame = this.m_trailFrames[i];
				if (frame != null && frame.m_sprite != null)
				{
					Rectangle rectangle = this.m_trailRects[i];
					rectangle.x -= this.m_scene.m_scrollX * 10;
					G.graphicDevice.DrawSprite(frame, rectangle, alpha);
				}
			}
		}
		Frame currentFrame = this.GetFrame();
		if (currentFrame != null && currentFrame.m_sprite != null)
		{
			G.graphicDevice.DrawSprite(currentFrame, this.m_drawRect, 1f);
		}
	}
	
	/// <summary>
	/// Lays out and draws the current subtitle page. Lines with zero block height are left out, and
	/// the text is kept on screen by clamping, scrolling and shifting.
	/// </summary>
	public void DrawText()
	{
		if (this.m_firstSpokenLine == -1 || G.gameReference.subtitleMode == SUBTITLE.NONE)
		{
			return;
		}
		int visibleLines = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index = this.m_firstSpokenLine + i;
			if (this.m_spokenBlockSizes[index].y != 0)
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
		// A narrator without an object speaks from the bottom centre of the screen.
		if (this.currentObject == null)
		{
			centreX = G.gameReference.screenArea.width / 2;
			baseY = G.gameReference.screenArea.height;
		}
		else
		{
			centreX = this.m_scene.DocToScreenX(this.m_textPosition.x);
			baseY = this.m_scene.DocToScreenY(this.m_textPosition.y);
		}
		// Keeps the baseline at least half a line above the bottom edge.
		if (baseY > G.gameReference.screenArea.height - halfLineHeight)
		{
			baseY = G.gameReference.screenArea.height - halfLineHeight;
		}
		// Horizontal extent of the visible lines in document space, used to scroll the scene when
		// the text would leave the view.
		int minX = this.m_scene.width;
		int maxX = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index2 = this.m_firstSpokenLine + i;
			if (this.m_spokenBlockSizes[index2].y != 0)
			{
				int edge = this.m_scene.ScreenToDocX(centreX - this.m_spokenBlockSizes[index2].x / 2 + this.m_spokenLineRects[index2].x);
				if (edge < minX)
				{
					minX = edge;
				}
				edge = this.m_scene.ScreenToDocX(centreX - this.m_spokenBlockSizes[index2].x / 2 + this.m_spokenLineRects[index2].Right());
				if (edge > maxX)
				{
					maxX = edge;
				}
			}
		}
		int leftX = this.m_scene.DocToViewX(minX);
		int rightX = this.m_scene.DocToViewX(maxX);
		// Runs once per page, scrolling toward whichever edge the text overflows first.
		if (!this.m_textScrolled)
		{
			this.m_textScrolled = true;
			if (leftX < 0)
			{
				this.m_scene.ScrollTo(minX, true);
			}
			else if (rightX > G.gameReference.screenArea.width)
			{
				this.m_scene.ScrollTo(maxX, false);
			}
		}
		int topY = baseY;
		if (baseY - this.m_spokenBlockSizes[this.m_firstSpokenLine].y < 0)
		{
			// When the block is taller than baseY, topY becomes the block height so the block
			// starts at the top of the screen; for example baseY 30 with a 50-high block gives
			// topY 50.
			topY = baseY - (baseY - this.m_spokenBlockSizes[this.m_firstSpokenLine].y);
		}
		int shiftRight = 0;
		int shiftLeft = 0;
		for (int i = 0; i < this.numLinesOfSpokenText; i++)
		{
			int index3 = this.m_firstSpokenLine + i;
			if (this.m_spokenBlockSizes[index3].y != 0)
			{
				int lineX = centreX - this.m_spokenBlockSizes[index3].x / 2 + this.m_spokenLineRects[index3].x;
				// The largest overflow past the left or right margin (one space width) sets one
				// shift that applies to every line.
				if (lineX < margin)
				{
					lineX = margin - lineX;
					if (lineX > shiftRight)
					{
						shiftRight = lineX;
					}
				}
				else if (lineX + this.m_spokenLineRects[index3].width > G.gameReference.screenArea.width - margin)
				{
					lineX = lineX + this.m_spokenLineRects[index3].width - (G.gameReference.screenArea.width - margin);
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
			int index4 = this.m_firstSpokenLine + line;
			if (this.m_spokenBlockSizes[index4].y != 0)
			{
				int posX = centreX - this.m_spokenBlockSizes[index4].x / 2 + this.m_spokenLineRects[index4].x;
				posX += shiftRight;
				posX -= shiftLeft;
				int posY = topY - this.m_spokenBlockSizes[index4].y + this.m_spokenLineRects[index4].y;
				lines[slot] = this.m_spokenLines[index4];
				positions[slot] = new Point(posX, posY);
				slot++;
				boxX = ((posX > boxX) ? boxX : posX);
				boxWidth = ((this.m_spokenBlockSizes[index4].x - 2 * this.m_spokenLineRects[index4].x < boxWidth) ? boxWidth : (this.m_spokenBlockSizes[index4].x - 2 * this.m_spokenLineRects[index4].x));
				boxX -= 10;
				boxWidth += 20;
			}
			line++;
		}
		// The box's y and height come from the first line's block.
		boxY = topY - this.m_spokenBlockSizes[this.m_firstSpokenLine].y + this.m_spokenLineRects[this.m_firstSpokenLine].y;
		boxHeight = this.m_spokenBlockSizes[this.m_firstSpokenLine].y;
		if (this.currentObject == null)
		{
			G.gameReference.GetFont().DrawText(G.gameReference.subtitleColor, ref lines, ref positions, boxX, boxWidth, boxY, boxHeight, 1f);
		}
		else
		{
			G.gameReference.GetFont().DrawText(this.currentObject.speakingColor, ref lines, ref positions, boxX, boxWidth, boxY, boxHeight, 1f);
		}
	}
}
