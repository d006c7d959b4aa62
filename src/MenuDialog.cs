using System.Collections.Generic;
using UnityEngine;

public class MenuDialog : Menu
{
	private const int TEXT_OFFSET_X = 20;

	private const int TEXT_OFFSET_Y = 20;

	public int dialogGeneration;

	public Dialog dialog;

	public SceneObj speaker;

	public Sentence currentSentence;

	public bool showingChoices;

	public bool choiceRequired;

	public int scrollingChoice;

	public float scrollOffset;

	public float lastChangeTime;

	public int variantIndex;

	public List<ChoiceRectangle> choices;

	public void paoSubCaption()
	{
		this.Quit();
		this.dialogGeneration = 0;
	}

	public void Quit()
	{
		if (!this.paoIsValid())
		{
			return;
		}
		if (this.speaker != null)
		{
			this.speaker.__290();
		}
		this.dialog._28.__301();
		this.dialog = null;
		this.speaker = null;
		this.currentSentence = null;
		this.showingChoices = false;
		this.choiceRequired = false;
		this.scrollingChoice = -1;
		this.scrollOffset = 0f;
		this.lastChangeTime = 0f;
		this.variantIndex = 0;
		Scene scene = G.paoGameReference.paoOpenFile55();
		if (scene != null)
		{
			scene.__255();
		}
	}

	public bool paoIsValid()
	{
		return !(this.dialog == null);
	}

	public void Next(Sentence sentence, bool byUser, bool init)
	{
		if (!this.paoIsValid())
		{
			return;
		}
		this.lastChangeTime = G.paoGameReference._24;
		if (!init)
		{
			this.currentSentence._52 = true;
			if (this.currentSentence._38 != null)
			{
				for (int i = 0; i < this.currentSentence._38.Length; i++)
				{
					this.currentSentence._31.__34(this.currentSentence._38[i]);
				}
			}
		}
		if (!init && this.currentSentence.paoScript != null)
		{
			int generation = this.dialogGeneration;
			this.currentSentence.paoScript.__301();
			if (!this.paoIsValid() || generation != this.dialogGeneration)
			{
				return;
			}
		}
		if (!init && this.currentSentence._36)
		{
			for (Sentence ancestor = this.currentSentence; ancestor != null; ancestor = ancestor._32)
			{
				if (ancestor._35)
				{
					ancestor._51 = false;
				}
			}
		}
		if (!init && this.currentSentence._39)
		{
			this.Quit();
			return;
		}
		if (!init && this.currentSentence._37 != 0)
		{
			if (this.currentSentence._37 == -1)
			{
				sentence = this.dialog._29;
			}
			else
			{
				sentence = this.dialog.__33(this.currentSentence._37);
			}
		}
		if (!init && this.currentSentence._36 && this.currentSentence._37 == 0)
		{
			sentence = this.dialog._29;
			byUser = true;
		}
		Sentence previousSentence = this.currentSentence;
		Sentence requestedSentence = sentence;
		if (sentence == null && this.currentSentence._4 != null)
		{
			sentence = this.currentSentence._4[0];
		}
		if (sentence == null)
		{
			sentence = this.currentSentence.__44();
		}
		else if (sentence._35 && sentence._32.__43() == 0)
		{
			sentence = sentence.__44();
		}
		if (sentence == null)
		{
			this.Quit();
			return;
		}
		this.currentSentence = sentence;
		this.choiceRequired = (this.currentSentence != null && this.currentSentence._228);
		this.speaker = this.currentSentence.__40();
		if (this.speaker == null)
		{
			this.Quit();
			return;
		}
		if (byUser)
		{
			if (this.currentSentence._35 && !this.currentSentence.m_neverHide)
			{
				this.currentSentence.__46();
			}
			this.showingChoices = false;
			if (!this.currentSentence.m_doNotSay)
			{
				this.variantIndex = this.speaker.__291(this.currentSentence, this.variantIndex);
			}
			else
			{
				this.Next(null, false, false);
			}
		}
		else
		{
			if (this.currentSentence._35 && !this.currentSentence._51 && this.currentSentence._32 != null)
			{
				for (int i = 0; i < this.currentSentence._32._4.Length; i++)
				{
					Sentence sibling = this.currentSentence._32._4[i];
					if (sibling._35)
					{
						if (sibling._51)
						{
							break;
						}
						if (sibling._8.paoText().Length == 0)
						{
							if (i + 1 == this.currentSentence._32._4.Length)
							{
								this.Quit();
								return;
							}
							this.currentSentence = this.currentSentence._32._4[i + 1];
							this.speaker = this.currentSentence.__40();
							if (this.speaker == null)
							{
								this.Quit();
								return;
							}
						}
					}
					else if (sibling._51)
					{
						if (sibling._47)
						{
							this.Quit();
							return;
						}
						this.currentSentence = sibling;
						this.speaker = this.currentSentence.__40();
						if (this.speaker == null)
						{
							this.Quit();
							return;
						}
						break;
					}
				}
			}
			if (this.currentSentence._35)
			{
				if (this.currentSentence._8.paoText().Length == 0)
				{
					this.Next(this.currentSentence, true, false);
					return;
				}
				this.showingChoices = true;
				this.currentSentence = this.currentSentence._32;
				this.BuildChoices();
			}
			else
			{
				if (requestedSentence == null && object.ReferenceEquals(this.currentSentence, previousSentence))
				{
					this.Quit();
					return;
				}
				if (this.currentSentence._32 == null)
				{
					this.Next(this.currentSentence, true, false);
					return;
				}
				this.showingChoices = false;
				this.variantIndex = this.speaker.__291(this.currentSentence, this.variantIndex);
			}
		}
	}

	public void BuildChoices()
	{
		this.choices = new List<ChoiceRectangle>();
		if (!this.showingChoices)
		{
			return;
		}
		int y = G.paoGameReference.paoScreenArea.Bottom() - 20;
		for (int i = this.currentSentence._4.Length - 1; i >= 0; i--)
		{
			if (this.currentSentence._4[i]._51)
			{
				if (this.currentSentence._4[i]._35)
				{
					bool pickRandomVariant = this.currentSentence._4[i]._46;
					string[] variants = this.currentSentence._4[i]._8.__439();
					for (int j = variants.Length - 1; j >= 0; j--)
					{
						if (pickRandomVariant)
						{
							j = G.__90(variants.Length);
						}
						ChoiceRectangle choice = new ChoiceRectangle();
						choice.sentenceIndex = i;
						choice.variantIndex = j;
						choice.text = variants[j];
						choice.textSize = G.paoGameReference.paoShowCaption().GetTextSize(choice.text);
						choice.rectangle.width = choice.textSize.x;
						choice.rectangle.height = choice.textSize.y;
						choice.rectangle.x = 20;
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

	public void pao_processUserInput(int x, int y)
	{
		float inputDelay = 0.5f;
		if (!this.paoIsValid())
		{
			return;
		}
		if (G.paoGameReference._24 - this.lastChangeTime <= inputDelay)
		{
			return;
		}
		if (this.showingChoices)
		{
			bool missed = true;
			for (int i = 0; i < this.choices.Count; i++)
			{
				if (this.choices[i].rectangle.__225(x, y))
				{
					missed = false;
					this.variantIndex = this.choices[i].variantIndex;
					this.Next(this.currentSentence._4[this.choices[i].sentenceIndex], true, false);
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
				if (y < G.paoGameReference.paoInventoryCellHeight)
				{
					if (G.paoGameReference.paoInventoryCells[G.paoGameReference.paoInventoryCells.Length - 1].__225(x, y))
					{
						this.Quit();
						return;
					}
				}
			}
		}
		else if (this.speaker != null)
		{
			this.speaker.__292();
			this.scrollingChoice = -1;
		}
	}

	public override void Update()
	{
		if (this.paoIsValid())
		{
			if (this.showingChoices)
			{
				int hoveredChoice = -1;
				for (int i = 0; i < this.choices.Count; i++)
				{
					if (this.choices[i].rectangle.__225(G.paoGameReference.paoPlayersCaptionLocationInSceneX, G.paoGameReference.paoPlayersCaptionLocationInSceneY))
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
				if (hoveredChoice != this.scrollingChoice)
				{
					this.scrollOffset = 0f;
					this.scrollingChoice = ((textWidth > G.paoGameReference.paoScreenArea.width - 20) ? hoveredChoice : -1);
				}
				if (this.scrollingChoice != -1)
				{
					float scrollSpeed = (float)G.paoGameReference.paoShowCaption()._60 * G.paoGameReference.paoShowCaption().m_fontSize / (float)G.paoGameReference.paoScreenArea.height * 2000f;
					this.scrollOffset += G.paoGameReference.pao_fadingRate * scrollSpeed;
					float maxOffset = (float)(textWidth - (G.paoGameReference.paoScreenArea.width - 20));
					if (this.scrollOffset > maxOffset)
					{
						this.scrollOffset = maxOffset;
					}
				}
			}
			else if (this.speaker != null && !this.speaker.__293())
			{
				this.Next(null, false, false);
				this.scrollingChoice = -1;
			}
		}
		base.Update();
	}

	public override void paoShow()
	{
		if (this.paoIsValid() && this.showingChoices)
		{
			int top = (this.choices.Count != 0) ? (this.choices[0].rectangle.y - 8) : 0;
			G.paoGraphicDevice.DrawSprite(G.paoGameReference.paoBlack32x32SquareSprite.paoSpriteMaterial, new Rectangle(0, top, G.paoGameReference.paoScreenArea.width, G.paoGameReference.paoScreenArea.height - top), 1f);
			for (int i = 0; i < this.choices.Count; i++)
			{
				if (this.currentSentence._4[this.choices[i].sentenceIndex]._51)
				{
					if (this.currentSentence._4[this.choices[i].sentenceIndex]._35)
					{
						Color color = (!this.choices[i].rectangle.__225(G.paoGameReference.paoPlayersCaptionLocationInSceneX, G.paoGameReference.paoPlayersCaptionLocationInSceneY)) ? G.paoGameReference.assetCaptionColorSubtitle : G.paoGameReference.talkSentecesDisabledColor;
						int offset = (i != this.scrollingChoice) ? 0 : ((int)this.scrollOffset);
						G.paoGameReference.paoShowCaption().paoFormatText(this.choices[i].text, this.choices[i].rectangle.x - offset, this.choices[i].rectangle.y, color, 1f);
					}
				}
			}
		}
		base.paoShow();
	}
}
