/*
 * Serializes ADThrowable arrays to a protobuf byte payload and reads such payloads back.
 * marshalObject maps each throwable and its stack frames onto the generated protobuf types and
 * encodes them through ProtobufPayload. unmarshalObject decodes the bytes and returns the protobuf
 * ADThrowableList itself; it converts back to ADThrowable only to build a trace message. The
 * paired converters mirror each other: outgoing null strings are skipped because generated
 * protobuf string fields reject null, and incoming empty strings and zero line numbers are treated
 * as unset.
 */
using AlviRel.Log;
using AlviRel.Utils.Communication;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Collections.Generic;

namespace com.alvirel.ee.util.serialize
{
	internal class DotNetSerializer : ObjectSerializer
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.error.DotNetSerializer");

		public byte[] marshalObject(object obj)
		{
			// Anything that is not an ADThrowable[] becomes null through the as cast, and the
			// method then returns null. The interpolated trace text is built before this check,
			// even when tracing is off.
			ADThrowable[] throwables = obj as ADThrowable[];
			Com.Ralbevel.Ee.Dto.Pb.ADThrowableList aDThrowableList;
			Log.Trace($"Payload to marshall: {com.alvirel.ee.util.collections.CollectionHelper.arrayToString<ADThrowable>(throwables)}");
			if (throwables == null)
			{
				return null;
			}
			aDThrowableList = new Com.Ralbevel.Ee.Dto.Pb.ADThrowableList();
			foreach (ADThrowable adThrowable in throwables)
			{
				aDThrowableList.AdthrowableList.Add(ConvertAdThrowable(adThrowable));
			}
			return ProtobufPayload.Convert(aDThrowableList);
		}

		private static Com.Ralbevel.Ee.Dto.Pb.ADThrowable ConvertAdThrowable(ADThrowable adThrowable)
		{
			if (adThrowable == null)
			{
				return null;
			}
			Com.Ralbevel.Ee.Dto.Pb.ADThrowable aDThrowable = new Com.Ralbevel.Ee.Dto.Pb.ADThrowable();
			if (adThrowable.getClassName() != null)
			{
				aDThrowable.ClassName = adThrowable.getClassName();
			}
			if (adThrowable.getAdStackTraceElements() != null)
			{
				ADStackTraceElement[] adStackTraceElements = adThrowable.getAdStackTraceElements();
				foreach (ADStackTraceElement stackTraceElement in adStackTraceElements)
				{
					// Frames are added in array order, so the stack order is kept in the payload.
					aDThrowable.AdStackTraceElements.Add(ConvertSte(stackTraceElement));
				}
			}
			return aDThrowable;
		}

		private static ADThrowable ConvertFromPbAdThrowable(Com.Ralbevel.Ee.Dto.Pb.ADThrowable pbThrowable)
		{
			if (pbThrowable == null)
			{
				return null;
			}
			ADThrowable aDThrowable = new ADThrowable();
			// Protobuf strings default to empty, so an empty class name is treated as unset and
			// setClassName is not called.
			if (pbThrowable.ClassName != string.Empty)
			{
				aDThrowable.setClassName(pbThrowable.ClassName);
			}
			if (pbThrowable.AdStackTraceElements != null)
			{
				// When the repeated field is present but empty, this yields a zero-length array.
				ADStackTraceElement[] elements = new ADStackTraceElement[pbThrowable.AdStackTraceElements.Count];
				for (int i = 0; i < pbThrowable.AdStackTraceElements.Count; i++)
				{
					elements[i] = ConvertFromPbSte(pbThrowable.AdStackTraceElements[i]);
				}
				aDThrowable.setAdStackTraceElements(elements);
			}
			return aDThrowable;
		}

		private static Com.Ralbevel.Ee.Dto.Pb.ADStackTraceElement ConvertSte(ADStackTraceElement stackTraceElement)
		{
			if (stackTraceElement == null)
			{
				return null;
			}
			Com.Ralbevel.Ee.Dto.Pb.ADStackTraceElement aDStackTraceElement = new Com.Ralbevel.Ee.Dto.Pb.ADStackTraceElement();
			if (stackTraceElement.getClassName() != null)
			{
				aDStackTraceElement.ClassName = stackTraceElement.getClassName();
			}
			if (stackTraceElement.getMethodName() != null)
			{
				aDStackTraceElement.MethodName = stackTraceElement.getMethodName();
			}
			if (stackTraceElement.getFileName() != null)
			{
				aDStackTraceElement.FileName = stackTraceElement.getFileName();
			}
			aDStackTraceElement.LineNumber = stackTraceElement.getLineNumber();
			return aDStackTraceElement;
		}

		private static ADStackTraceElement ConvertFromPbSte(Com.Ralbevel.Ee.Dto.Pb.ADStackTraceElement pbSte)
		{
			if (pbSte == null)
			{
				return null;
			}
			ADStackTraceElement aDStackTraceElement = new ADStackTraceElement();
			if (pbSte.ClassName != string.Empty)
			{
				aDStackTraceElement.setClassName(pbSte.ClassName);
			}
			if (pbSte.MethodName != string.Empty)
			{
				aDStackTraceElement.setMethodName(pbSte.MethodName);
			}
			if (pbSte.FileName != string.Empty)
			{
				aDStackTraceElement.setFileName(pbSte.FileName);
			}
			// Zero is the protobuf default, so a frame whose line number was 0 comes back without
			// setLineNumber being called.
			if (pbSte.LineNumber != 0)
			{
				aDStackTraceElement.setLineNumber(pbSte.LineNumber);
			}
			return aDStackTraceElement;
		}

		public object unmarshalObject(byte[] content)
		{
			// The result is returned as the protobuf list, not as ADThrowable[], so callers
			// receive the generated message type.
			Com.Ralbevel.Ee.Dto.Pb.ADThrowableList aDThrowableList = ProtobufPayload.Convert<Com.Ralbevel.Ee.Dto.Pb.ADThrowableList>(Com.Ralbevel.Ee.Dto.Pb.ADThrowableList.Parser, content);
			// Converting back to ADThrowable happens only when trace logging is on, and only to
			// render readable frames in the log message.
			if (Log.IsTraceEnabled)
			{
				List<ADThrowable> list = new List<ADThrowable>();
				foreach (Com.Ralbevel.Ee.Dto.Pb.ADThrowable adthrowable in aDThrowableList.AdthrowableList)
				{
					list.Add(ConvertFromPbAdThrowable(adthrowable));
				}
				Log.Trace($"Unmarshalled payload: {com.alvirel.ee.util.collections.CollectionHelper.collectionToString<ADThrowable>(list)}");
			}
			return aDThrowableList;
		}

		public string getContentType()
		{
			return "application/ralbevel-protobuf-serializer";
		}
	}
}
