namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeMachine_Snapshot", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeMachine_Snapshot {

        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("window-size")]
        public int Window_Size {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Window_SizeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("samples-per-window")]
        public int Samples_Per_Window {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Samples_Per_WindowSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("violations-per-window")]
        public int Violations_Per_Window {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Violations_Per_WindowSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("max-percent-cpu")]
        public int Max_Percent_Cpu {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Max_Percent_CpuSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("max-percent-memory")]
        public int Max_Percent_Memory {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Max_Percent_MemorySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("max-queue-item-age")]
        public int Max_Queue_Item_Age {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Max_Queue_Item_AgeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("periodic-collection")]
        public int Periodic_Collection {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Periodic_CollectionSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled = true;
    }
}
