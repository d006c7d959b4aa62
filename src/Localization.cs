using System;
using System.Collections.Generic;

public static class Localization
{
	public enum ALPHABET
	{
		LATIN,
		CYRILLIC
	}

	public static Localization.ALPHABET[] alphabets;

	public static Term term01;

	public static Term term02;

	public static Term term03;

	public static Term term04;

	public static Term term05;

	public static Term term06;

	public static Term term07;

	public static Term term08;

	public static Term term09;

	public static Term term10;

	public static Term term11;

	public static Term term12;

	public static Term term13;

	public static Term term14;

	public static Term term15;

	public static Term term16;

	public static Term term17;

	public static Term term18;

	public static Term term19;

	public static Term term20;

	public static Term term21;

	public static Term term22;

	public static Term term23;

	public static Term term24;

	public static Term term25;

	public static Term term26;

	public static Term term27;

	public static Term term28;

	public static Term term29;

	public static Term term30;

	public static Term term31;

	public static Term term32;

	public static Term term33;

	public static Term term34;

	public static Term term35;

	public static Term term36;

	public static float[] slowSecondsPerWord;

	public static float[] fastSecondsPerWord;

	private static Dictionary<string, int> languageIndices;

	private static bool m_loaded;

	public static void paoReadMenuInfo(Asset asset)
	{
		if (Localization.m_loaded)
		{
			return;
		}
		Localization.m_loaded = true;
		Localization.term01 = asset.ReadDataTerm();
		Localization.term02 = asset.ReadDataTerm();
		Localization.term03 = asset.ReadDataTerm();
		Localization.term04 = asset.ReadDataTerm();
		Localization.term05 = asset.ReadDataTerm();
		Localization.term06 = asset.ReadDataTerm();
		Localization.term07 = asset.ReadDataTerm();
		Localization.term08 = asset.ReadDataTerm();
		Localization.term09 = asset.ReadDataTerm();
		UnityEngine.Debug.Log("term09 = " + Localization.term09.paoText());
		Localization.term10 = asset.ReadDataTerm();
		Localization.term11 = asset.ReadDataTerm();
		Localization.term12 = asset.ReadDataTerm();
		Localization.term13 = asset.ReadDataTerm();
		Localization.term14 = asset.ReadDataTerm();
		Localization.term15 = asset.ReadDataTerm();
		Localization.term16 = asset.ReadDataTerm();
		Localization.term17 = asset.ReadDataTerm();
		Localization.term18 = asset.ReadDataTerm();
		Localization.term19 = asset.ReadDataTerm();
		Localization.term20 = asset.ReadDataTerm();
		Localization.term21 = asset.ReadDataTerm();
		Localization.term22 = asset.ReadDataTerm();
		Localization.term23 = asset.ReadDataTerm();
		Localization.term24 = asset.ReadDataTerm();
		Localization.term25 = asset.ReadDataTerm();
		Localization.term26 = asset.ReadDataTerm();
		Localization.term27 = asset.ReadDataTerm();
		Localization.term28 = asset.ReadDataTerm();
		Localization.term29 = asset.ReadDataTerm();
		Localization.term30 = asset.ReadDataTerm();
		Localization.term31 = asset.ReadDataTerm();
		Localization.term32 = asset.ReadDataTerm();
		Localization.term33 = asset.ReadDataTerm();
		Localization.term34 = asset.ReadDataTerm();
		Localization.term35 = asset.ReadDataTerm();
		Localization.term36 = asset.ReadDataTerm();
		Localization.slowSecondsPerWord = new float[G.gameReference.languages.Length];
		Localization.fastSecondsPerWord = new float[G.gameReference.languages.Length];
		for (int i = 0; i < G.gameReference.languages.Length; i++)
		{
			string languageName = G.gameReference.languages[i].ToLower();
			if (languageName != null)
			{
				if (!(languageName == "english"))
				{
					if (!(languageName == "french"))
					{
						if (!(languageName == "german"))
						{
							if (languageName == "russian")
							{
								Localization.slowSecondsPerWord[i] = 0.5f;
								Localization.fastSecondsPerWord[i] = 0.46f;
								continue;
							}
						}
						else
						{
							Localization.slowSecondsPerWord[i] = 0.46f;
							Localization.fastSecondsPerWord[i] = 0.42f;
							continue;
						}
					}
					else
					{
						Localization.slowSecondsPerWord[i] = 0.42f;
						Localization.fastSecondsPerWord[i] = 0.38f;
						continue;
					}
				}
				else
				{
					Localization.slowSecondsPerWord[i] = 0.44f;
					Localization.fastSecondsPerWord[i] = 0.4f;
					continue;
				}
			}
			Localization.slowSecondsPerWord[i] = 0.44f;
			Localization.fastSecondsPerWord[i] = 0.4f;
		}
	}

	public static float GetSubtitleDuration(int wordCount)
	{
		float seconds = 0f;
		SUBTITLE subtitleSpeed = G.gameReference.subtitleMode;
		if (subtitleSpeed != SUBTITLE.SLOW)
		{
			if (subtitleSpeed != SUBTITLE.FAST)
			{
				if (subtitleSpeed != SUBTITLE.MANUAL)
				{
					if (subtitleSpeed == SUBTITLE.NONE)
					{
						seconds = 0.5f;
					}
				}
				else
				{
					seconds = 0f;
				}
			}
			else
			{
				seconds = (float)wordCount * Localization.fastSecondsPerWord[G.gameReference.textLanguage];
			}
		}
		else
		{
			seconds = (float)wordCount * Localization.slowSecondsPerWord[G.gameReference.textLanguage];
		}
		if (subtitleSpeed != SUBTITLE.NONE && seconds < 2f)
		{
			seconds = 2f;
		}
		if (subtitleSpeed == SUBTITLE.MANUAL)
		{
			seconds = -1f;
		}
		return seconds;
	}
}
