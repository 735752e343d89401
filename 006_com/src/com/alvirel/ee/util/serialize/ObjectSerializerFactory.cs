namespace com.alvirel.ee.util.serialize
{
	/// <summary>
	/// Holds the serializer the process set at start (the machine agent sets the DotNetSerializer)
	/// for the requests that marshal and unmarshal DTO details.
	/// </summary>
	internal static class ObjectSerializerFactory
	{
		private static volatile ObjectSerializer serializer;

		public static void setSerializer(ObjectSerializer objectSerializer)
		{
			serializer = objectSerializer;
		}

		public static ObjectSerializer getSerializer()
		{
			return serializer;
		}
	}
}
