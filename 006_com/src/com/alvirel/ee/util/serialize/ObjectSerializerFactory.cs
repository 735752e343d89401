namespace com.alvirel.ee.util.serialize
{
	/// <summary>
	/// Holds the serializer that marshals error details for the controller; the machine agent sets
	/// it at start, and until then the .NET serializer is used.
	/// </summary>
	internal static class ObjectSerializerFactory
	{
		private static volatile ObjectSerializer serializer = new DotNetSerializer();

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
