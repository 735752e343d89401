namespace com.alvirel.ee.agent.appagent.kernel.spi
{

    /// <summary>
    /// When registered with ConfigManager via registerConfigFileChange(), this listener will be notified when the 
    /// file in question changes - but only after the initial file reading activity has completed.
    /// </summary>
    public interface IConfigFileChangeListener
    {

        /// <summary>
        /// onChange() will be called to indicate that the file that was registered has changed.
        /// </summary>
        /// <param name="fileName"> parameter tells which file changed.</param>
        /// <param name="lastModifiedTime">  parameter the old last modified time of the file.</param>
        /// <param name="newModifiedTime"> parameter the new last modified time of the file.</param>
        void onChange(string fileName, long lastModifiedTime, long newModifiedTime);

        /// <summary>
        /// Takes the path of a watched file that has been removed.
        /// </summary>
        void onDelete(string filePath);

    }
}					
