/*
 * Base class for character-level SQL tokenizers. The input is copied once into a char array,
 * uppercased by default, and subclasses move a cursor by implementing nextToken, which sets
 * tokenPos and tokenLength. The helpers here inspect characters relative to tokenPos, test for
 * quotes, digits and literal sequences, and convert the current span to an int or a string.
 * findNext calls nextToken repeatedly until the current position matches, leaving the cursor on
 * the match when it returns true.
 */
using System;

namespace com.alvirel.ee.util.sql
{

	public abstract class BaseTokenizer
	{
		protected internal static readonly char[] WHITESPACE = new char[]{'\t', '\r', '\n', ' '};
		/// <summary>
		/// These arrays may reference the constants declared below them because const values are
		/// fixed at compile time.
		/// </summary>
		protected internal static readonly char[] SINGLE_QUOTE_ARRAY = new char[]{SINGLE_QUOTE};
		protected internal static readonly char[] DOUBLE_QUOTE_ARRAY = new char[]{DOUBLE_QUOTE};
		public const char SINGLE_QUOTE = '\'';
		public const char DOUBLE_QUOTE = '"';
		public const char ESCAPE_CHAR = '\\';

		/// <summary>
		/// Start index of the current token in fullArray; tokenLength, its length, bounds
		/// tokenToInt and tokenToString.
		/// </summary>
		protected internal int tokenPos;
		protected internal int tokenLength;
		protected internal char[] fullArray;
		protected internal int fullLength;
		private bool convertToUpperCase;

		public abstract bool nextToken();

		public BaseTokenizer(string newStr) : this(newStr,true)
		{

		}

		public BaseTokenizer(string newStr,bool convertToUpperCase)
		{
			this.convertToUpperCase = convertToUpperCase;
			setStr(newStr);
		}

		private void setStr(string newStr)
		{
			if (newStr == null)
			{
				newStr = "";
			}
			// ToUpper uses the current culture, so how non-ASCII letters fold depends on it.
			if (convertToUpperCase)
			{
				this.fullArray = newStr.ToUpper().ToCharArray();
			}
			else
			{
				this.fullArray = newStr.ToCharArray();
			}
			this.fullLength = fullArray.Length;
			reset();
		}

		public virtual char getChar()
		{
			return getChar(0);
		}

		/// <summary>
		/// Returns '\0' past the end instead of throwing, so callers can peek ahead. Only the upper
		/// bound is checked, and isMember tests tokenPos before reading offset -1.
		/// </summary>
		public virtual char getChar(int offset)
		{
			if (tokenPos + offset >=  fullLength)
			{
				return '\0';
			}
			else
			{
				return fullArray[tokenPos + offset];
			}
		}

		/// <summary>
		/// Compares at tokenPos regardless of tokenLength. With uppercasing on, str2 must itself be
		/// uppercase to match.
		/// </summary>
		public virtual bool matches(char[] str2)
		{
			if ((tokenPos + str2.Length) > fullLength)
			{
				return false;
			}

			int i = 0;
			foreach (char element in str2)
			{
				if (fullArray[tokenPos + i] != element)
				{
					return false;
				}
				++i;
			}
			return true;
		}

		public virtual bool findNext(char[] chars)
		{
			while (nextToken())
			{
				if (isMatch(chars))
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool findNext(char chr)
		{
			while (nextToken())
			{
				if (isMatch(chr))
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool isEOF()
		{
			if (tokenPos >= fullLength)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public virtual bool isMatch(char chr)
		{
			if (getChar() == chr)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public virtual bool isMatch(char[] str)
		{
			if (matches(str))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// A character at position 0 has nothing before it and always counts. Only the single
		/// preceding character is checked, so a quote after "\\" is also treated as escaped.
		/// </summary>
		public virtual bool isMember(char[] members)
		{
			for (int i = 0; i < members.Length; i++)
			{
				// If the quote is escaped, we do not count it as a quote.
				if (getChar() == members[i])
				{
					if (tokenPos != 0)
					{
						char back1 = getChar(-1);
						if (back1 == ESCAPE_CHAR)
						{
							return false;
						}
					}
					return true;
				}
			}
			return false;
		}

		public virtual bool isQuote()
		{
			return (isSingleQuote() || isDoubleQuote());
		}

		public virtual bool isSingleQuote()
		{
			return isMember(SINGLE_QUOTE_ARRAY);
		}

		public virtual bool isDoubleQuote()
		{
			return isMember(DOUBLE_QUOTE_ARRAY);
		}

		public virtual bool isNumeric(int offset)
		{
			if ((getChar(offset) >= '0') && (getChar(offset) <= '9'))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		// Includes numbers, negative numbers and decimals 
		public virtual bool isFullNumeric(int offset)
		{
			if ((getChar(offset) >= '0') && (getChar(offset) <= '9'))
			{
				return true;
			}
			if ((getChar(offset) == '-') || (getChar(offset) == '.') || (getChar(offset) == 'E'))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		// Includes numbers, negative numbers and decimals 
		public virtual bool isNumeric()
		{
			if (isEOF())
			{
				return false;
			}
			if (isNumeric(0))
			{
				return true;
			}
			if ((getChar() == '-') || (getChar() == '.') || (getChar() == 'E'))
			{
				if (tokenPos + 1 >= fullLength)
				{
					return false;
				}
				if (isNumeric(1))
				{
					return true;
				}
			}
			return false;
		}

		public virtual void reset()
		{
			this.tokenPos = 0;
			this.tokenLength = 0;
		}

		public virtual int tokenToInt()
		{
			return tokenToInt(0);
		}

		/// <summary>
		/// Accumulates digits from offset and stops at the first '.'. For "12.7": 0*10+1=1, then
		/// 1*10+2=12. Other characters are not validated, so callers must position the token on
		/// digits; offset 1 skips a leading sign in "-12".
		/// </summary>
		public virtual int tokenToInt(int offset)
		{
			int value = 0;
			for (int i = offset; i < tokenLength; i++)
			{
				int chr = fullArray[tokenPos + i];
				if (chr == '.')
				{
					break;
				}
				value = value * 10 + (chr - '0');
			}
			return value;
		}

		/// <summary>
		/// Copies tokenLength characters starting at tokenPos into a new string.
		/// </summary>
		public virtual string tokenToString()
		{
			char[] destArray = new char[tokenLength];
			Array.Copy(fullArray, tokenPos, destArray, 0, tokenLength);
			return new string(destArray);
		}

		/// <summary>
		/// Returns the whole input, uppercased if enabled, not just the current token.
		/// </summary>
		public override string ToString()
		{
			return new string(fullArray);
		}
	}

}
