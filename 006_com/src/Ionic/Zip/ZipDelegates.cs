using System;
using System.IO;
using Ionic.Zlib;

namespace Ionic.Zip
{
    /// <summary>
    /// Delegate in which the application writes the content of an entry to the given stream.
    /// </summary>
    public delegate void WriteDelegate(string entryName, Stream stream);

    /// <summary>
    /// Delegate in which the application opens the stream that supplies the content of an entry.
    /// </summary>
    public delegate Stream OpenDelegate(string entryName);

    /// <summary>
    /// Delegate in which the application closes the stream opened for an entry.
    /// </summary>
    public delegate void CloseDelegate(string entryName, Stream stream);

    /// <summary>
    /// Delegate in which the application chooses the compression level for a file.
    /// </summary>
    public delegate CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);
}
