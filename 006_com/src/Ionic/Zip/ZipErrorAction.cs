namespace Ionic.Zip
{
    /// <summary>
    /// Exposes the means for the application to set the behavior when an error
    /// occurs during an extract or add action. For example, if you add a 
    /// directory to a ZipFile with the <see cref="ZipFile.AddDirectory(string)"/> method,
    /// the action may encounter a file that is locked for reading by another process. During the
    /// <c>AddDirectory</c> call, if you have set the ZipErrorAction property on the ZipFile
    /// to <c>ZipErrorAction.InvokeErrorEvent</c>, it will invoke the <see cref="ZipFile.ZipError"/> event,
    /// passing all the relevant information (the filename, the exception that occurred,
    /// and so on), giving you an opportunity to contorl what happens next. It might be
    /// <c>ZipErrorAction.Skip</c>, or <c>ZipErrorAction.Throw</c>, for example. By
    /// setting the value within the ZipError event, you can dynamically affect the
    /// retry/abort/skip behavior. 
    /// </summary>
    public enum ZipErrorAction
    {
        /// <summary>
        /// Throw an exception when an error occurs during zip operations. This is the default behavior.
        /// </summary>
        Throw,

        /// <summary>
        /// When an error occurs during a zip operation, <c>Skip</c> that item, whether a file or
        /// a directory. Continue on with the remaining items. Skipped items are
        /// not included in the zip archive.
        /// </summary>
        Skip,

        /// <summary>
        /// When an error occurs during a zip operation, automatically <c>Retry</c> the failed operation.
        /// </summary>
        Retry,

        /// <summary>
        /// When an error occurs during a zip operation, invoke the ZipError
        /// event, within which you can handle the error however it is
        /// appropriate.
        /// </summary>
        InvokeErrorEvent
    }
}
