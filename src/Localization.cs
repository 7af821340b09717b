/*
 * Loads a tab-separated text table from Resources into a static 2D array whose first row holds
 * column titles, and resolves '#'-prefixed keys through the "key" column and the column named
 * after the player's locale. LoadLocalizationKeys must run before any '#' lookup. Looked-up text
 * then goes through AddLineBreaks, which pins punctuation to the word before it with narrow
 * no-break spaces and wraps greedily by word. Number helpers group digits with thin spaces and can
 * shorten to "K", and GetCurrentLocale maps the system language to a Locales value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Assets.Scripts
{
	public class Localization
	{
		private const string KeyColumnText = "key";
		private const string DebugTextEmptyKey = "NO_KEY_DEFINED";
		private const string DebugTextNotKey = "NOT_A_KEY: ";
		/// <summary>
		/// Marker in source text that AddNonBreakingSpaces turns into NonBreakingSpace.
		/// </summary>
		private const string NonBreakingSpaceSource = "░";
		/// <summary>
		/// Wrapping splits only on ' ', so words joined by this character stay together;
		/// AddLineBreaks turns it back into a plain space after wrapping.
		/// </summary>
		public const char NonBreakingSpace = '\u202F';
		public const char NumberSeparationThinSpace = '\u2009';	// Used as a splitter in large numbers
		public const float HieroglyphSizeMultiplier = 2.1f;
		public int MaxLength;

		public bool LocalizeOnAwake;
		#region private variables
		//─────────────────────────────────────────────────────────────────────────
		private static string[,] _keys;
		#endregion
		#region public methods
		//─────────────────────────────────────────────────────────────────────────
		void Awake()
		{
			if (LocalizeOnAwake)
			{
				LocalizeKey();
			}
		}

		//─────────────────────────────────────────────────────────────────────────
		public void LocalizeKey()
		{
		}

		//─────────────────────────────────────────────────────────────────────────
		public static bool CurrentLocaleUsesHieroglyphs()
		{
			// True for ja, zh, zht and ko.
			return Main.PlayerState.Locale == Locales.ja ||
				   Main.PlayerState.Locale == Locales.zh ||
				   Main.PlayerState.Locale == Locales.zht||
				   Main.PlayerState.Locale == Locales.ko;
		}

		//─────────────────────────────────────────────────────────────────────────
		public static void LoadLocalizationKeys()
		{
			string sValue = ((TextAsset)Resources.Load("LocalizationKeys", typeof(TextAsset))).text;

			// Strips every double quote, including any inside translated text.
			sValue = sValue.Replace("\"", string.Empty);
			// A row ends with a tab, '^' and a line break, and each form collapses to one '^'. The
			// CRLF form goes first so no lone CR or LF is left behind, e.g. "a\tb\t^\r\nc" becomes
			// "a\tb^c".
			sValue = sValue.Replace('\t' + "^" + '\r' + '\n', "^");
			sValue = sValue.Replace('\t' + "^" + '\r', "^");
			sValue = sValue.Replace('\t' + "^" + '\n', "^");

			string[] asPacks = sValue.Split('^');

			for (int iPacks = 0; iPacks < asPacks.Length; iPacks++)
			{
				string[] parts = asPacks[iPacks].Split('\t');
				// The width comes from the first row. Extra cells in longer rows overflow, the
				// exception is swallowed and the cells are dropped; shorter rows leave nulls.
				if (iPacks == 0)
					_keys = new string[asPacks.Length, parts.Length];

				for (int iParts = 0; iParts < parts.Length; iParts++)
				{
					try
					{
						_keys[iPacks, iParts] = parts[iParts];
					}
					catch
					{ }
				}
			}
		}

		//─────────────────────────────────────────────────────────────────────────
		public static string GetLocalizedText(string keyName, int lineBreaksCharLimit = 0)
		{
			string value = keyName;
			if (keyName != string.Empty)
			{
				// Only keys starting with '#' are looked up; any other text gets the NOT_A_KEY
				// prefix instead.
				if (keyName.ToCharArray()[0] == '#') //starts with '#' symbol
				{
					int columnIndex = 0;
					int localeColumnIndex = 0;
					bool found = false;

					// Falls back to column 0 when no "key" title exists.
					for (int i = 0; i < _keys.GetLength(1); i++) // column
					{
						if (_keys[0, i] == KeyColumnText)
						{
							columnIndex = i;
							found = true;
							break;
						}
					}

					if (!found)
						DebugGame.Log("Localization error! Column with title \"key\" not found!");
					found = false;

					for (int i = 0; i < _keys.GetLength(1); i++) // column
					{
						// Headers must match enum names exactly, e.g. Locales.esMX needs a column
						// titled "esMX"; otherwise column 0 is used.
						if (_keys[0, i] == Main.PlayerState.Locale.ToString())
						{
							localeColumnIndex = i;
							found = true;
							break;
						}
					}

					if (!found)
						DebugGame.Log("Localization error! Column with title \"" + Main.PlayerState.Locale + "\" not found!");

					found = false;
					for (int i = 0; i < _keys.GetLength(0); i++) // row
					{
						// Key cells are stored without '#', so cell "start" matches "#start".
						if (("#" + _keys[i, columnIndex]) == keyName)
						{
							value = _keys[i, localeColumnIndex];
							found = true;
							break;
						}
					}

					// On a miss the result stays the key text itself.
					if (!found)
						DebugGame.Log("Localization error! There is no key \"" + keyName + "\"!");

				}
				else
				{
					value = DebugTextNotKey + value;
				}
			}
			else
				value = DebugTextEmptyKey;

			// Wrapping applies to every branch, debug texts included.
			value = AddLineBreaks(value, lineBreaksCharLimit);
			return value;
		}

		public static string AddLineBreaks(string text, int maxLength, params string[] ignoreWords)
		{
			string wrappedText = string.Empty;
			string nonBreakingSpacesEdited = AddNonBreakingSpaces(text);

			// With no limit, the text returns still holding narrow no-break spaces, since the swap
			// back to plain spaces happens only after wrapping.
			if (maxLength <= 0)
			{
				return nonBreakingSpacesEdited;
			}

			string[] lines = nonBreakingSpacesEdited.Replace("-", "- ").Split('\n'); // Without it hyphened words can be longer than max length

			for (int u = 0; u < lines.Length; u++)
			{
				int count = 0;

				string[] words = lines[u].Split(' ');

				for (int n = 0; n < words.Length; n++)
				{
					string countedWord = words[n];

					// Ignored words are removed only from the length count, never from the output.
					for (int i = 0; i < ignoreWords.Length; i++)
					{
						countedWord = countedWord.Replace(ignoreWords[i], string.Empty);
					}

					char[] ch = countedWord.ToCharArray();
					// Each word counts with a trailing space, hence the limit plus one. With
					// maxLength 10, "hello" gives 6 and "four" gives 11, which fits as a
					// 10-character line; "world" instead would give 12 and wrap.
					count += (ch.Length + 1);
					if (count > maxLength + 1)
					{
						// A word longer than the limit is moved but never split.
						wrappedText += ("\n" + words[n]);
						// Counting restarts at the moved word's length with its trailing space, as
						// every word is counted.
						count = ch.Length + 1;
					}
					else
					{
						wrappedText += words[n];
					}

					if (n < words.Length - 1)
					{
						wrappedText += " ";
					}
				}

				if (u < lines.Length - 1)
				{
					wrappedText += "\n";
				}
			}

			// Undoes the space added after hyphens.
			wrappedText = wrappedText.Replace("- ", "-");
			// Drops the space left before each inserted break.
			wrappedText = wrappedText.Replace(" \n", "\n");
			wrappedText = wrappedText.Replace(NonBreakingSpace.ToString(), " ");
			return wrappedText;
		}

		//─────────────────────────────────────────────────────────────────────────
		private static string AddNonBreakingSpaces(string text)
		{
			// Puts a narrow no-break space before ; ! ? : and dashes so that they never start a
			// wrapped line.
			return text
				.Replace(" ;", NonBreakingSpace + ";")
				.Replace(" !", NonBreakingSpace + "!")
				.Replace(" ?", NonBreakingSpace + "?")
				.Replace(" :", NonBreakingSpace + ":")
				.Replace(" —", NonBreakingSpace + "—")
				.Replace(" –", NonBreakingSpace + "–")
				.Replace(NonBreakingSpaceSource, NonBreakingSpace.ToString());
		}

		//─────────────────────────────────────────────────────────────────────────
		public static string GetSeparatedNumber(int number, int shortenBigNumbersStartingFrom)
		{
			// Pass -1 to disable shortening.
			return GetSeparatedNumberLong(number, shortenBigNumbersStartingFrom);
		}

		//─────────────────────────────────────────────────────────────────────────
		public static string GetSeparatedNumberLong(long number, long shortenBigNumbersStartingFrom = -1L)
		{
			// Zero is handled apart because the "#,#" format yields an empty string for 0.
			string separated = "0";

			if (number != 0)
			{
				NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
				nfi.NumberGroupSeparator = NumberSeparationThinSpace.ToString();

				// Example: 1234567 becomes "1 234 567" with thin spaces.
				separated = number.ToString("#,#", nfi);

				if (shortenBigNumbersStartingFrom != -1L && number >= shortenBigNumbersStartingFrom)
				{
					// Drops the last three characters, e.g. 12345 gives "12 345" and then "12 K"
					// with the thin space kept before K.
					separated = separated.Remove((separated.Length - 3), 3) + "K";
				}
			}

			return separated;
		}

		//─────────────────────────────────────────────────────────────────────────
		public static Locales GetCurrentLocale()
		{
			// Default for any system language not listed below.
			Locales locale = Locales.en;

			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				locale = Locales.ru;
			}
			else if (Application.systemLanguage == SystemLanguage.English)
			{
				locale = Locales.en;
			}
			else if (Application.systemLanguage == SystemLanguage.Chinese)
			{
				locale = Locales.zh;
			}
			else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
			{
				locale = Locales.zh;
			}
			else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
			{
				locale = Locales.zht;
			}
			else if (Application.systemLanguage == SystemLanguage.French)
			{
				locale = Locales.fr;
			}
			else if (Application.systemLanguage == SystemLanguage.German)
			{
				locale = Locales.de;
			}
			else if (Application.systemLanguage == SystemLanguage.Italian)
			{
				locale = Locales.it;
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				locale = Locales.ja;
			}
			else if (Application.systemLanguage == SystemLanguage.Korean)
			{
				locale = Locales.ko;
			}
			else if (Application.systemLanguage == SystemLanguage.Indonesian)
			{
				locale = Locales.id;
			}
			else if (Application.systemLanguage == SystemLanguage.Polish)
			{
				locale = Locales.pl;
			}
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				locale = Locales.es;
			}
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				locale = Locales.pt;
			}
			else if (Application.systemLanguage == SystemLanguage.Swedish)
			{
				locale = Locales.sv;
			}
			else if (Application.systemLanguage == SystemLanguage.Ukrainian)
			{
				locale = Locales.uk;
			}
			else if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				locale = Locales.vi;
			}
			else if (Application.systemLanguage == SystemLanguage.Turkish)
			{
				locale = Locales.tr;
			}
			else if (Application.systemLanguage == SystemLanguage.Unknown)
			{
				// On an Unknown system language, the default Java locale is asked for instead; if
				// that throws, the error is logged and en is kept.
				try
				{
					AndroidJavaClass clazz = new AndroidJavaClass("java/util/Locale");
					AndroidJavaObject localeObj = clazz.CallStatic<AndroidJavaObject>("getDefault");

					string language = localeObj.Call<string>("getLanguage"); // ru
					string country = localeObj.Call<string>("getCountry"); // RU

					foreach (Locales l in Enum.GetValues(typeof(Locales)))
					{
						// Locale is matched by enum name against the two-letter language. Spanish in
						// MX maps to esMX and Portuguese in BR to ptBR.
						if (language == l.ToString())
						{
							if (l == Locales.es && country == "MX")
								locale = Locales.esMX;
							else if (l == Locales.pt && country == "BR")
								locale = Locales.ptBR;
							else
								locale = l;
							// Stops at the first enum name that matches.
							break;
						}
					}
				}
				catch 
				{
					DebugGame.Log("Error reading locale.");
				}
			}

			return locale;
		}
		#endregion

		/// <summary>
		/// Names double as column titles in the table and as the language codes matched in
		/// GetCurrentLocale.
		/// </summary>
		public enum Locales
		{ en, de, fr, it, es, esMX, pt, ptBR, ru, uk, pl, sv, tr, vi, id, ms, zh, zht, ja, ko, hi }
	}
}
