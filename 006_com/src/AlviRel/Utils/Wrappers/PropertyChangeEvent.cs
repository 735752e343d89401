/*
 * Constructor accepts a source, property name, old value and new value.
 */
namespace AlviRel.Utils.Wrappers
{
    internal class PropertyChangeEvent
    {
        public PropertyChangeEvent(object source, string propertyName,
            object oldValue, object newValue)
        {
        }
    }
}
