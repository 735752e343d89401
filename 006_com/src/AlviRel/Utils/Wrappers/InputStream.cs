/*
 * Holds the File given at construction and exposes it read-only through the virtual file property,
 * which subclasses may override.
 */
namespace AlviRel.Utils.Wrappers
{
    public class InputStream
    {
        private File _file;
        public virtual File file
        {
            get { return _file; }
        }
        public InputStream(File file)
        {
            _file = file;

        }
    }
}
