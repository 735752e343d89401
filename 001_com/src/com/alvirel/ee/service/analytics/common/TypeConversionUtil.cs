/*
 * Converts a raw field value to the type named in its TypeConversionDetail. When the value cannot
 * be converted, it returns null and switches that detail off.
 */
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using System;
using System.Globalization;
namespace com.alvirel.ee.service.analytics.common
{

	public sealed class TypeConversionUtil
	{
	    private static readonly ILogger LOGGER = new AlviRel.Log.LazyLogger("com.alvirel.ee.service.analytics.Analytics");

        private TypeConversionUtil()
		{
		}

        public static object castField(string fieldName, object objValue, TypeConversionDetail typeDetail)
		{
			try
			{
				// A missing name or value returns null without disabling the conversion.
				if (fieldName == null || objValue == null)
				{
					return null;
				}

				string strValue = objValue.ToString();
				ConversionType? type = typeDetail.getType();

                // Booleans accept only "true" or "false" in any letter case. Any other text, such
                // as "yes", disables the detail.
                if (type == ConversionType.TYPE_BOOLEAN)
				{
					if (StringOperations.eqIgnoresCase(strValue, "true")) //$NON-NLS-1$
					{
						return true;
					}
                    else if (StringOperations.eqIgnoresCase(strValue, "false")) //$NON-NLS-1$
					{
						return false;
					}
                    else
					{
						disableField(fieldName, strValue, typeDetail, null);
						return null;
					}
				}
                else if (type == ConversionType.TYPE_NUM)
				{
					// Parsing uses the invariant culture, so "2.5" reads as 2.5 on every machine.
					// Text such as "abc" throws, and the catch below disables the detail.
					return Convert.ToDouble(strValue, CultureInfo.InvariantCulture);
				}
                else if (type == ConversionType.TYPE_STRING)
				{
					return strValue.ToString();
				}
				else
				{
					// A null or unrecognised conversion type also disables the detail.
					disableField(fieldName, strValue, typeDetail, null);
					return null;
				}
			}
			catch (Exception e)
			{
			    disableField(fieldName, objValue, typeDetail, e);
				return null;
			}
		}

		private static void disableField(string fieldName, object value, TypeConversionDetail typeDetail, Exception e)
		{
			LOGGER.Error(e, $"There was an error trying to convert field [{fieldName}] with value [{value}] into type [{typeDetail.getType()}], this configuration will be disabled until the next time a configuration is received.");

			// Only the detail's enabled flag changes. The logged exception is null on the paths
			// that did not throw.
			typeDetail.setEnabled(false);
		}
	}
}
