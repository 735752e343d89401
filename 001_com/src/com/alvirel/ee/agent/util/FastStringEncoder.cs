using System.Security.Cryptography;
using System.Text;

namespace com.alvirel.ee.agent.util
{

	/// <summary>
	/// To get the instance of FastStringEncoder and call 
	/// <code>FastStringEncoder.getInstance().calculateMd5(rawValue)</code>
	/// </summary>
	public class FastStringEncoder
	{
        /**
         * The Fast String Encoder instance.
         */
        private static readonly FastStringEncoder instance = new FastStringEncoder();

        /**
         * Get the Fast String Encoder instance
         * <code>FastStringEncoder.getInstance()</code>.
         * @return
         */
        public static FastStringEncoder getInstance()
        {
            return instance;
        }

        /**
         * Calculate an MD5 encoded value for the given rawValue, in order to hash it.
         * @param rawValue
         * @return encoded instance of a String.
         */
        public string calculateMd5(string rawValue)
        {
            // A new MD5 instance per call, because HashAlgorithm instances are not safe to share
            // between threads.
            using (var md5 = MD5.Create())
            {
                // UTF-8 bytes are hashed, so the result matches other UTF-8 MD5 implementations.
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(rawValue));

                var sb = new StringBuilder();
                for (var i = 0;i < hash.Length; i++)
                {
                    // Two lowercase hex digits per byte; the 16-byte digest yields a 32-character
                    // string.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
	}
}
