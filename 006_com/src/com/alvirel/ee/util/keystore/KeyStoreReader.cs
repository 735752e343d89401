/*
 * Both getKeyStore overloads return null whatever their arguments. Both carry the
 * JavaNotImplemented attribute, so callers must treat the result as possibly null.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.util.keystore {
    internal class KeyStoreReader {

        public const string DEFAULT_KEYSTORE_FILE_NAME = "";

        [JavaNotImplemented]
        public static AlviRel.Utils.Wrappers.KeyStore? getKeyStore(string fileName, string password, string configDir, bool allowMissingPasswordForRead) {
            return null;
        }

        [JavaNotImplemented]
        public static AlviRel.Utils.Wrappers.KeyStore getKeyStore(string fileName, string configDir) {
            return null;
        }
    }
}
