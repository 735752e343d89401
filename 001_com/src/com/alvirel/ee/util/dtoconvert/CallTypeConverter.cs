/*
 * Converts between CallType and CallTypeBoot by enum name, using lookup maps built once from every
 * value of each enum; a name missing from the target enum maps to its UNDEFINED value, and a null
 * input gives null.
 */
namespace com.alvirel.ee.util.dtoconvert;

using com.alvirel.ee.util.enums;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;

public abstract class CallTypeConverter : ABootConverter
{
    private static readonly ADMap<string, CallType?> MAP_OF_CALL_TYPES = createMapFromEnum(EnumHelper.getValues<CallType?>(typeof(CallType)));

    private static readonly ADMap<string, CallTypeBoot?> MAP_OF_BOOT_CALL_TYPES = createMapFromEnum(EnumHelper.getValues<CallTypeBoot?>(typeof(CallTypeBoot)));

    public static CallType? convert(CallTypeBoot? callTypeBoot)
    {
        return convertGeneric(callTypeBoot, MAP_OF_CALL_TYPES, CallType.UNDEFINED);
    }

    public static CallTypeBoot? convert(CallType? callType)
    {
        return convertGeneric(callType, MAP_OF_BOOT_CALL_TYPES, CallTypeBoot.UNDEFINED);
    }
}
