/*
 * Adds an extension method that compares two byte arrays by length and then byte by byte.
 */
namespace AlviRel.Controller_api.Communication.Http
{
    static class X509Extensions
    {
        public static bool SequenceEqual(this byte[] first, byte[] second)
        {
            // A null on either side, even both null, gives false; {1,2} against {1,3} fails at
            // index 1, and {1,2} against {1,2} returns true.
            if (first == null || second == null)
            {
                return false;
            }

            if (first.Length != second.Length)
            {
                return false;
            }

            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
