namespace com.alvirel.ee.util.serialize
{
	/// <summary>
	/// Marshal and unmarshal objects
	/// </summary>
	internal interface ObjectSerializer
	{
		/// <summary>
		/// marshalObject and unmarshalObject must round-trip; getContentType names the wire format
		/// for HTTP.
		/// </summary>
		byte[] marshalObject(object obj);
		object unmarshalObject(byte[] content);
		string getContentType();
	}
}
