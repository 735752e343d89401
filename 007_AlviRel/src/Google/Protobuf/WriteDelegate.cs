namespace Google.Protobuf
{
    /// <summary>
    /// Write delegate  for serializable type.
    /// If possible, this should be converted a ref struct.
    /// </summary>
    internal delegate void ValueWriter<T>(ref WriteContext ctx, T value);
}
