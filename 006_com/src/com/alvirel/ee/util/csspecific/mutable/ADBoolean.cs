/*
 * A mutable holder for one bool value that a caller can read and replace after construction.
 * Equality compares the wrapped values. ToString, parse and the static ToString convert between
 * the holder and text. parse accepts only "true" or "false", and the match ignores letter case.
 */
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.util.csspecific.mutable {

    public sealed class ADBoolean {

        private const string TRUE = "true";
        private const string FALSE = "false";

        private bool value;

        public ADBoolean()
        {
            value = false;
        }

        public ADBoolean(bool val)
        {
            value = val;
        }

        public bool get()
        {
            return value;
        }

        public void set(bool newVal)
        {
            value = newVal;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ADBoolean))
            {
                return false;
            }

            return value == ((ADBoolean) obj).value;
        }

        /// <summary>
        /// The hash uses two fixed constants, one for false and one for true, so two equal holders
        /// always hash alike.
        /// </summary>
        public override int GetHashCode() {
            if (!value) {
                return 1237;
            }

            return 1231;
        }

        public override string ToString()  {
            if (!value) {
                return FALSE;
            }

            return TRUE;
        }

        /// <summary>
        /// parse returns null for null, empty or any other text; for example "TRUE" gives true,
        /// while "yes" and "1" give null.
        /// </summary>
        public static ADBoolean parse(string str) {

            if (StringOperations.eqIgnoresCase(TRUE, str)) {

                return new ADBoolean(true);
            }
            else if (StringOperations.eqIgnoresCase(FALSE, str)) {

                return new ADBoolean(false);
            }
            return null;
        }

        /// <summary>
        /// Convert.ToString on a bool yields "True" or "False" with a capital letter, unlike the
        /// instance ToString; a null holder yields "unknown".
        /// </summary>
        public static string ToString(ADBoolean adBoolean) {
            if (adBoolean != null) {
                return System.Convert.ToString(adBoolean.get());
            }

            return "unknown";
        }
    }

}
