namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerType", Namespace="")]
    public class ControllerType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ControllerTypeApplicationsApplication> _applications;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _configuration_Mode_Deployer;
        
        [System.Xml.Serialization.XmlElementAttribute("application")]
        public ControllerTypeApplication Application {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("applications")]
        [System.Xml.Serialization.XmlArrayItemAttribute("application", IsNullable=false)]
        public System.Collections.Generic.List<ControllerTypeApplicationsApplication> Applications {
            get {
                return this._applications;
            }
            set {
                this._applications = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ApplicationsSpecified {
            get {
                return ((this.Applications != null) 
                            && (this.Applications.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ssl-mutual-auth")]
        public ControllerTypeSsl_Mutual_Auth Ssl_Mutual_Auth {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("account")]
        public ControllerTypeAccount Account {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("proxy")]
        public ControllerTypeProxy Proxy {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("host")]
        public string Host {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("port")]
        public int Port {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PortSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("ssl")]
        public bool Ssl {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SslSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("high_availability")]
        public bool High_Availability {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool High_AvailabilitySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("enable_tls12")]
        public bool Enable_Tls12 {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Enable_Tls12Specified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttribute("secure")]
        public bool Secure { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecureSpecified { get; set; }

        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute("enable_config_deployment")]
        public bool Enable_Config_Deployment {
            get {
                return this._enable_Config_Deployment;
            }
            set {
                this._enable_Config_Deployment = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute("configuration_mode_deployer")]
        public bool Configuration_Mode_Deployer {
            get {
                return this._configuration_Mode_Deployer;
            }
            set {
                this._configuration_Mode_Deployer = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("force_http_web_request")]
        public bool Force_Http_Web_Request {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Force_Http_Web_RequestSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("skip_sysprops")]
        public bool Skip_Sysprops {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Skip_SyspropsSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("ssl-certificate-file")]
        public string Ssl_Certificate_File {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("ssl-certificate-directory")]
        public string Ssl_Certificate_Directory {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enable_Config_Deployment = true;
    }
}
