/*
 * Abstract holder for one diagnostic data item's id, name, type string, key and optional typed
 * diagnostic kind. Its virtual getters and setters store values as given, with no validation, and
 * subclasses can override them.
 */
namespace com.alvirel.ee.controller.api.dto
{

    internal abstract class AApplicationDiagnosticDataStats
    {
        private long applicationDiagnosticDataId;
        private string name;
        private string type;
        private string key;
        /// <summary>
        /// Nullable, so a new object reports null here until setDiagnosticType is called, while
        /// applicationDiagnosticDataId starts at 0.
        /// </summary>
        private com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType? diagnosticType;

        public virtual string getName()
        {
            return this.name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public virtual string getType()
        {
            return type;
        }

        public virtual void setType(string type)
        {
            this.type = type;
        }


        public virtual long getApplicationDiagnosticDataId()
        {
            return applicationDiagnosticDataId;
        }

        public virtual void setApplicationDiagnosticDataId(long applicationDiagnosticDataId)
        {
            this.applicationDiagnosticDataId = applicationDiagnosticDataId;
        }

        public virtual string getKey()
        {
            return key;
        }

        public virtual void setKey(string key)
        {
            this.key = key;
        }

        public virtual com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType? getDiagnosticType()
        {
            return diagnosticType;
        }

        public virtual void setDiagnosticType(com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType? diagnosticType)
        {
            this.diagnosticType = diagnosticType;
        }
    }
}
