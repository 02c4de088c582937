/*
 * Builds a file-name-safe string by walking each character. It drops characters in the
 * invalid-name set, then optionally drops punctuation and whitespace, and optionally maps the rest
 * to non-diacritic forms. The output is collected in one reused buffer that is cleared before
 * returning, so calls on an instance must not overlap.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WelmeLio.Core.Text.Helper;

namespace DataTools.Engine.Operation.Executor.Shared
{
	///
	/// Cleans a string by removing disallowed character, operator, and/or mapping it to non-diacritic
	///

	public class SplitGroupNameCleaner
	{
		private bool _ignoreWhiteSpace = true;
		private bool _ignorePunctuation;
		private bool _ignoreDiacritics;
		// Support
		private HashSet<char> _setBadChar;

		private readonly StringBuilder _keyBuffer = new StringBuilder();
		private readonly TextInfo _textInfo = CultureInfo.CurrentCulture.TextInfo;

		#region Public methods

		public bool IgnoreWhiteSpace
		{
			get { return _ignoreWhiteSpace; }
			set { _ignoreWhiteSpace = value; }
		}

		public bool IgnorePunctuation
		{
			get { return _ignorePunctuation; }
			set { _ignorePunctuation = value; }
		}

		public bool IgnoreDiacritics
		{
			get { return _ignoreDiacritics; }
			set { _ignoreDiacritics = value; }
		}

		public HashSet<char> FileNameBadChars
		{
			get
			{
				if (_setBadChar == null)
				{
					_setBadChar = new HashSet<char>(Path.GetInvalidFileNameChars());
					// Adds these separators and wildcards to the platform list, so they are
					// removed even on platforms whose list omits them.
					_setBadChar.UnionWith(@"\/:*?<>|");
				}
				return _setBadChar;
			}
		}

		public string CleanName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{ return string.Empty; }
			int maxLength = value.Length;
			int ii = 0;
			char chrValue;
			HashSet<char> setBad = FileNameBadChars;
			while (ii < maxLength)
			{
				chrValue = value[ii];
				// Invalid-name characters are removed even when both ignore flags are off. With
				// the default settings, "a b/c" becomes "abc".
				if (setBad.Contains(chrValue))
				{ chrValue = (char)0; }
				else
				{
					if (_ignorePunctuation)
					{
						if (char.IsPunctuation(chrValue))
						{ chrValue = (char)0; }
					}
					if (_ignoreWhiteSpace)
					{
						if (char.IsWhiteSpace(chrValue))
						{ chrValue = (char)0; }
					}
				}
				// A zero char marks a dropped character, so any NUL already in the input is
				// dropped too.
				if (chrValue != 0)
				{
					if (_ignoreDiacritics)
					{ _keyBuffer.Append(DiacriticsHelper.ToNonDiacritic(chrValue)); }
					else
					{ _keyBuffer.Append(chrValue); }
				}
				ii++;
			}
			string strResult = _keyBuffer.ToString();
			_keyBuffer.Length = 0;
			return strResult;
		}
		#endregion
	}
}
