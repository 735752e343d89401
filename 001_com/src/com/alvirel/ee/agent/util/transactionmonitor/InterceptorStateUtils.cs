/*
 * Combines interceptor state flags kept as bits of one byte, which may be wrapped inside a
 * CrossAppBreadCrumb. calculateState builds that byte from booleans, mergeStatus ORs a child's
 * bits into a parent's state, and isBitSetInState tests a bit mask. A zero byte is carried as
 * null.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.util.transactionmonitor
{
    public class InterceptorStateUtils 
    {
    internal static ILogger logger = new LazyLogger("com.alvirel.tm.InterceptorStateUtils");

    private static byte ZERO_BYTE = (byte)0;

    public static object mergeStatus(object parentInterceptorState, bool ownsCrc)
    {

        // Owning maps to bit 1; not owning passes no value, so the parent state comes back
        // unchanged except that zero becomes null.
        return mergeStatus(parentInterceptorState, ownsCrc ? new byte?((byte)1) : default(byte?));
    }

    public static object mergeStatus(object parentInterceptorState, byte? currentInterceptorState)
    {
        object mergedState = parentInterceptorState;
        // When the state is wrapped, the merge works on the inner object and writes the result
        // back into the same breadcrumb, which is returned instead of the raw byte.
        if (parentInterceptorState is CrossAppBreadCrumb) {
            mergedState = ((CrossAppBreadCrumb)parentInterceptorState).getWrappedStateObject();
        }

        object returnedState;

        if (mergedState == null) {
            returnedState = currentInterceptorState;
        } else if (!currentInterceptorState.HasValue) {
            returnedState = mergedState;
        } else if (mergedState is byte?) {
            returnedState = mergeStatusByte((byte?)mergedState, currentInterceptorState);
        } else {
            logger.Warn("Interceptor return state is not of Byte type");
            returnedState = currentInterceptorState;
        }

        if (parentInterceptorState is CrossAppBreadCrumb) {
            ((CrossAppBreadCrumb)parentInterceptorState).setWrappedStateObject(returnNullWhenZero(returnedState));
            return parentInterceptorState;
        }
        return returnNullWhenZero(returnedState);

    }

    private static object mergeStatusByte(byte? parentInterceptorState, byte? currentInterceptorState)
    {

        return returnNullWhenZero((object)(byte)((int?)parentInterceptorState | (int?)currentInterceptorState));
    }

    private static object returnNullWhenZero(object retValue)
    {
        if (retValue is byte?) {
            // Zero means no flags, so it is reported as null, the same as having no state.
            if ((int?)((byte?)retValue) == ZERO_BYTE) {
                return null;
            }
        }
        return retValue;
    }

    public static object calculateState(bool discoveredSEP, bool discoveredTransientBT, bool discoveredLiveModeBT, bool ownsCRC, bool ownsCTC)
    {

        // The bits are 1 for ownsCRC, 2 for ownsCTC, 4 for SEP, 8 for transient BT and 16 for
        // live-mode BT; for example, SEP plus ownsCRC gives 5.
        byte result = 0;

        if (discoveredSEP) {
            result = (byte)(result | 4);
        }
        if (discoveredTransientBT) {
            result = (byte)(result | 8);
        }
        if (discoveredLiveModeBT) {
            result = (byte)(result | 16);
        }
        if (ownsCRC) {
            result = (byte)(result | 1);
        }
        if (ownsCTC) {
            result = (byte)(result | 2);
        }

        return Convert.ToByte(result);
    }

    public static bool isBitSetInState(object state, byte bitToCheck)
    {
        object crcBaseState = state;
        if (state is CrossAppBreadCrumb) {
            crcBaseState = ((CrossAppBreadCrumb)crcBaseState).getWrappedStateObject();
        }
        if (!(crcBaseState is byte?)) {
            return false;
        }
        // Null or non-byte states report false. For state 5 and bit 4, 5 & 4 is 4, so the result
        // is true; a mask with several bits needs every one of them set.
        return ((int?)((byte?)crcBaseState) & bitToCheck) == bitToCheck;
    }
	}
}
