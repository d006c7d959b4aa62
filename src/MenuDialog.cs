/*
 * Runs an in-game conversation over a tree of Sentence nodes, alternating between a speaker saying
 * a line and the player's visible replies shown as clickable text lines. Next is the core step: it
 * finishes the current sentence (marks it said, reveals linked sentences, runs its script, closes
 * branches, jumps or quits), picks the following one, then either calls Say or switches to choice
 * mode through BuildChoices. Update advances automatically once the speaker stops talking and
 * scrolls an over-wide hovered choice, ProcessUserInput handles clicks, and Draw paints the
 * choices over a black backdrop. A non-null dialog is the active flag, and Quit runs the dialog's
 * end script and clears all state.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuDialog : Menu
{
	private const int TEXT_OFFSET_X = 20;

	private const int TEXT_OFFSET_Y = 20;

	/// <summary>
	/// Next compares this value before and after a sentence script runs, and a changed value makes
	/// Next stop without touching the new state.
	/// </summary>
	public int dialogGeneration;

	public Dialog dialog;

	public SceneObj speaker;

	/// <summary>
	/// While choices are shown, this holds the parent whose children are the choices, not the
	/// chosen line.
	/// </summary>
	public Sentence currentSentence;

	public bool showingChoices;

	public bool choiceRequired;

	/// <summary>
	/// Index in choices of the line whose text is scrolling sideways, or -1 when none is.
	/// </summary>
	public int scrollingChoice;

	public float scrollOffset;

	/// <summary>
	/// Elapsed time of the last Next call; ProcessUserInput ignores clicks within 0.5 seconds of
	/// it.
	/// </summary>
	public float lastChangeTime;

	/// <summary>
	/// Text variant used by the next Say call; a clicked choice sets it, and Say's return value
	/// replaces it.
	/// </summary>
	public int variantIndex;

	public List<ChoiceRectangle> choices;

	public void Reset()
	{
		this.Quit();
		this.dialogGeneration = 0;
	}

	/// <summary>
	/// Returns at once when no dialog is active, so calling it twice runs the end script only once.
	/// </summary>
	public void Quit()
	{
		if (!this.IsActive())
		{
			return;
		}
		if (this.speaker != null)
		{
			this.speaker.StopTalking();
		}
		// The end script runs before the fields are cleared, so it still sees this dialog as
		// active.
		this.dialog.m_endScript.Run();
		this.dialog = null;
		this.speaker = null;
		this.currentSentence = null;
		this.showingChoices = false;
		this.choiceRequired = false;
		this.scrollingChoice = -1;
		this.scrollOffset = 0f;
		this.lastChangeTime = 0f;
		this.variantIndex = 0;
		Scene scene = G.gameReference.GetCurrentScene();
		if (scene != null)
		{
			scene.ScrollToPlayer();
		}
	}

	public bool IsActive()
	{
		return !(this.dialog == null);
	}

	/// <summary>
	/// Advances the conversation. With init true, the current sentence's finishing steps are
	/// skipped. sentence is the requested next node, or null to take the first child or the next
	/// available node. byUser true says the resulting sentence at once; false lets a player
	/// sentence open choice mode instead.
	/// </summary>
	public void Next(Sentence sentence, bool byUser, bool init)
	{
		if (!this.IsActive())
		{
			return;
		}
		this.lastChangeTime = G.gameReference.elapsedTime;
		if (!init)
		{
			this.currentSentence.m_said = true;
			if (this.currentSentence.m_idsToShow != null)
			{
				for (int i = 0; i < this.currentSentence.m_idsToShow.Length; i++)
				{
					this.currentSentence.m_dialog.ShowSentence(this.currentSentence.m_idsToShow[i]);
				}
			}
		}
		if (!init && this.currentSentence.m_script != null)
		{
			// A script may quit or restart the dialog, so the active state and generation are
			// checked afterwards to stop work on stale state.
			int generation = this.dialogGeneration;
			this.currentSentence.m_script.Run();
			if (!this.IsActive() || generation != this.dialogGeneration)
			{
				return;
			}
		}
		// Closing a branch hides every player sentence on the path from here up to the root.
		if (!init && this.currentSentence.m_closeBranch)
		{
			for (Sentence ancestor = this.currentSentence; ancestor != null; ancestor = ancestor.m_parent)
			{
				if (ancestor.m_isPlayer)
				{
					ancestor.m_visible = false;
				}
			}
		}
		if (!init && this.currentSentence.m_quitAfter)
		{
			this.Quit();
			return;
		}
		if (!init && this.currentSentence.m_goToId != 0)
		{
			// A goto of -1 restarts at the root; any other nonzero id jumps to that sentence.
			if (this.currentSentence.m_goToId == -1)
			{
				sentence = this.dialog.m_root;
			}
			else
			{
				sentence = this.dialog.FindSentence(this.currentSentence.m_goToId);
			}
		}
		// A closed branch without a goto returns to the root as a user pick, so the root is said
		// directly.
		if (!init && this.currentSentence.m_closeBranch && this.currentSentence.m_goToId == 0)
		{
			sentence = this.dialog.m_root;
			byUser = true;
		}
		Sentence previousSentence = this.currentSentence;
		Sentence requestedSentence = sentence;
		// With no explicit target, the first child follows, and FindNextAvailable is used when
		// there are no children. A player target whose parent has no visible children is also
		// replaced by FindNextAvailable.
		if (sentence == null && this.currentSentence.m_children != null)
		{
			sentence = this.currentSentence.m_children[0];
		}
		if (sentence == null)
		{
			sentence = this.currentSentence.FindNextAvailable();
		}
		else if (sentence.m_isPlayer && sentence.m_parent.CountVisibleChildren() == 0)
		{
			sentence = sentence.FindNextAvailable();
		}
		if (sentence == null)
		{
			this.Quit();
			return;
		}
		this.currentSentence = sentence;
		this.choiceRequired = (this.currentSentence != null && this.currentSentence.m_choiceRequired);
		this.speaker = this.currentSentence.GetSpeaker();
		if (this.speaker == null)
		{
			this.Quit();
			return;
		}
		// A user-picked sentence is said immediately, or skipped on to its successor when
		// m_doNotSay is set.
		if (byUser)
		{
			if (this.currentSentence.m_isPlayer && !this.currentSentence.m_neverHide)
			{
				this.currentSentence.HideIfExhausted();
			}
			this.showingChoices = false;
			if (!this.currentSentence.m_doNotSay)
			{
				this.variantIndex = this.speaker.Say(this.currentSentence, this.variantIndex);
			}
			else
			{
				this.Next(null, false, false);
			}
		}
		else
		{
			// An automatic step that lands on a hidden player sentence scans its siblings. It
			// stops at the first visible player reply and skips past empty-text hidden player
			// entries to the next sibling. Otherwise it falls through to the first visible
			// non-player sibling, unless that sibling forbids fall-through, in which case the
			// dialog ends.
			if (this.currentSentence.m_isPlayer && !this.currentSentence.m_visible && this.currentSentence.m_parent != null)
			{
				for (int i = 0; i < this.currentSentence.m_parent.m_children.Length; i++)
				{
					Sentence sibling = this.currentSentence.m_parent.m_children[i];
					if (sibling.m_isPlayer)
					{
						if (sibling.m_visible)
						{
							break;
						}
						if (sibling.m_text.GetText().Length == 0)
						{
							if (i + 1 == this.currentSentence.m_parent.m_children.Length)
							{
								this.Quit();
								return;
							}
							this.currentSentence = this.currentSentence.m_parent.m_children[i + 1];
							this.speaker = this.currentSentence.GetSpeaker();
							if (this.speaker == null)
							{
								this.Quit();
								return;
							}
						}
					}
					else if (sibling.m_visible)
					{
						if (sibling.m_noFallThrough)
						{
							this.Quit();
							return;
						}
						this.currentSentence = sibling;
						this.speaker = this.currentSentence.GetSpeaker();
						if (this.speaker == null)
						{
							this.Quit();
							return;
						}
						break;
					}
				}
			}
			// A player sentence opens choice mode, and currentSentence moves up to the parent so
			// BuildChoices lists its children. An empty-text player sentence is said directly
			// instead.
			if (this.currentSentence.m_isPlayer)
			{
				if (this.currentSentence.m_text.GetText().Length == 0)
				{
					this.Next(this.currentSentence, true, false);
					return;
				}
				this.showingChoices = true;
				this.currentSentence = this.currentSentence.m_parent;
				this.BuildChoices();
			}
			else
			{
				// When no target was requested and the search returned the same node, nothing new
				// can be said, so the dialog ends.
				if (requestedSentence == null && object.ReferenceEquals(this.currentSentence, previousSentence))
				{
					this.Quit();
					return;
				}
				// A sentence without a parent is routed back through Next as a user pick, so it is
				// said rather than presented.
				if (this.currentSentence.m_parent == null)
				{
					this.Next(this.currentSentence, true, false);
					return;
				}
				this.showingChoices = false;
				this.variantIndex = this.speaker.Say(this.currentSentence, this.variantIndex);
			}
		}
	}

	/// <summary>
	/// Lays out the visible player children of currentSentence as left-aligned lines stacked upward
	/// from 20 pixels above the screen area's bottom. Each line is inserted at the front, so the
	/// list ends in top-to-bottom order. Every text line of a sentence becomes its own choice
	/// unless m_randomVariant is set; then one random line is used. Example: bottom 600 with two
	/// 30-pixel lines gives y values 550 and 520.
	/// </summary>
	public void BuildChoices()
	{
		// The list is recreated even when no choices are shown, so Draw and input never see stale
		// entries.
		this.choices = new List<ChoiceRectangle>();
		if (!this.showingChoices)
		{
			return;
		}
		int y = G.gameReference.screenArea.Bottom() - TEXT_OFFSET_Y;
		for (int i = this.currentSentence.m_children.Length - 1; i >= 0; i--)
		{
			if (this.currentSentence.m_children[i].m_visible)
			{
				if (this.currentSentence.m_children[i].m_isPlayer)
				{
					bool pickRandomVariant = this.currentSentence.m_children[i].m_randomVariant;
					string[] variants = this.currentSentence.m_children[i].m_text.GetLines();
					for (int j = variants.Length - 1; j >= 0; j--)
					{
						if (pickRandomVariant)
						{
							// Random mode replaces the loop index with one random line, and the
							// break below stops after that line.
							j = G.RandomInt(variants.Length);
						}
						ChoiceRectangle choice = new ChoiceRectangle();
						choice.sentenceIndex = i;
						choice.variantIndex = j;
						choice.text = variants[j];
						choice.textSize = G.gameReference.GetFont().GetTextSize(choice.text);
						choice.rectangle.width = choice.textSize.x;
						choice.rectangle.height = choice.textSize.y;
						choice.rectangle.x = TEXT_OFFSET_X;
						choice.rectangle.y = y - choice.rectangle.height;
						this.choices.Insert(0, choice);
						y = choice.rectangle.y;
						if (pickRandomVariant)
						{
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a click at (x, y), dropping any click within half a second of the last sentence
	/// change. In choice mode, a hit picks that sentence and variant. A miss does nothing when a
	/// choice is required, and otherwise ends the dialog when there are no choices or when the
	/// click lands in the last inventory cell. Outside choice mode, the click advances the
	/// speaker's text.
	/// </summary>
	public void ProcessUserInput(int x, int y)
	{
		float inputDelay = 0.5f;
		if (!this.IsActive())
		{
			return;
		}
		if (G.gameReference.elapsedTime - this.lastChangeTime <= inputDelay)
		{
			return;
		}
		if (this.showingChoices)
		{
			bool missed = true;
			for (int i = 0; i < this.choices.Count; i++)
			{
				if (this.choices[i].rectangle.Contains(x, y))
				{
					missed = false;
					this.variantIndex = this.choices[i].variantIndex;
					this.Next(this.currentSentence.m_children[this.choices[i].sentenceIndex], true, false);
					this.scrollingChoice = -1;
					break;
				}
			}
			if (missed)
			{
				if (this.choiceRequired)
				{
					return;
				}
				if (this.choices.Count == 0)
				{
					this.Quit();
					return;
				}
				if (y < G.gameReference.inventoryCellHeight)
				{
					if (G.gameReference.inventoryCells[G.gameReference.inventoryCells.Length - 1].Contains(x, y))
					{
						this.Quit();
						return;
					}
				}
			}
		}
		else if (this.speaker != null)
		{
			this.speaker.AdvanceText();
			this.scrollingChoice = -1;
		}
	}

	public override void Update()
	{
		if (this.IsActive())
		{
			if (this.showingChoices)
			{
				int hoveredChoice = -1;
				for (int i = 0; i < this.choices.Count; i++)
				{
					if (this.choices[i].rectangle.Contains(G.gameReference.pointerX, G.gameReference.pointerY))
					{
						hoveredChoice = i;
						break;
					}
				}
				int textWidth = 0;
				if (hoveredChoice != -1)
				{
					textWidth = this.choices[hoveredChoice].textSize.x;
				}
				// Hovering a different line resets the offset. Only a line wider than the screen
				// width minus the left offset starts scrolling.
				if (hoveredChoice != this.scrollingChoice)
				{
					this.scrollOffset = 0f;
					this.scrollingChoice = ((textWidth > G.gameReference.screenArea.width - TEXT_OFFSET_X) ? hoveredChoice : -1);
				}
				if (this.scrollingChoice != -1)
				{
					// The speed is line distance times font size over screen height, times 2000,
					// per second. The offset stops at the overflow: a 900-pixel line on an
					// 820-wide area stops at 100.
					float scrollSpeed = G.gameReference.GetFont().m_lineDistance * G.gameReference.GetFont().m_fontSize / G.gameReference.screenArea.height * 2000f;
					this.scrollOffset += G.gameReference.deltaTime * scrollSpeed;
					float maxOffset = textWidth - (G.gameReference.screenArea.width - TEXT_OFFSET_X);
					if (this.scrollOffset > maxOffset)
					{
						this.scrollOffset = maxOffset;
					}
				}
			}
			else if (this.speaker != null && !this.speaker.IsTalking())
			{
				// Outside choice mode, the next sentence starts automatically once the speaker has
				// finished talking.
				this.Next(null, false, false);
				this.scrollingChoice = -1;
			}
		}
		base.Update();
	}

	public override void Draw()
	{
		if (this.IsActive() && this.showingChoices)
		{
			// The backdrop starts 8 pixels above the top choice, or at 0 when there are no
			// choices, and reaches the bottom of the area.
			int top = (this.choices.Count != 0) ? (this.choices[0].rectangle.y - 8) : 0;
			G.graphicDevice.DrawSprite(G.gameReference.blackSquareSprite.spriteMaterial, new Rectangle(0, top, G.gameReference.screenArea.width, G.gameReference.screenArea.height - top), 1f);
			for (int i = 0; i < this.choices.Count; i++)
			{
				if (this.currentSentence.m_children[this.choices[i].sentenceIndex].m_visible)
				{
					if (this.currentSentence.m_children[this.choices[i].sentenceIndex].m_isPlayer)
					{
						// A hovered choice uses the highlight colour; the scrolling choice is
						// drawn shifted left by the current offset.
						Color color = (!this.choices[i].rectangle.Contains(G.gameReference.pointerX, G.gameReference.pointerY)) ? G.gameReference.subtitleColor : G.gameReference.hoveredChoiceColor;
						int offset = (i != this.scrollingChoice) ? 0 : ((int)this.scrollOffset);
						G.gameReference.GetFont().DrawText(this.choices[i].text, this.choices[i].rectangle.x - offset, this.choices[i].rectangle.y, color, 1f);
					}
				}
			}
		}
		base.Draw();
	}
}
