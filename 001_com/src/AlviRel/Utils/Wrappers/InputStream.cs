/*
 * Holds a File reference and exposes it read-only through the file property.
 */
namespace AlviRel.Utils.Wrappers
{
    public class InputStream
    {
        private File _file;

        public virtual File file => this._file;

        public InputStream(File file)
        {
            this._file = file;
        }
    }
}
