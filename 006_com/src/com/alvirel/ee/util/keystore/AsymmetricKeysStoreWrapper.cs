/*
 * The constructor takes five strings and does nothing with them.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.util.keystore {
    public class AsymmetricKeysStoreWrapper {

        [JavaNotImplemented]
        public AsymmetricKeysStoreWrapper(string p1, string p2, string p3, string p4, string p5) {
        }

    }

}
