using System;

namespace Ionic.Zip
{
    /// <summary>
    /// An enum that provides the various encryption algorithms supported by this library. 
    /// </summary>
    public enum EncryptionAlgorithm
    {
        /// <summary>
        /// No encryption at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Traditional or Classic pkzip encryption.
        /// </summary>
        PkzipWeak,

        /// <summary>
        /// An encryption algorithm that is not supported.
        /// </summary>
        Unsupported = 4
    }

    /// <summary>
    /// Options for using ZIP64 extensions when saving zip archives.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// The <c>Zip64Option</c> enumeration does not apply to the reading or opening of zip files,
    /// only to their creation.  You can open and extract entries in a zip file, irrespective of
    /// whether the zip file uses Zip64 extensions.
    /// </para>
    /// </remarks>
    public enum Zip64Option
    {
        /// <summary>
        /// The default behavior, which is the same as <c>Never</c>.
        /// </summary>
        Default=0,

        /// <summary>
        /// Do not use Zip64 extensions when saving.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Always use Zip64 extensions when saving.
        /// </summary>
        Always = 2,

        /// <summary>
        /// Use Zip64 extensions only when they are needed.
        /// </summary>
        AsNecessary = 1,
    }

    /// <summary>
    /// Options for using a given extension when saving zip archives.
    /// </summary>
    public enum ZipOption
    {
        /// <summary>
        /// The default behavior, which is the same as <c>Never</c>.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Never use the option.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Use the option only when it is needed.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// Always use the option.
        /// </summary>
        Always = 2,
    }

    /// <summary>
    /// An enum that specifies the source of the ZipEntry.
    /// </summary>
    public enum ZipEntrySource
    {
        /// <summary>
        /// Default value.  Invalid on a bonafide ZipEntry.
        /// </summary>
        None = 0,

        /// <summary>
        /// The entry content will come from a FileSystem file; the entry was
        /// probably added to the ZipFile with AddFile().
        /// </summary>
        FileSystem,

        /// <summary>
        /// The entry content will come from a Stream wrapped by a ZipEntry, ;
        /// probably created by calling AddEntry(), where the input parameter 
        /// <c>content</c> is of type Stream.
        /// </summary>
        Stream,

        /// <summary>
        /// The entry content will come from a ZipFile; this means the entry was read
        /// from an existing ZipFile on Open().
        /// </summary>
        ZipFile,

        /// <summary>
        /// The entry content will be obtained from a WriteDelegate provided
        /// when calling AddEntry(), etc.
        /// </summary>
        WriteDelegate,

        /// <summary>
        /// The content will be read from a Stream provided by the
        /// OpenDelegate.
        /// </summary>
        JitStream,

        /// <summary>
        /// The content will be read from the zip output stream. 
        /// </summary>
        ZipOutputStream,
    }

    /// <summary>
    /// The compression method used for an entry.
    /// </summary>
    public enum CompressionMethod
    {
        /// <summary>
        /// No compression; the data is stored.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Deflate compression method.
        /// </summary>
        Deflate = 8,
    }

    /// <summary>
    /// What to do when an extracted file already exists.
    /// </summary>
    public enum ExtractExistingFileAction
    {
        /// <summary>
        /// Throw an exception.
        /// </summary>
        Throw = 0,

        /// <summary>
        /// Overwrite the existing file without notice.
        /// </summary>
        OverwriteSilently = 1,

        /// <summary>
        /// Keep the existing file and do not extract the entry.
        /// </summary>
        DoNotOverwrite = 2,

        /// <summary>
        /// Invoke the extract progress event to decide.
        /// </summary>
        InvokeExtractProgressEvent = 3,
    }

    /// <summary>
    /// The formats in which the timestamps of an entry are stored.
    /// </summary>
    [Flags]
    public enum ZipEntryTimestamp
    {
        /// <summary>
        /// No timestamp format.
        /// </summary>
        None = 0,

        /// <summary>
        /// DOS timestamp.
        /// </summary>
        DOS = 1,

        /// <summary>
        /// Windows timestamp.
        /// </summary>
        Windows = 2,

        /// <summary>
        /// Unix timestamp.
        /// </summary>
        Unix = 4,

        /// <summary>
        /// Info-ZIP timestamp.
        /// </summary>
        InfoZip1 = 8,
    }
}
