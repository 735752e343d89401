namespace com.alvirel.ee.util.collections;

using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

/// <summary>
/// Immutable pair of verified entries with their ids and the keys the controller limited; either
/// part may be null.
/// </summary>
public class ADDRegistrationResponse
{
    /// <summary>
    /// A shared instance with both parts null, for the case where no new entries were verified.
    /// </summary>
    public static readonly ADDRegistrationResponse NULL_ADD_REGISTRATION_RESPONSE = new ADDRegistrationResponse(null, null);
    private readonly ADMap<string, long?> verifiedRegisteredADDs;
    private readonly IList<string> controllerLimitedADDKeyList;

    /// <summary>
    /// Default constructor. </summary>
    /// <param name="verifiedRegisteredADDs"> - will be Null if no new ADDs are verified </param>
    /// <param name="controllerLimitedADDKeyList"> - will be Null if no new ADDs are verified </param>
    public ADDRegistrationResponse(ADMap<string, long?> verifiedRegisteredADDs, IList<string> controllerLimitedADDKeyList)
    {
        this.verifiedRegisteredADDs = verifiedRegisteredADDs;
        this.controllerLimitedADDKeyList = controllerLimitedADDKeyList;
    }

    public virtual ADMap<string, long?> getVerifiedRegisteredADDs()
    {
        return verifiedRegisteredADDs;
    }

    public virtual IList<string> getControllerLimitedADDKeyList()
    {
        return controllerLimitedADDKeyList;
    }

    /// <summary>
    /// Always returns the same shared instance, so callers may compare by reference.
    /// </summary>
    public static ADDRegistrationResponse getNullADDRegistrationResponse()
    {
        return ADDRegistrationResponse.NULL_ADD_REGISTRATION_RESPONSE;
    }
}
