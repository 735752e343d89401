/*
 * Folds stack frames into one hash with a 31-multiplier list formula. A null array gives 0, an
 * empty array gives 1, and each frame is folded in as 31 * hash + frameHash, so frame order
 * changes the result.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class StackTraceHelperLanguageSpecific
	{

		internal static int getSteArrayHashCode(AlviRel.Utils.Wrappers.StackTraceElement[] identifyingFrames)
		{
			int hashCode = 0;
			if (identifyingFrames != null)
			{
				hashCode = 1;
				for (int i = 0; i < identifyingFrames.Length; i++)
				{
					hashCode = 31 * hashCode + getHashCode(identifyingFrames[i]);
				}
			}
			return hashCode;
		}

		private static int getHashCode(AlviRel.Utils.Wrappers.StackTraceElement traceElement)
		{
			if (traceElement == null)
			{
				return 0;
			}
			// A null frame counts as 0. Class name, method name, file name (0 when null) and line
			// number are folded in that order, so the line number also feeds the result.
			int result = 31 * traceElement.getClassName().GetHashCode() + traceElement.getMethodName().GetHashCode();
			result = 31 * result + (traceElement.getFileName() == null ? 0 : traceElement.getFileName().GetHashCode());
			result = 31 * result + traceElement.getLineNumber();
			return result;
		}
	}

}
