namespace Ionic.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary>No flush at all.</summary>
        None = 0,

        /// <summary>Closes the current block, but doesn't flush it to
        /// the output.
        /// </summary>
        Partial,

        /// <summary>
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output should be aligned on a byte
        /// boundary.  You might use this in a streaming communication scenario, so that
        /// the decompressor can get all input data available so far. When using this
        /// with a ZlibCodec, <c>AvailableBytesIn</c> will be zero after the call if
        /// enough output space NextOut has been provided.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as
        /// with <c>FlushType.Sync</c>, but also, the compression state should be reset
        /// so that decompression can restart from this point if previous compressed
        /// data has been damaged or if random access is desired.  Using
        /// <c>FlushType.Full</c> too often can significantly degrade the compression.
        /// </summary>
        Full,

        /// <summary>Signals the end of the compression/decompression stream.</summary>
        Finish,
    }

    /// <summary>
    /// The compression level to be used when using a DeflateStream or ZlibStream with CompressionMode.Compress.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// None means that the data will be simply stored, with no change at all.
        /// </summary>
        None= 0,
        
        /// <summary>
        /// Same as None.
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest speed of compression, but the least amount of compression
        /// also.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// Synonymous with Level1
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// Synonymous with Level2
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// Synonymous with Level3
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// Synonymous with Level4
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// Synonymous with Level5
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// The default compression level, with a good balance of speed and compression efficiency.
        /// </summary>
        Default = 6,

        /// <summary>
        /// Synonymous with Level6
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// Synonymous with Level7
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// Synonymous with Level8
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// The maximum compression level, which typically gives the best compression, but is also the slowest.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// Same as <see cref="BestCompression"/>.
        /// </summary>
        Level9 =9,
    }

    /// <summary>
    /// Describes options for how the compression algorithm is executed.  Different strategies
    /// work better on different sorts of data.  The strategy parameter can affect the compression
    /// ratio and the speed of compression but not the correctness of the compresson.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used most effectively
        /// with data produced by a filter or predictor.  By this definition, filtered
        /// data consists mostly of small values with a somewhat random
        /// distribution.  In this case, the compression algorithm is tuned to
        /// compress them better.  The effect of <c>Filtered</c> is to force more
        /// Huffman coding and less string matching; it is slightly intermediate
        /// between <c>Default</c> and <c>HuffmanOnly</c>.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using HuffmanOnly will force the compressor to do Huffman encoding only,
        /// with no string matching.
        /// </summary>
        HuffmanOnly = 2,
    }

   /// <summary>
   /// An enum to specify the direction of transcoding - whether to compress or decompress. 
   /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Used to specify that the stream should compress the data.
        /// </summary>
        Compress,

        /// <summary>
        /// Used to specify that the stream should decompress the data.
        /// </summary>
        Decompress
    }
}
