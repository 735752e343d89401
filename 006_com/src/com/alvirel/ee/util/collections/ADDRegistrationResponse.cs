/*
 * Pairs a map of verified registered keys to nullable long values with a list of
 * controller-limited keys. Both are set once in the constructor into readonly fields and handed
 * back unchanged by the getters. A single static instance built from two nulls stands in as the
 * empty response.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.collections
{
    public class ADDRegistrationResponse
    {
        /// <summary>
        /// Hands back one shared instance whose map and list are both null, so callers of the two
        /// getters on it must cope with null.
        /// </summary>
        public static ADDRegistrationResponse getNullADDRegistrationResponse()
        {
            return nullADDRegistrationResponse;
        }

        public virtual System.Collections.Generic.IList<string> getControllerLimitedADDKeyList()
        {
            return controllerLimitedADDKeyList;
        }

        public virtual com.alvirel.ee.util.csspecific.collections.Map<string, long?> getVerifiedRegisteredADDs()
        {
            return verifiedRegisteredADDs;
        }

        private readonly com.alvirel.ee.util.csspecific.collections.Map<string, long?> verifiedRegisteredADDs;
        private readonly System.Collections.Generic.IList<string> controllerLimitedADDKeyList;
        /// <summary>
        /// Built during static initialization of the class, so every call to
        /// getNullADDRegistrationResponse returns this same object.
        /// </summary>
        private static readonly ADDRegistrationResponse nullADDRegistrationResponse = new ADDRegistrationResponse(null, null);

        public ADDRegistrationResponse(com.alvirel.ee.util.csspecific.collections.Map<string, long?> verifiedRegisteredADDs, System.Collections.Generic.IList<string> controllerLimitedADDKeyList)
        {
            this.verifiedRegisteredADDs = verifiedRegisteredADDs;
            this.controllerLimitedADDKeyList = controllerLimitedADDKeyList;
        }
    }
}
