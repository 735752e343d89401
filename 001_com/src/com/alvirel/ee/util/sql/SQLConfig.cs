/*
 * General SQL rules for DBConfig: identifiers also allow '$', both quote kinds open string
 * literals, backticks quote identifiers, and UUIDs are not supported.
 */
namespace com.alvirel.ee.util.sql
{
	public class SQLConfig : DBConfig
	{

		public virtual bool isIdentifierCharacter(char ch)
		{
			return char.IsLetterOrDigit(ch) || ch == '_' || ch == '$' || ch == '?';
		}

		public virtual bool supportsUUID()
		{
			return false;
		}

		public virtual bool isStringLiteralQuote(char ch)
		{
			return ch == '\'' || ch == '"';
		}

		public virtual bool isIdentifierQuote(char ch)
		{
			return ch == '`';
		}
	}

}
