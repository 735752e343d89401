/*
 * Java-style callbacks: FileFilter's accept test on a File and Observer's update.
 */
namespace AlviRel.Utils.Wrappers
{
    internal interface FileFilter
    {
        bool accept(File pathname);
    }

    public interface Observer
    {
        void update(Observable o, object arg);
    }
}
