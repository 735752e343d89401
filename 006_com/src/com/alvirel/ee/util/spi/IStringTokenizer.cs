/*
 * Steps through a string's tokens one at a time and can count them.
 */
namespace com.alvirel.ee.util.spi
{
	internal interface IStringTokenizer
	{
		bool hasMoreElements();
		bool hasMoreTokens();
		string nextToken();
		int countTokens();
	}
}
