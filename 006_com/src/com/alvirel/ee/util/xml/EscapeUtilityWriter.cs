/*
 * A StringWriter over a StringBuilder of chosen initial capacity, with lower-case write overloads
 * that forward to the standard Write methods.
 */
namespace com.alvirel.ee.util.xml
{

    internal class EscapeUtilityWriter : System.IO.StringWriter
	{
        public EscapeUtilityWriter(int initialSize) : base(new System.Text.StringBuilder(initialSize))
        {
        }

        /// <summary>
        /// The third argument is used as a character count starting at index i, not as an end
        /// index.
        /// </summary>
        public void write(string str, int i, int firstAmp)
        {
            this.Write(str.ToCharArray(), i, firstAmp);
        }

        public void write(char c)
        {
            this.Write(c);
        }

        public void write(string str)
        {
            this.Write(str);
        }

        public void write(int i)
        {
            this.Write((char)i);
        }
    }

}
