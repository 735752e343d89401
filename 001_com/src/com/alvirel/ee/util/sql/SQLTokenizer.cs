using System.Text;

namespace com.alvirel.ee.util.sql
{
    /// <summary>
    /// Splits a SQL statement into tokens (whitespace runs, quoted strings, quoted identifiers,
    /// numbers, words and single punctuation characters). The reduced string is the statement
    /// with every string and number literal replaced by "?", so statements that differ only in
    /// their values reduce to the same text and no value is reported; the statement type comes
    /// from its first keyword.
    /// </summary>
    public class SQLTokenizer : BaseTokenizer
    {
        public enum StatementType
        {
            QUERY,
            INSERT,
            UPDATE,
            DELETE,
            CALLABLE,
            DDL
        }

        public const string PLACEHOLDER = "?";

        private readonly string original;

        public SQLTokenizer(string sql) : base(sql)
        {
            original = sql ?? "";
        }

        public override bool nextToken()
        {
            tokenPos += tokenLength;
            tokenLength = 0;
            if (isEOF())
            {
                return false;
            }
            char c = fullArray[tokenPos];
            if (isWhitespace(c))
            {
                while (tokenPos + tokenLength < fullLength && isWhitespace(fullArray[tokenPos + tokenLength]))
                {
                    tokenLength++;
                }
            }
            else if (c == SINGLE_QUOTE || c == DOUBLE_QUOTE || c == '[' || c == '`')
            {
                tokenLength = quotedLength(c == '[' ? ']' : c);
            }
            else if (isWordStart(c))
            {
                tokenLength = 1;
                while (tokenPos + tokenLength < fullLength && isWordPart(fullArray[tokenPos + tokenLength]))
                {
                    tokenLength++;
                }
            }
            else if (startsNumber())
            {
                tokenLength = numberLength();
            }
            else
            {
                tokenLength = 1;
            }
            return true;
        }

        /// <summary>
        /// The length of the quoted token at the token position up to its closing quote; a quote
        /// written twice inside stands for itself. An unclosed quote runs to the end.
        /// </summary>
        private int quotedLength(char close)
        {
            int i = tokenPos + 1;
            while (i < fullLength)
            {
                if (fullArray[i] == close)
                {
                    if (i + 1 < fullLength && fullArray[i + 1] == close && close != ']')
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1 - tokenPos;
                }
                i++;
            }
            return fullLength - tokenPos;
        }

        /// <summary>
        /// A number starts with a digit, or with a dot followed by a digit. A minus sign is left
        /// as an operator of its own, so "a-1" keeps its minus.
        /// </summary>
        private bool startsNumber()
        {
            char c = fullArray[tokenPos];
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            return c == '.' && tokenPos + 1 < fullLength && fullArray[tokenPos + 1] >= '0' && fullArray[tokenPos + 1] <= '9';
        }

        private int numberLength()
        {
            int i = tokenPos;
            if (fullArray[i] == '0' && i + 1 < fullLength && fullArray[i + 1] == 'X')
            {
                i += 2;
                while (i < fullLength && (isDigit(fullArray[i]) || (fullArray[i] >= 'A' && fullArray[i] <= 'F')))
                {
                    i++;
                }
                return i - tokenPos;
            }
            while (i < fullLength && (isDigit(fullArray[i]) || fullArray[i] == '.'))
            {
                i++;
            }
            if (i < fullLength && fullArray[i] == 'E' && i + 1 < fullLength && (isDigit(fullArray[i + 1]) || ((fullArray[i + 1] == '-' || fullArray[i + 1] == '+') && i + 2 < fullLength && isDigit(fullArray[i + 2]))))
            {
                i += 2;
                while (i < fullLength && isDigit(fullArray[i]))
                {
                    i++;
                }
            }
            return i - tokenPos;
        }

        private static bool isDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool isWhitespace(char c)
        {
            return char.IsWhiteSpace(c);
        }

        private static bool isWordStart(char c)
        {
            return char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$' || c == ':';
        }

        private static bool isWordPart(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }

        private string originalToken()
        {
            return original.Substring(tokenPos, tokenLength);
        }

        /// <summary>
        /// The statement with its string and number literals replaced by "?"; words, quoted
        /// identifiers, operators and whitespace are kept as written.
        /// </summary>
        public virtual string getReducedString()
        {
            reset();
            StringBuilder reduced = new StringBuilder(fullLength);
            while (nextToken())
            {
                char c = fullArray[tokenPos];
                if (c == SINGLE_QUOTE || (tokenLength > 0 && startsNumber()))
                {
                    reduced.Append(PLACEHOLDER);
                }
                else
                {
                    reduced.Append(originalToken());
                }
            }
            reset();
            return reduced.ToString();
        }

        /// <summary>
        /// The kind of statement its first keyword names (leading parentheses and whitespace
        /// skipped); null for any other statement.
        /// </summary>
        public virtual StatementType? getStatementType()
        {
            reset();
            string keyword = null;
            while (nextToken())
            {
                char c = fullArray[tokenPos];
                if (isWhitespace(c) || c == '(')
                {
                    continue;
                }
                if (isWordStart(c))
                {
                    keyword = tokenToString();
                }
                break;
            }
            reset();
            switch (keyword)
            {
                case "SELECT":
                case "WITH":
                    return StatementType.QUERY;
                case "INSERT":
                    return StatementType.INSERT;
                case "UPDATE":
                    return StatementType.UPDATE;
                case "DELETE":
                    return StatementType.DELETE;
                case "CALL":
                case "EXEC":
                case "EXECUTE":
                    return StatementType.CALLABLE;
                case "CREATE":
                case "ALTER":
                case "DROP":
                case "TRUNCATE":
                    return StatementType.DDL;
                default:
                    return null;
            }
        }
    }
}
