/*
 * Declares a KeyStore class holding no state, with only a parameterless constructor.
 */
using System.Security.Cryptography.X509Certificates;

namespace AlviRel.Utils.Wrappers
{
    public class KeyStore
    {
        public KeyStore()
        {

        }
    }
}
