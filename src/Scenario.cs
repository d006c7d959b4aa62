/*
 * Loads a graph of scenario boxes from an asset, links each box to its parents and children by id,
 * and advances them through started, done and finished states. ReadBoxes must run first; it ends
 * by calling Reset, which seeds the active stack with the first box. Update then drains that
 * stack, starting boxes whose parents allow it and queueing their children. Succeed marks puzzle
 * boxes done from gameplay, and Save and Load write and restore progress. Box holds each node's
 * state, computes its depth from its dotted path, and in SetDone may advance the last unlocked
 * chapter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Scenario {

	public Box[] m_boxes;

	//------------------------------------------------------------------

	public List<Box> m_stack = new List<Box>();

	//==================================================================

	// Scenario

	//==================================================================

	public Scenario() {}
	
	//------------------------------------------------------------------

	public void ReadBoxes(Asset asset) {
		// Each record is read in a fixed order: type, id, cinematic strings for cinematic boxes,
		// the start and end scripts, path, parent ids, child ids and the done-at-start byte. In
		// developer mode a destiny choice id follows. The asset must match this layout exactly.
		m_boxes = new Box[ asset.ReadDataInt32() ];

		for(int i = 0; i < m_boxes.Length; ++i) {
			m_boxes[i] = new Box();
			
			m_boxes[i].m_type = (Box.TYPE)asset.ReadDataInt16();
			m_boxes[i].m_id = asset.ReadDataInt32();

			if(m_boxes[i].m_type == Box.TYPE.CINEMATIC) {
				m_boxes[i].m_cinematicName = asset.ReadDataString();
				m_boxes[i].m_cinematicData = asset.ReadDataString();

			} else {
				// Boxes that are not cinematic get empty strings, so their cinematic fields are
				// never null.
				m_boxes[i].m_cinematicName = string.Empty;
				m_boxes[i].m_cinematicData = string.Empty;
			}

			m_boxes[i].m_scriptStart = asset.ReadScript();
			m_boxes[i].m_scriptStart.m_box = m_boxes[i];

			m_boxes[i].m_scriptEnd = asset.ReadScript();
			m_boxes[i].m_scriptEnd.m_box = m_boxes[i];

			m_boxes[i].m_path = asset.ReadDataString();

			// The parent and child counts are single bytes, so a box has at most 255 of each.
			m_boxes[i].m_parentIds = new int[asset.ReadDataByte()];
			m_boxes[i].m_parents = new Box[m_boxes[i].m_parentIds.Length];
			for(int j = 0; j < m_boxes[i].m_parentIds.Length; ++j) {
				m_boxes[i].m_parentIds[j] = asset.ReadDataInt32();
			}

			m_boxes[i].m_childIds = new int[asset.ReadDataByte()];
			m_boxes[i].m_children = new Box[m_boxes[i].m_childIds.Length];
			// This shares the same array as m_children, so resolving children below fills the
			// defaults too. Save and Reset rely on reference equality with this array to tell
			// whether the children were overridden.
			m_boxes[i].m_defaultChildren = m_boxes[i].m_children;
			for(int j = 0; j < m_boxes[i].m_childIds.Length; ++j) {
				m_boxes[i].m_childIds[j] = asset.ReadDataInt32();
			}
			
			m_boxes[i].m_doneAtStart = asset.ReadDataByte() != 0;
			
			// Outside developer mode this field is never read and stays 0.
			if(G.gameReference.isDeveloperMode) {
				m_boxes[i].m_idDestinyChoice = asset.ReadDataInt32();
			}
		}

		// Links are resolved in a second pass, once every box exists, because an id may refer to a
		// later box. An unknown id leaves a null entry.
		for(int i = 0; i < m_boxes.Length; ++i) {
			for(int j = 0; j < m_boxes[i].m_parents.Length; ++j) {
				m_boxes[i].m_parents[j] = FindBox(m_boxes[i].m_parentIds[j]);
			}
			for(int k = 0; k < m_boxes[i].m_children.Length; ++k) {
				m_boxes[i].m_children[k] = FindBox(m_boxes[i].m_childIds[k]);
			}

			// The id arrays are dropped after linking, so the links cannot be rebuilt later.
			m_boxes[i].m_parentIds = null;
			m_boxes[i].m_childIds = null;
		}

		Reset();
	}

	//------------------------------------------------------------------
	
	public void Reset() {

		for(int i = 0; i < m_boxes.Length; ++i) {
			// This drops any single-child override that Load installed.
			m_boxes[i].m_children = m_boxes[i].m_defaultChildren;
			m_boxes[i].m_done = m_boxes[i].m_doneAtStart;

			m_boxes[i].m_started = false;
			m_boxes[i].m_finished = false;
			m_boxes[i].m_succeeded = false;
		}

		// The first box is the root. It is forced to started and done and becomes the only stack
		// entry, so at least one box must exist.
		m_boxes[0].m_started = true;
		m_boxes[0].SetDone();
		m_stack.Clear();
		m_stack.Add(m_boxes[0]);
		
		// Sentences tied to boxes that are already done are made visible, in the same way Succeed
		// does for a newly solved puzzle.
		for(int i = 0; i < m_boxes.Length; ++i) {
			if(m_boxes[i].m_done) {
				for(int j = 0; j < G.gameReference.allSentences.Count; ++j) {
					Sentence dialog = G.gameReference.allSentences[j];
		
					if(dialog.m_onSuccess == m_boxes[i].m_id && dialog.m_dialog.CanShow(dialog.m_id)) {
						dialog.m_visible = true;
					}
				}
			}
		}
	}
	
	//------------------------------------------------------------------
	
	public void Save(Stream stream) {
		for(int i = 0; i < m_boxes.Length; ++i) {
			// Only overridden children are saved, and only the first child's id, because Load
			// rebuilds the override as a one-element array.
			if(m_boxes[i].m_children == m_boxes[i].m_defaultChildren) {
				G.WriteByteBool(stream, false);
			
			} else {
				G.WriteByteBool(stream, true);
				G.WriteFourBytes(stream, m_boxes[i].m_children[0].m_id);
			}
			
			G.WriteByteBool(stream, m_boxes[i].m_done);
			G.WriteByteBool(stream, m_boxes[i].m_started);
			G.WriteByteBool(stream, m_boxes[i].m_finished);
			G.WriteByteBool(stream, m_boxes[i].m_succeeded);
		}
		
		G.WriteFourBytes(stream, m_stack.Count);
		for(int i = 0; i < m_stack.Count; ++i) {
			G.WriteFourBytes(stream, m_stack[i].m_id);
		}
	}
	
	//------------------------------------------------------------------

	public void Load(Asset asset) {
		// The box array must have the same order as when the state was saved. A box whose flag is
		// false keeps its current children array.
		for(int i = 0; i < m_boxes.Length; ++i) {
			if(asset.ReadDataBool()) {
				m_boxes[i].m_children = new Box[1];
				m_boxes[i].m_children[0] = FindBox(asset.ReadDataInt32());
			}

			m_boxes[i].m_done = asset.ReadDataBool();
			m_boxes[i].m_started = asset.ReadDataBool();
			m_boxes[i].m_finished = asset.ReadDataBool();
			m_boxes[i].m_succeeded = asset.ReadDataBool();
		}
		
		m_stack.Clear();
		int number = asset.ReadDataInt32();
		for(int i = 0; i < number; ++i) {
			m_stack.Add(FindBox(asset.ReadDataInt32()));
		}
	}

	//------------------------------------------------------------------

	public void Update() {
		// Passes repeat until one queues nothing, so chains of boxes that finish at once advance
		// in a single Update. For example, if A finishes and queues STEP box B, the next pass
		// starts and finishes B and queues its child.
		List<Box> newStack = new List<Box>();
		
		do {
			newStack.Clear();

			for(int i = 0; i < m_stack.Count; ++i) {
				UpdateBox(m_stack[i], newStack);
			}

			// Finished boxes are removed after the pass so that UpdateBox never sees the list
			// shift under it. The i-- revisits the index that the removal shifted.
			for(int i = 0; i < m_stack.Count; ++i) {
				if(m_stack[i].m_finished) {
					m_stack.RemoveAt(i);
					i--;
				}
			}
			
			for(int i = 0; i < newStack.Count; ++i) {
				m_stack.Add(newStack[i]);
			}

		} while(newStack.Count > 0);
	}

	//------------------------------------------------------------------

	public void UpdateBox(Box box, List<Box> newStack) {
		// A parent deeper than this box counts only once it has finished and never blocks the
		// start. Every parent at the same depth or shallower must be finished. For example, a
		// depth-2 box with a finished depth-1 parent and an unfinished depth-3 parent starts with
		// boxesDone 1.
		if(!box.m_started) {
			int boxesDone = 0;
			for(int i = 0; i < box.m_parents.Length; ++i) {
				if(box.m_parents[i].GetDepth() > box.GetDepth()) {
					if(box.m_parents[i].m_finished) {
						boxesDone++;
					}
				
				} else {
					if(!box.m_parents[i].m_finished) {
						return;
					}
					boxesDone++;
				}
			}
			// A box with no counting parent never starts here. The root is started by Reset
			// instead.
			if(boxesDone == 0) {
				return;
			}
			
			box.m_scriptStart.Run();
			box.m_started = true;
			
			// START, STEP and END boxes complete at once. A cinematic plays unless it is already
			// done. Other types, such as PUZZLE through Succeed, must be marked done elsewhere.
			switch(box.m_type) {
			case Box.TYPE.START:
			case Box.TYPE.STEP:
			case Box.TYPE.END:
				box.SetDone();
				break;

			case Box.TYPE.CINEMATIC:
				if(!box.m_done) {
					G.gameReference.cinematicPlayer.Play(box);
				}
				break;
			}
		}
		
		if(!box.m_finished) {
			// An unfinished box that is not done stays on the stack and is checked again on the
			// next Update.
			if(!box.m_done) {
				return;
			}

			// Succeed has already run the end script for a solved puzzle, so it is not run twice.
			if(!box.m_succeeded) {
				box.m_scriptEnd.Run();
			}
			box.m_finished = true;

            // A destiny box with several children queues only one child: the box with
            // m_idDestinyChoice, or the first child when no box has that id.
            if (box.m_type == Box.TYPE.DESTINY && box.m_children.Length > 1)
            {
                Box childBox = G.gameReference.scenario.FindBox(box.m_idDestinyChoice);
                if(childBox == null){
                    childBox = box.m_children[0];
                }

                if (newStack.IndexOf(childBox) == -1)
                {
                    newStack.Add (childBox);
                }
            }
            else
            {
                // Otherwise every child is queued, without duplicates within this pass.
                for (int i = 0; i < box.m_children.Length; ++i)
                {
                    Box childBox = box.m_children[i];
                
                    if (newStack.IndexOf (childBox) == -1)
                    {
                        newStack.Add (childBox);
                    }
                }
            }

			// An END box with no children ends the game and opens the credits menu.
			if(box.m_type == Box.TYPE.END && box.m_children.Length == 0){
				Debug.Log("In the End");
				
				G.gameReference.isInventoryItemBarVisible = false;
				G.gameReference.GoToScene(string.Empty, true, false);
				G.gameReference.isGameOver = true;
				
				G.gameReference.menuGame.Open(MenuGame.ID_CREDITS, false, true, false);
			}
		}
	}
	
	//------------------------------------------------------------------
	
	public Box FindBox(int id) {
		// This is a linear search that returns the first match, or null.
		for(int i = 0; i < m_boxes.Length; ++i) {
			if(m_boxes[i].m_id == id) {
				return m_boxes[i];
			}
		}
		return null;
	}
	
	//------------------------------------------------------------------
	
	public bool Succeed(int id) {
		if(id == 0) {
			return false;
		}
		Box puzzleBox = FindBox(id);
		if(puzzleBox == null || puzzleBox.m_type != Box.TYPE.PUZZLE) {
			return false;
		}
		// The error lists the parents that are not done, each followed by a comma, for example
		// "#12/5,7,".
		if(!puzzleBox.m_started) {
		
			string notDoneBoxes = string.Empty;
			for(int i = 0; i < puzzleBox.m_parents.Length; ++i) {
				if(!puzzleBox.m_parents[i].m_done) {
					notDoneBoxes += puzzleBox.m_parents[i].m_id.ToString() + ",";
				}
			}
		
			string str = "success failed (box not started) #" + puzzleBox.m_id + "/" + notDoneBoxes;
			G.WriteOutError(str);
			G.gameReference.Log(str);
			return false;
		}
		
		G.gameReference.Log("success ok #" + puzzleBox.m_id);
		
		// A puzzle that is already done returns true without showing sentences or running its end
		// script again.
		if(puzzleBox.m_done) {
			return true;
		}
		
		puzzleBox.SetDone();

		for(int i = 0; i < G.gameReference.allSentences.Count; ++i) {
			Sentence dialog = G.gameReference.allSentences[i];

			if(dialog.m_onSuccess == id && dialog.m_dialog.CanShow(dialog.m_id)) {
				dialog.m_visible = true;
			}
		}
		
		// This flag stops UpdateBox from running the end script again when the box finishes.
		puzzleBox.m_succeeded = true;
		puzzleBox.m_scriptEnd.Run();
		return true;
	}
}

//■--------------------------------------------------------------------------------------

public class Box {

	/// <summary>
	/// The asset's 16-bit type is cast straight to this enum, so these values must match the data.
	/// CINEMATIC is 259, out of declaration order.
	/// </summary>
	public enum TYPE {
		PUZZLE = 256,
		START = 257,
		STEP = 258,
		END = 260,
		CINEMATIC = 259,
        DESTINY = 261
	}

	public TYPE m_type;
	
	//------------------------------------------------------------------

	public int m_id;

	//------------------------------------------------------------------

	public string m_cinematicName;
	public string m_cinematicData;

	//------------------------------------------------------------------

	public Script m_scriptStart;
	public Script m_scriptEnd;
	public bool m_succeeded;
	
	//------------------------------------------------------------------

	public int[] m_parentIds;
	public int[] m_childIds;

	//------------------------------------------------------------------

	public Box[] m_parents;
	public Box[] m_children;
	
	//------------------------------------------------------------------
	
	public string m_path;
    public int m_idDestinyChoice;
	
	//------------------------------------------------------------------

	public bool m_doneAtStart;
	public Box[] m_defaultChildren;
	
	//------------------------------------------------------------------
	
	public bool m_done;

	//------------------------------------------------------------------

	public bool m_started;
	public bool m_finished;

	//==================================================================

	// Box

	//==================================================================

	public Box() {}

	//------------------------------------------------------------------
	
	public int GetDepth() {
		// Depth is one plus the number of dots, so "1.4.2" gives 3 and an empty path gives 1.
		int number = 1;
		for(int i = 0; i < m_path.Length; ++i) {
			if(m_path[i] == '.') {
				number++;
			}
		}
		return number;
	}
	
	//------------------------------------------------------------------
	
	public bool HasChildDoneAtStart() {
		// This reports whether any current child, override included, is flagged done-at-start.
		for(int i = 0; i < m_children.Length; ++i) {
			if(m_children[i].m_doneAtStart) {
				return true;
			}
		}
		return false;
	}

	//------------------------------------------------------------------

	public void SetDone() {
		// Only the first call has any effect, so the chapter check runs once per box until Reset
		// clears m_done.
		if(m_done) {
			return;
		}
		m_done = true;
		
		//if this box is in memory for the current newgame alternative
		int newgame_alternative = G.gameReference.m_lastUnlockedChapter;
		// Later chapters whose box id equals this box's id are scanned, and the highest match
		// wins. For example, with last unlocked 1 and chapterBoxIds[3] equal to m_id, it becomes 3
		// and the options are written.
		for(int i = newgame_alternative + 1; i < G.gameReference.chapterCount; ++i) {
			if(G.gameReference.chapterBoxIds[i] == m_id) {
				newgame_alternative = i;
			}
		}
		
		//update the current newgame alternative
		if(newgame_alternative != G.gameReference.m_lastUnlockedChapter) {
			G.gameReference.m_lastUnlockedChapter = newgame_alternative;
			G.gameReference.writeOutOptions();
		}
	}
}
