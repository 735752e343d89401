namespace Google.Protobuf
{
    /// <summary>
    /// Abstraction for reading a value.
    /// This either copies the parse context to make a snapshot,
    /// or it's a reference to the original context.
    /// If possible, this should be converted a ref struct.
    /// </summary>
    internal delegate TValue ValueReader<out TValue>(ref ParseContext ctx);
}
