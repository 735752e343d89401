/*
 * Declares data-object contracts for an application's description and state flags, an entity
 * reference made of an id and an optional type, and a log appender's pattern lookup.
 */
namespace com.alvirel.ee.controller.api.dto
{
    // Internal interface
    internal interface BaseApplication
    {
        string getDescription();

        void setDescription(string description);

        bool isTemplate();

        void setTemplate(bool template);

        bool isActive();

        void setActive(bool active);

        void setRunning(bool running);

        bool isRunning();

        void setRunningSince(System.DateTime runningSince);
    }

    // Internal interface
    internal interface IEntityDefinition : AlviRel.Utils.Wrappers.Serializable
    {
        long getEntityId();

        /// <summary>
        /// The result is Nullable, so null can mean that no type is given, apart from ACCOUNT.
        /// </summary>
        System.Nullable<com.alvirel.ee.controller.api.constants.EntityType> getEntityType();
    }

    public interface ILogAppenderConfig : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        string getPatternForAppender(string Appender);

        string getFrameworkName();
    }
}
