/*
 * Cassandra rules for DBConfig: identifiers take letters, digits, '_' and '?', single quotes open
 * string literals, double quotes open identifiers, and UUIDs are supported.
 */
namespace com.alvirel.ee.util.sql
{
	public class CassandraConfig : DBConfig
	{

		public virtual bool isIdentifierCharacter(char ch)
		{
			return char.IsLetterOrDigit(ch) || ch == '_' || ch == '?';
		}

		public virtual bool supportsUUID()
		{
			return true;
		}

		public virtual bool isStringLiteralQuote(char ch)
		{
			return ch == '\'';
		}

		public virtual bool isIdentifierQuote(char ch)
		{
			return ch == '"';
		}
	}

}
