/*
 * decryptPassword returns null for every input.
 */
using System.Security.Cryptography;

namespace com.alvirel.ee.util.encrypt {
    internal class EncryptorDecryptor {
        public static string decryptPassword(string encryptedPassword) {
            return null;
        }
    }
}
