/*
 * Holds the menu's localized terms and the per-language subtitle reading speeds as static state.
 * ReadMenuInfo fills every term field from an asset through successive reads, once per process,
 * then sizes the speed tables to the game's language list. GetSubtitleDuration later indexes those
 * tables by the current text language to turn a word count into seconds. ReadMenuInfo must
 * therefore run before any subtitle timing is requested.
 */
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

	public static Term termStartGame;

	public static Term termLoadGame;

	public static Term termSaveGame;

	public static Term term04;

	public static Term term05;

	public static Term termResume;

	public static Term termOptions;

	public static Term termHelp;

	public static Term termCredits;

	public static Term termQuit;

	public static Term termBack;

	public static Term termReturnToGame;

	public static Term termLanguage;

	public static Term termVoicesLanguage;

	public static Term termTextsLanguage;

	public static Term termSubtitles;

	public static Term term17;

	public static Term termSounds;

	public static Term termMusic;

	public static Term termVoices;

	public static Term termTextSize;

	public static Term termInterfaceSize;

	public static Term termGraphicsQuality;

	public static Term termScreenMode;

	public static Term termFullScreen;

	public static Term termOn;

	public static Term termOff;

	public static Term termSubtitlesNone;

	public static Term termSubtitlesSlow;

	public static Term termSubtitlesFast;

	public static Term termSubtitlesManual;

	public static Term termQualityHigh;

	public static Term termQualityLow;

	public static Term term34;

	public static Term term35;

	public static Term term36;

	/// <summary>
	/// Seconds per word for slow subtitles, indexed in the same order as G.gameReference.languages;
	/// fastSecondsPerWord follows the same indexing.
	/// </summary>
	public static float[] slowSecondsPerWord;

	public static float[] fastSecondsPerWord;

	private static Dictionary<string, int> languageIndices;

	/// <summary>
	/// Set on the first ReadMenuInfo call so that later calls return without reading the asset
	/// again.
	/// </summary>
	private static bool m_loaded;

	/// <summary>
	/// Terms are taken by successive ReadDataTerm calls, so the order of these assignments decides
	/// which stored term lands in which field; moving or inserting a line shifts every later term.
	/// </summary>
	public static void ReadMenuInfo(Asset asset)
	{
		if (Localization.m_loaded)
		{
			return;
		}
		// The flag is set before any read, so even a read that throws leaves later calls returning
		// early.
		Localization.m_loaded = true;
		Localization.termStartGame = asset.ReadDataTerm();
		Localization.termLoadGame = asset.ReadDataTerm();
		Localization.termSaveGame = asset.ReadDataTerm();
		Localization.term04 = asset.ReadDataTerm();
		Localization.term05 = asset.ReadDataTerm();
		Localization.termResume = asset.ReadDataTerm();
		Localization.termOptions = asset.ReadDataTerm();
		Localization.termHelp = asset.ReadDataTerm();
		Localization.termCredits = asset.ReadDataTerm();
		UnityEngine.Debug.Log("termCredits = " + Localization.termCredits.GetText());
		Localization.termQuit = asset.ReadDataTerm();
		Localization.termBack = asset.ReadDataTerm();
		Localization.termReturnToGame = asset.ReadDataTerm();
		Localization.termLanguage = asset.ReadDataTerm();
		Localization.termVoicesLanguage = asset.ReadDataTerm();
		Localization.termTextsLanguage = asset.ReadDataTerm();
		Localization.termSubtitles = asset.ReadDataTerm();
		Localization.term17 = asset.ReadDataTerm();
		Localization.termSounds = asset.ReadDataTerm();
		Localization.termMusic = asset.ReadDataTerm();
		Localization.termVoices = asset.ReadDataTerm();
		Localization.termTextSize = asset.ReadDataTerm();
		Localization.termInterfaceSize = asset.ReadDataTerm();
		Localization.termGraphicsQuality = asset.ReadDataTerm();
		Localization.termScreenMode = asset.ReadDataTerm();
		Localization.termFullScreen = asset.ReadDataTerm();
		Localization.termOn = asset.ReadDataTerm();
		Localization.termOff = asset.ReadDataTerm();
		Localization.termSubtitlesNone = asset.ReadDataTerm();
		Localization.termSubtitlesSlow = asset.ReadDataTerm();
		Localization.termSubtitlesFast = asset.ReadDataTerm();
		Localization.termSubtitlesManual = asset.ReadDataTerm();
		Localization.termQualityHigh = asset.ReadDataTerm();
		Localization.termQualityLow = asset.ReadDataTerm();
		Localization.term34 = asset.ReadDataTerm();
		Localization.term35 = asset.ReadDataTerm();
		Localization.term36 = asset.ReadDataTerm();
		// Both arrays get one slot per configured language, which keeps index i aligned with
		// languages[i] and with the textLanguage lookups in GetSubtitleDuration.
		Localization.slowSecondsPerWord = new float[G.gameReference.languages.Length];
		Localization.fastSecondsPerWord = new float[G.gameReference.languages.Length];
		for (int i = 0; i < G.gameReference.languages.Length; i++)
		{
			// Names are compared lower-cased, so "English" and "english" reach the same branch.
			string languageName = G.gameReference.languages[i].ToLower();
			if (languageName != null)
			{
				// Known names get their own slow/fast rates: english 0.44/0.4, french 0.42/0.38,
				// german 0.46/0.42 and russian 0.5/0.46 seconds per word. Each branch ends with
				// continue so the default below is skipped.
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
			// Any unrecognised language falls back to the English rates.
			Localization.slowSecondsPerWord[i] = 0.44f;
			Localization.fastSecondsPerWord[i] = 0.4f;
		}
	}

	/// <summary>
	/// Returns how long a subtitle of wordCount words stays up. SLOW and FAST multiply by the
	/// current text language's rate and are then raised to at least 2 seconds: 3 words in slow
	/// English give 1.32, raised to 2, while 10 words give 4.4. NONE yields 0.5 and skips that
	/// floor; MANUAL yields -1.
	/// </summary>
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
						// With subtitles off, this short fixed pause is excluded from the 2-second
						// floor below.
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
				seconds = wordCount * Localization.fastSecondsPerWord[G.gameReference.textLanguage];
			}
		}
		else
		{
			seconds = wordCount * Localization.slowSecondsPerWord[G.gameReference.textLanguage];
		}
		// Minimum display time. It also lifts MANUAL's 0 to 2, which the next check then
		// overwrites.
		if (subtitleSpeed != SUBTITLE.NONE && seconds < 2f)
		{
			seconds = 2f;
		}
		if (subtitleSpeed == SUBTITLE.MANUAL)
		{
			// MANUAL returns -1 instead of a duration.
			seconds = -1f;
		}
		return seconds;
	}
}
