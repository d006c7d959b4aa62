/*
 * Polls Unity mouse and touch input once per Update and turns it into game actions. Update picks
 * touch or mouse mode and tracks press state against the game's elapsed time. It converts the
 * pointer to screen-area and scene-view coordinates, publishes them on the game reference, then
 * sends a fresh press to ProcessUserInput or a right click to OnAltAction. ProcessUserInput routes
 * a press in priority order: cinematic, game menu, dialog, inventory bar, then scene labels,
 * objects, doors and plain walking. Actions that need the player to walk first are queued as a
 * Message passed to WalkTo; CallUseEvent does this for using a held item.
 */
using UnityEngine;

public class InputManager
{
	/// <summary>
	/// Pointer in scene view coordinates; screenX and screenY hold it in screen-area coordinates,
	/// and all four are -65535 when touch mode has no touch.
	/// </summary>
	public int x;
	public int y;
	public int screenX;
	public int screenY;

	/// <summary>
	/// Press latch and its start time; in mouse mode a release counts only 0.1 s after the press.
	/// </summary>
	public bool m_isLeftDown;
	public float m_isLeftDownTime;
	/// <summary>
	/// Throttles drag-scrolling of the inventory bar to once per 0.5 s.
	/// </summary>
	public float m_lastInventoryScrollTime;

	/// <summary>
	/// Time the second finger arrived, or 0 with fewer than two touches, so isTouchSecond is true
	/// only on the first frame of a two-finger touch.
	/// </summary>
	public float m_isSecondDownTime;

	public bool m_isRightDown;
	public float m_isRightDownTime;

	public bool m_isMiddleDown;
	public float m_isMiddleDownTime;

	/// <summary>
	/// Door the player was last sent walking to; any other handled action clears it.
	/// </summary>
	public SceneDoor m_approachingDoor;

	public InputManager()
	{
	}
	
	public void Update()
	{
		bool isTouchDown = false;
		bool isTouchMove = false;
		bool isTouchSecond = false;

		bool isLeftButtonPressed = false;
		bool isRightButtonPressed = false;
		bool isMiddleButtonPressed = false;

		bool callExtraAction = false;

		bool isShortcutActivated = false;

		// When touch and mouse are both present or both absent, the last used input decides: any
		// mouse button leaves touch mode and any touch enters it.
		if (G.m_hasTouch == G.m_hasMouse)
		{
			if (G.m_isTouchMode)
			{
				if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
					G.m_isTouchMode = false;
			}
			else if (Input.touchCount > 0)
				G.m_isTouchMode = true;
		}

		// mouse left button
		if (!G.m_isTouchMode)
		{
			bool isDown = Input.GetMouseButton(0);

			// isLeftButtonPressed is set only on the frame the button goes down; a release within
			// 0.1 s of the press is ignored and rechecked on the next frame.
			if (m_isLeftDown)
			{
				if (!isDown && (G.gameReference.elapsedTime - m_isLeftDownTime) > 0.1f)
				{
					m_isLeftDown = false;
					m_isLeftDownTime = 0;
				}
			}
			else if (isDown)
			{
				m_isLeftDown = true;
				m_isLeftDownTime = G.gameReference.elapsedTime;
				isLeftButtonPressed = true;
			}

			// Developer shortcut for an active dialog with a speaker: holding Z advances text
			// every frame, while X advances once per key press.
			if (G.gameReference.isDeveloperMode)
			{
				if (G.gameReference.menuDialog.IsActive())
				{
					if (G.gameReference.menuDialog.speaker != null)
					{
						if (Input.GetKey(KeyCode.Z) || Input.GetKeyDown(KeyCode.X))
						{
							isShortcutActivated = true;
						}
					}
				}
			}
		}
		else
		{
			// Four or more touches open the menu and end the update before the pointer coordinates
			// are refreshed.
			if (Input.touchCount >= 4)
			{
				G.gameReference.OpenMenu(true);
				return;
			}

			if (G.gameReference.isDeveloperMode)
			{
				if (G.gameReference.menuDialog.IsActive())
				{
					if (G.gameReference.menuDialog.speaker != null)
					{
						if (Input.touchCount == 3)
						{
							isShortcutActivated = true;
						}
					}
				}
			}

			// A second finger raises isTouchSecond once, and only again after the touch count
			// drops back to one.
			if (Input.touchCount > 1)
			{
				if (m_isSecondDownTime == 0)
				{
					isTouchSecond = true;
					m_isSecondDownTime = G.gameReference.elapsedTime;
				}
			}
			else
				m_isSecondDownTime = 0;

			if (Input.touchCount > 0)
			{
				// Only the first touch is tracked.
				Touch touch = Input.GetTouch(0);

				switch (touch.phase)
				{
				// Lifting the finger is what counts as a click in touch mode; Began and Moved only
				// raise isTouchDown or isTouchMove.
				case TouchPhase.Ended:
					isLeftButtonPressed = true;
					m_isLeftDown = false;
					m_isLeftDownTime = 0;
					break;
				case TouchPhase.Began:
				case TouchPhase.Stationary:
				case TouchPhase.Moved:
					if (touch.phase == TouchPhase.Began)
						isTouchDown = true;
					else if (touch.phase == TouchPhase.Moved)
						isTouchMove = true;

					if (!m_isLeftDown)
					{
						m_isLeftDown = true;
						m_isLeftDownTime = G.gameReference.elapsedTime;
					}
					break;
				default:
					// Any other phase, such as Canceled, clears the latch without a click.
					m_isLeftDown = false;
					m_isLeftDownTime = 0;
					break;
				}
			}
			else
			{
				m_isLeftDown = false;
				m_isLeftDownTime = 0;
			}
		}

		// mouse right button
		if (!G.m_isTouchMode)
		{
			bool isDown = Input.GetMouseButton(1);

			if (m_isRightDown)	// released
			{
				if (!isDown && (G.gameReference.elapsedTime - m_isRightDownTime) > 0.1f)
				{
					m_isRightDown = false;
					m_isRightDownTime = 0;
				}
			}
			else if (isDown)	// pressed
			{
				m_isRightDown = true;
				m_isRightDownTime = G.gameReference.elapsedTime;
				isRightButtonPressed = true;
			}
		}

		// mouse middle button
		if (!G.m_isTouchMode)
		{
			bool isDown = Input.GetMouseButton(2);

			if (m_isMiddleDown)	// released
			{
				if (!isDown && (G.gameReference.elapsedTime - m_isMiddleDownTime) > 0.1f)
				{
					m_isMiddleDown = false;
					m_isMiddleDownTime = 0;
				}
			}
			else if (isDown)
			{
				m_isMiddleDown = true;
				m_isMiddleDownTime = G.gameReference.elapsedTime;
				isMiddleButtonPressed = true;
			}
		}

		Scene currentScene = G.gameReference.GetCurrentScene();

		if (!G.m_isTouchMode)
		{
			// Unity mouse coordinates start at the bottom, so y is flipped; with a 1920-wide
			// screen view and a 1280-wide screen area, mouse x 960 gives screenX 640.
			screenX = (int)(Input.mousePosition.x / G.screenView.width * G.gameReference.screenArea.width);
			screenY = G.gameReference.screenArea.height - (int)(Input.mousePosition.y / G.screenView.height * G.gameReference.screenArea.height);

			if (currentScene == null)
			{
				x = screenX;
				y = screenY;
			}
			else
			{
				// Screen to document to view conversion gives the scene view coordinates used for
				// hit-testing.
				x = currentScene.DocToViewX(currentScene.ScreenToDocX(screenX));
				y = currentScene.DocToViewY(currentScene.ScreenToDocY(screenY));
			}
		}
		else if (Input.touchCount > 0)
		{
			screenX = (int)(Input.touches[0].position.x / G.screenView.width * G.gameReference.screenArea.width);
			screenY = G.gameReference.screenArea.height - (int)(Input.touches[0].position.y / G.screenView.height * G.gameReference.screenArea.height);

			if (currentScene == null)
			{
				x = screenX;
				y = screenY;
			}
			else
			{
				x = currentScene.DocToViewX(currentScene.ScreenToDocX(screenX));
				y = currentScene.DocToViewY(currentScene.ScreenToDocY(screenY));
			}
		}
		else
		{
			// Parks the pointer far outside the screen area when there is no touch.
			screenX = -65535;
			screenY = -65535;

			x = screenX;
			y = screenY;
		}

		// update mouse cursor
		G.gameReference.pointerX = screenX;
		G.gameReference.pointerY = screenY;
		G.gameReference.pointerSceneX = x;
		G.gameReference.pointerSceneY = y;
		// The cursor and any held item's icons are centred on the pointer at inventory-cell size.
		G.gameReference.cursorSprite.Set(screenX - G.gameReference.inventoryCellWidth / 2, screenY - G.gameReference.inventoryCellHeight / 2, G.gameReference.inventoryCellWidth, G.gameReference.inventoryCellHeight);
		if (G.gameReference.heldObject != null)
		{
			G.gameReference.heldObject.icon.Set(screenX - G.gameReference.inventoryCellWidth / 2, screenY - G.gameReference.inventoryCellHeight / 2, G.gameReference.inventoryCellWidth, G.gameReference.inventoryCellHeight);

			if (G.gameReference.heldObject.secondIcon != null)
				G.gameReference.heldObject.secondIcon.Set(screenX - G.gameReference.inventoryCellWidth / 2, screenY - G.gameReference.inventoryCellHeight / 2, G.gameReference.inventoryCellWidth, G.gameReference.inventoryCellHeight);
		}

		// A right click is handled only when no left, middle or touch event occurred in the same
		// frame.
		if (isLeftButtonPressed || isTouchDown || isTouchMove || isTouchSecond || isMiddleButtonPressed)
		{
			ProcessUserInput(isTouchDown, isTouchMove, isTouchSecond, isMiddleButtonPressed, callExtraAction);
		}
		else if (isRightButtonPressed)
		{
			OnAltAction();
		}

		// Runs after input processing and resets the dialog's scrolling choice to -1.
		if (isShortcutActivated)
		{
			G.gameReference.menuDialog.speaker.AdvanceText();
			G.gameReference.menuDialog.scrollingChoice = -1;
		}
	}

	void ProcessUserInput(bool isTouchDown, bool isTouchMove, bool isTouchSecond, bool callExtraAction, bool isShortcutActivated)
	{
		// Touch down, drag and second touch are not full clicks; each handler below acts on them
		// only where it checks for them.
		bool toIgnore = isTouchDown || isTouchMove || isTouchSecond;

		// Handlers run in priority order and each returns once it has taken the input.
		if (G.gameReference.m_pause)
			return;
		if (G.gameReference.cinematicPlayer.IsActive())
		{
			// A cinematic ends only on a full click, when it allows skipping and skipping is not
			// blocked.
			if (!toIgnore && !G.gameReference.IsSkipBlocked() && G.gameReference.cinematicPlayer.m_cinematic.m_canSkip)
				G.gameReference.cinematicPlayer.Finish();
			
			return;
		}

		if (G.gameReference.menuGame.IsOpen())
		{
			if (!toIgnore)
				G.gameReference.menuGame.ProcessUserInput(screenX, screenY);
			
			return;
		}
		
		if (G.gameReference.menuDialog.IsActive())
		{
			if (!toIgnore)
				G.gameReference.menuDialog.ProcessUserInput(screenX, screenY);
			
			return;
		}

		if (!G.gameReference.IsInputEnabled())
			return;

		Scene currentScene = G.gameReference.GetCurrentScene();
		if (currentScene == null)
			return;
		
		Player currentActivePlayer = G.gameReference.getActivePlayer();
		
		if (currentActivePlayer == null || currentActivePlayer.m_sceneObj == null)
			return;

		// toggle inventory item bar with a second touch
		if (isTouchSecond)
		{
			// A second touch only toggles the bar while an item is held, but it is consumed either
			// way.
			if (G.gameReference.heldObject != null) {
				G.gameReference.isInventoryItemBarVisible = !G.gameReference.isInventoryItemBarVisible;
			}
			
			return;
		}

		// try to get inventory item bar
		if (!G.gameReference.isInventoryDisabled && screenY < G.gameReference.inventoryCellHeight
		    && G.gameReference.inventoryCells[G.gameReference.inventoryCells.Length-1].Contains(screenX, screenY))
		{
			// The last inventory cell, in the top strip, toggles the bar on a click; dragging over
			// it while holding an item hides the bar.
			if (!toIgnore)
				G.gameReference.isInventoryItemBarVisible = !G.gameReference.isInventoryItemBarVisible;
			else if (isTouchMove && G.gameReference.heldObject != null)
			{
				G.gameReference.isInventoryItemBarVisible = false;
			}
				
			return;
		}

		// In touch mode, dragging a held item over the visible bar's bottom strip scrolls it
		// through the first cell or cell itemCellCount + 1, at most once per 0.5 s.
		if (G.m_isTouchMode && isTouchMove && G.gameReference.heldObject != null
		    && screenY > (G.gameReference.screenArea.height - G.gameReference.inventoryCellHeight)
		    && (G.gameReference.isInventoryItemBarVisible) && G.gameReference.elapsedTime - m_lastInventoryScrollTime > 0.5f)
		{
			if (G.gameReference.inventoryCells[0].Contains(screenX, screenY))
			{
				currentActivePlayer.m_itemScroll--;
				currentActivePlayer.ClampItemScroll();
				m_lastInventoryScrollTime = G.gameReference.elapsedTime;
				return;
			}
			else if (G.gameReference.inventoryCells[G.gameReference.itemCellCount+1].Contains(screenX, screenY))
			{
				currentActivePlayer.m_itemScroll++;
				currentActivePlayer.ClampItemScroll();
				m_lastInventoryScrollTime = G.gameReference.elapsedTime;
				return;
			}
		}

		// Any other drag does nothing.
		if (isTouchMove)
			return;

		// Clicks in the bottom strip while the bar is visible never reach the scene.
		if (screenY > (G.gameReference.screenArea.height - G.gameReference.inventoryCellHeight) && G.gameReference.isInventoryItemBarVisible)
		{					
			Obj inventoryObj = currentActivePlayer.GetItemAt(screenX, screenY);
			
			if (inventoryObj != null)
			{
				// With empty hands the item is picked up, even on touch down; its icons are
				// zero-sized until Update repositions them on the next frame.
				if (G.gameReference.heldObject == null)
				{
					G.gameReference.heldObject = inventoryObj;

					G.gameReference.heldObject.icon.Set(0, 0, 0, 0);
					if (G.gameReference.heldObject.secondIcon != null)
						G.gameReference.heldObject.secondIcon.Set(0, 0, 0, 0);
				}
				else if (!toIgnore && inventoryObj != G.gameReference.heldObject)
				{
					G.gameReference.isInventoryItemBarVisible = false;
					CallUseEvent(currentActivePlayer, G.gameReference.heldObject, inventoryObj, null, null, true, null);
				}
				
				return;
			}
			else if (isTouchDown)
				return;
			
			// Clicking a player switches to that player, or uses the held item on that player's
			// object.
			Player player = G.gameReference.FindPlayerAt(screenX, screenY);
			
			if (player != null)
			{
				if (G.gameReference.heldObject == null)
					G.gameReference.SetActivePlayer(player.identifier);
				else if (player.currentObject != null)
					CallUseEvent(currentActivePlayer, G.gameReference.heldObject, player.currentObject, null, null, false, null);
				
				return;
			}
			else if (G.gameReference.inventoryCells[G.gameReference.inventoryCells.Length-2].Contains(screenX, screenY))
			{
				G.gameReference.heldObject = null;
				G.gameReference.isInventoryItemBarVisible = false;
				G.gameReference.menuGame.Open(MenuGame.ID_MAIN, false, G.gameReference.isSaveDisabled, false);	// opens the main menu
			}
			else if (G.gameReference.inventoryCells[0].Contains(screenX, screenY))
			{
				if (G.m_isTouchMode)
					G.gameReference.heldObject = null;
				currentActivePlayer.m_itemScroll--;
				currentActivePlayer.ClampItemScroll();
				return;
			}
			else if (G.gameReference.inventoryCells[G.gameReference.itemCellCount + 1].Contains(screenX, screenY))
			{
				if (G.m_isTouchMode)
					G.gameReference.heldObject = null;
				currentActivePlayer.m_itemScroll++;
				currentActivePlayer.ClampItemScroll();
				return;
			}
			else if (G.m_isTouchMode)
			{
				// touch to drop item
				for (int i = 0; i < G.gameReference.itemCellCount; ++i)
				{
					// In touch mode, tapping an item cell with no item drops the held item.
					if (G.gameReference.inventoryCells[i + 1].Contains(screenX, screenY))
					{
						G.gameReference.heldObject = null;
						break;
					}
				}
			}
			
			return;
		}

		// Outside the bar, touch down does nothing; the later release is what acts.
		if (isTouchDown)
			return;

		// close inventory item bar
		G.gameReference.isInventoryItemBarVisible = false;
		
		// check if label
		SceneLabel labelTrg = currentScene.FindLabelAt(x, y, true);
		
		// check if object
		SceneObj objTrg = null;
		SubObj subObjTrg = null;

		// A label found by the first lookup is checked before objects; the second lookup after the
		// object checks finds the remaining labels.
		if (labelTrg == null)
		{
			// The flag passed to FindObjAt is whether the hands are empty.
			objTrg = currentScene.FindObjAt(x, y, G.gameReference.heldObject == null);
			if (objTrg != null)
			{
				subObjTrg = currentScene.FindSubObjAt(objTrg, x, y);

				// Clicking the active player's own object only acts while an item is held;
				// otherwise the click falls through to labels, doors and walking.
				if (objTrg == currentActivePlayer.m_sceneObj)
				{
					if (G.gameReference.heldObject != null)
					{
						CallUseEvent(currentActivePlayer, G.gameReference.heldObject, objTrg.currentObject, objTrg, subObjTrg, false, null);
						m_approachingDoor = null;
						return;
					}
				}
				else
				{
					if (G.gameReference.heldObject == null)
					{
						// With no cell the select event fires at once; otherwise the player walks
						// to the cell and a type 1 message carries the action to arrival.
						SceneCell cell = currentActivePlayer.m_sceneObj.FindCellFor(objTrg.currentObject);
						if (cell == null)
						{
							currentActivePlayer.m_sceneObj.CancelWalk(false);
							G.gameReference.FireSelectEvent(objTrg.currentObject, subObjTrg);
						}
						else
						{
							Message m = new Message();
							m.m_type = 1;
							m.m_player = currentActivePlayer;
							m.m_sceneObj = objTrg;
							m.m_subObj = subObjTrg;
							// The animation and facing are applied only when the cell has no box
							// or its box is done.
							if (cell.objectBox == 0 || G.gameReference.IsBoxDone(cell.objectBox) == true)
							{
								m.m_anim = currentActivePlayer.currentObject.FindAnim(cell.objectAnim);
								m.m_direction = cell.objectDir;
							}
							// Every queued message in this file sets the trigger frame and state
							// to these same values.
							m.m_triggerFrame = -2;
							m.m_state = 1;
							currentActivePlayer.m_sceneObj.WalkTo(cell.GetX(), cell.GetY(), m, true);
						}
					}
					else
					{
						CallUseEvent(currentActivePlayer, G.gameReference.heldObject, objTrg.currentObject, objTrg, subObjTrg, false, null);
					}
					
					m_approachingDoor = null;
					return;
				}
			}
		}
		
		if (labelTrg == null)
			labelTrg = currentScene.FindLabelAt(x, y, false);
		
		if (labelTrg != null)
		{
			if (G.gameReference.heldObject == null)
			{
				// Same walk-or-act choice as for objects, with message type 5.
				SceneCell cell = currentActivePlayer.m_sceneObj.FindCellFor(labelTrg);
				
				if (cell == null)
				{
					currentActivePlayer.m_sceneObj.CancelWalk(false);
					currentScene.RunLabelEvent(labelTrg);
				}
				else
				{
					Message m = new Message();
					m.m_player = currentActivePlayer;
					m.m_type = 5;
					m.m_label = labelTrg;
					if (cell.labelBox == 0 || G.gameReference.IsBoxDone(cell.labelBox) == true)
					{
						m.m_anim = currentActivePlayer.currentObject.FindAnim(cell.labelAnim);
						m.m_direction = cell.labelDir;
					}
					m.m_triggerFrame = -2;
					m.m_state = 1;
					currentActivePlayer.m_sceneObj.WalkTo(cell.GetX(), cell.GetY(), m, true);
				}
			}
			else
			{
				CallUseEvent(currentActivePlayer, G.gameReference.heldObject, null, null, null, false, labelTrg);
			}
			
			m_approachingDoor = null;
			return;
		}
		else if (G.gameReference.heldObject != null)
		{
			// Clicking nothing with a held item just drops it.
			G.gameReference.heldObject = null;
			
			m_approachingDoor = null;
			return;
		}
		
		//cursor at door or empty cell
		SceneDoor door = currentScene.FindDoorAt(x, y);
					
		if (door != null)
		{
			SceneCell	cell = currentActivePlayer.m_sceneObj.FindCellFor(door);
			// The door event runs at once when there is no cell, or when the shortcut flag is set
			// together with either the extra-action flag or a walk already heading to this door.
			if (cell == null || (isShortcutActivated && (callExtraAction || m_approachingDoor == door)))
			{
				currentActivePlayer.m_sceneObj.CancelWalk(false);
				currentScene.RunDoorEvent(door);
			}
			else
			{
				Message m = new Message();
				m.m_player = currentActivePlayer;
				m.m_type = 6;
				m.m_door = door;
				Debug.Log("message = " + door.caption.GetLines()[0]);
				if (0 == cell.doorBox || G.gameReference.IsBoxDone(cell.doorBox) == true)
				{
					m.m_anim = currentActivePlayer.currentObject.FindAnim(cell.doorAnim);
					m.m_direction = cell.doorDir;
				}
				m.m_triggerFrame = -2;
				m.m_state = 1;
				currentActivePlayer.m_sceneObj.WalkTo(cell.GetX(), cell.GetY(), m, true);
				// Remembered so a repeat click on the same door can be recognised.
				m_approachingDoor = door;
				return;
			}
		}
		else
		{
			// A click on empty space runs click events at the document point and walks there with
			// no message.
			Point canTarget = new Point(x, y);
			currentScene.ViewToDoc(ref canTarget);			
			currentScene.RunClickEvents(canTarget.x, canTarget.y);
			currentActivePlayer.m_sceneObj.WalkTo(canTarget.x, canTarget.y, null, true);
		}
		
		m_approachingDoor = null;
		
		return;
	}

	void OnAltAction()
	{
		// A right click closes an open choice list when no choice is required, and otherwise
		// toggles the inventory bar if input and the inventory are enabled.
		if (G.gameReference.menuDialog.IsActive() && G.gameReference.menuDialog.showingChoices)
		{
			if (!G.gameReference.menuDialog.choiceRequired)
				G.gameReference.menuDialog.Quit();
			
			return;
		}

		if (!G.gameReference.IsInputEnabled())
			return;
		
		if (!G.gameReference.isInventoryDisabled)
			G.gameReference.isInventoryItemBarVisible = !G.gameReference.isInventoryItemBarVisible;
	}

	void CallUseEvent(Player player, Obj objCursor, Obj objTrg, SceneObj sceneObjTrg, SubObj subObjTrg, bool twice, SceneLabel labelTrg)
	{
		SceneCell cell = null;
		// An object target takes precedence; the label is used only when objTrg is null.
		if (objTrg != null)
			cell = player.m_sceneObj.FindUseCell(objTrg, objCursor);
		else
			cell = player.m_sceneObj.FindUseCell(labelTrg, objCursor);
		
		// With no use cell the held item is dropped and the use fires immediately, as an object
		// use or as a label use in the current scene.
		if (cell == null)
		{
			player.m_sceneObj.CancelWalk(false);
			G.gameReference.heldObject = null;
			
			if (objTrg != null)
				G.gameReference.FireUseEvent(objCursor, objTrg, subObjTrg, twice);
			else
			{
				Scene currentScene = G.gameReference.GetCurrentScene();
				if (currentScene != null)
					currentScene.RunUseLabelEvent(objCursor, labelTrg);
			}
		}
		else
		{
			Message m = new Message();
			// Type 3 for an object target and 4 for a label; the message carries both items and
			// the twice flag for use on arrival.
			m.m_type = (objTrg != null ? 3 : 4);
			m.m_player = player;
			m.m_sceneObj = sceneObjTrg;
			m.m_subObj = subObjTrg;
			m.m_objA = objCursor;
			m.m_objB = objTrg;
			m.m_label = labelTrg;
			m.m_twice = twice;
			
			// The held item is dropped before the walk starts, so it is no longer held while the
			// player walks.
			G.gameReference.heldObject = null;
			
			if (objTrg == null)
			{
				if (cell.useLabelBox == 0 || G.gameReference.IsBoxDone(cell.useLabelBox) == true)
				{
					m.m_anim = player.currentObject.FindAnim(cell.useLabelAnim);
					m.m_direction = cell.useLabelDir;
				}
			}
			else
			{
				if (cell.useBox == 0 || G.gameReference.IsBoxDone(cell.useBox) == true)
				{
					m.m_anim = player.currentObject.FindAnim(cell.useAnim);
					m.m_direction = cell.useDir;
				}
			}
			
			m.m_triggerFrame = -2;
			m.m_state = 1;
			
			player.m_sceneObj.WalkTo(cell.GetX(), cell.GetY(), m, true);
		}
	}
}
