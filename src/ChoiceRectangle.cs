/*
 * Stores one on-screen choice line: its source sentence and variant, text, measured size and box.
 */
using UnityEngine;

public class ChoiceRectangle
{
	public int sentenceIndex;

	public int variantIndex;

	public string text;

	public Rectangle rectangle = new Rectangle(0, 0, 0, 0);

	public Point textSize;
}
