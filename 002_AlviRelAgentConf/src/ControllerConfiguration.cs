/*
 * Holds an agent's controller connection settings (host, port, credentials, proxy, application
 * names and feature flags) and serializes them with protobuf-net under fixed field numbers. The
 * main constructor fills the settings from a parsed ControllerType and keeps built-in defaults for
 * anything that type leaves out. The parameterless constructor sets those same defaults so that an
 * object read back from protobuf starts from the same values. Fields the serializer does not
 * recognise are kept in the extension object, so a read and re-write keeps them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using AlviRel.Agent.Conf.Types;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
	[Serializable, ProtoContract(Name = "ControllerConfiguration")]
	public class ControllerConfiguration : IExtensible
	{
		// Fields
		private readonly List<string> _application_names = new List<string>();
		private string _host = "localhost";
		private int _port = 8090;
		private bool _use_ssl;
		private string _username = "ralbevel-agent";
		private string _password = "";
		private bool _use_proxy;
		private string _proxy_host = "localhost";
		private int _proxy_port;
		private bool _use_proxy_authentication;
		private string _proxy_user_name = "user1";
		private string _proxy_password = "passwrd";
		private string _proxy_domain = "testdomain";
		private string _default_application = "application1";
		private bool _use_highavailability;
		private bool _enable_tls12;
		private bool _enable_config_deployment = true;
		private bool _force_http_web_request;
		/// <summary>
		/// Storage for unknown protobuf fields, created by protobuf-net's Extensible helper only
		/// when first needed.
		/// </summary>
		private IExtension extensionObject;

		/// <summary>
		/// Copies a ControllerType into the settings; optional values are copied only when their
		/// Specified flag is set, so unset ones keep the field defaults.
		/// </summary>
		public ControllerConfiguration(ControllerType controller)
		{
			// A single application entry takes priority, and the applications array is then
			// ignored even if it is also set; if both are null, the name list stays empty and the
			// default stays "application1".
			if (controller.application != null)
			{
				this.default_application = controller.application.name;
				this.application_names.Add(controller.application.name);
			}
			else if (controller.applications != null)
			{
				// With exactly one entry, that entry becomes the default whatever its own default
				// flag says.
				if (controller.applications.Length == 1)
				{
					this.default_application = controller.applications[0].name;
					this.application_names.Add(controller.applications[0].name);
				}
				else
				{
					// Every name is added, duplicates included. The last entry with its default
					// flag set wins, so flags on entries 1 and 3 of three select entry 3; with no
					// flag set the default stays "application1".
					foreach (ControllerTypeApplication1 app in controller.applications)
					{
						this.application_names.Add(app.name);
						if (app.@default)
							this.default_application = app.name;
					}
				}
			}
			// Assigned without a check, so a null host in the source replaces "localhost".
			this.host = controller.host;
			if (controller.portSpecified)
				this.port = controller.port;
			if (controller.sslSpecified)
				this.use_ssl = controller.ssl;
			if (controller.account != null)
			{
				// The username changes only for a non-empty account name, which gets the
				// HTTP_PARAM_VALUE_CONCAT prefix; the password is copied even when null.
				if (!string.IsNullOrEmpty(controller.account.name))
				{
					this.username = string.Concat(TypeAndMethodDescriptor.HTTP_PARAM_VALUE_CONCAT, controller.account.name);
				}
				this.password = controller.account.password;
			}
			// Copied without a Specified check, unlike the port or TLS flags, so the source value
			// always replaces the default of true.
			this.enable_config_deployment = controller.enable_config_deployment;
			// The proxy settings are used only when a proxy is present and enabled; otherwise
			// use_proxy stays false and the proxy fields keep their defaults.
			if (controller.proxy != null && controller.proxy.enabled)
			{
				this.use_proxy = true;
				this.proxy_host = controller.proxy.host;
				this.proxy_port = controller.proxy.port;
				// Credentials are copied only when authentication is enabled; otherwise the
				// default user name, password and domain stay in place.
				if (controller.proxy.authentication != null && controller.proxy.authentication.enabled)
				{
					this.use_proxy_authentication = true;
					this.proxy_user_name = controller.proxy.authentication.user_name;
					this.proxy_password = controller.proxy.authentication.password;
					this.proxy_domain = controller.proxy.authentication.domain;
				}
			}
			if (controller.high_availabilitySpecified)
				this.use_highavailability = controller.high_availability;
			if (controller.enable_tls12Specified)
				this.enable_tls12 = controller.enable_tls12;
			if (controller.force_http_web_requestSpecified)
				this.force_http_web_request = controller.force_http_web_request;
		}

		/// <summary>
		/// protobuf-net needs a parameterless constructor to create the object before it reads
		/// fields. This one sets the same values as the field initializers.
		/// </summary>
		public ControllerConfiguration()
		{
			_application_names = new List<string>();
			_host = "localhost";
			// 0x1f9a is 8090, matching the field initializer and the port DefaultValue.
			_port = 0x1f9a;
			_username = "ralbevel-agent";
			_password = "";
			_proxy_host = "localhost";
			_proxy_user_name = "user1";
			_proxy_password = "passwrd";
			_proxy_domain = "testdomain";
			_default_application = "application1";
			_enable_config_deployment = true;
		}

		/// <summary>
		/// There is no setter, so during deserialization protobuf-net appends the read names to the
		/// existing list.
		/// </summary>
		[ProtoMember(1, Name = "application_names", DataFormat = DataFormat.Default)]
		public List<string> application_names
		{
			get
			{
				return this._application_names;
			}
		}

		[DefaultValue(""), ProtoMember(2, IsRequired = false, Name = "host", DataFormat = DataFormat.Default)]
		public string host
		{
			get
			{
				return this._host;
			}
			set
			{
				this._host = value;
			}
		}

		/// <summary>
		/// TwosComplement writes the port as a plain varint, so negative values take ten bytes on
		/// the wire.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = "port", DataFormat = DataFormat.TwosComplement), DefaultValue(0x1f9a)]
		public int port
		{
			get
			{
				return this._port;
			}
			set
			{
				this._port = value;
			}
		}

		[DefaultValue(false), ProtoMember(4, IsRequired = false, Name = "use_ssl", DataFormat = DataFormat.Default)]
		public bool use_ssl
		{
			get
			{
				return this._use_ssl;
			}
			set
			{
				this._use_ssl = value;
			}
		}

		/// <summary>
		/// With protobuf-net, a value equal to its DefaultValue is left out when writing, and a
		/// reader that gets no value keeps whatever its constructor set.
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = "username", DataFormat = DataFormat.Default), DefaultValue("ralbevel-agent@customer1")]
		public string username
		{
			get
			{
				return this._username;
			}
			set
			{
				this._username = value;
			}
		}

		[DefaultValue(""), ProtoMember(6, IsRequired = false, Name = "password", DataFormat = DataFormat.Default)]
		public string password
		{
			get
			{
				return this._password;
			}
			set
			{
				this._password = value;
			}
		}

		[DefaultValue(false), ProtoMember(7, IsRequired = false, Name = "use_proxy", DataFormat = DataFormat.Default)]
		public bool use_proxy
		{
			get
			{
				return this._use_proxy;
			}
			set
			{
				this._use_proxy = value;
			}
		}

		[ProtoMember(8, IsRequired = false, Name = "proxy_host", DataFormat = DataFormat.Default), DefaultValue("")]
		public string proxy_host
		{
			get
			{
				return this._proxy_host;
			}
			set
			{
				this._proxy_host = value;
			}
		}

		[ProtoMember(9, IsRequired = false, Name = "proxy_port", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
		public int proxy_port
		{
			get
			{
				return this._proxy_port;
			}
			set
			{
				this._proxy_port = value;
			}
		}

		[ProtoMember(10, IsRequired = false, Name = "use_proxy_authentication", DataFormat = DataFormat.Default), DefaultValue(false)]
		public bool use_proxy_authentication
		{
			get
			{
				return this._use_proxy_authentication;
			}
			set
			{
				this._use_proxy_authentication = value;
			}
		}

		[DefaultValue(""), ProtoMember(11, IsRequired = false, Name = "proxy_user_name", DataFormat = DataFormat.Default)]
		public string proxy_user_name
		{
			get
			{
				return this._proxy_user_name;
			}
			set
			{
				this._proxy_user_name = value;
			}
		}

		[DefaultValue(""), ProtoMember(12, IsRequired = false, Name = "proxy_password", DataFormat = DataFormat.Default)]
		public string proxy_password
		{
			get
			{
				return this._proxy_password;
			}
			set
			{
				this._proxy_password = value;
			}
		}

		[ProtoMember(13, IsRequired = false, Name = "proxy_domain", DataFormat = DataFormat.Default), DefaultValue("")]
		public string proxy_domain
		{
			get
			{
				return this._proxy_domain;
			}
			set
			{
				this._proxy_domain = value;
			}
		}

		/// <summary>
		/// Set by the main constructor from the application list rules above; otherwise it keeps
		/// its initial value.
		/// </summary>
		[DefaultValue(""), ProtoMember(14, IsRequired = false, Name = "default_application", DataFormat = DataFormat.Default)]
		public string default_application
		{
			get
			{
				return this._default_application;
			}
			set
			{
				this._default_application = value;
			}
		}

		[ProtoMember(15, IsRequired = false, Name = "use_highavailability", DataFormat = DataFormat.Default), DefaultValue(false)]
		public bool use_highavailability
		{
			get
			{
				return this._use_highavailability;
			}
			set
			{
				this._use_highavailability = value;
			}
		}

		[DefaultValue(false), ProtoMember(16, IsRequired = false, Name = "enable_tls12", DataFormat = DataFormat.Default)]
		public bool enable_tls12
		{
			get
			{
				return this._enable_tls12;
			}
			set
			{
				this._enable_tls12 = value;
			}
		}

		/// <summary>
		/// Field numbers 0x11 and 0x12 are 17 and 18 and continue the sequence after enable_tls12
		/// at 16.
		/// </summary>
		[ProtoMember(0x11, IsRequired = false, Name = "enable_config_deployment", DataFormat = DataFormat.Default), DefaultValue(true)]
		public bool enable_config_deployment
		{
			get
			{
				return this._enable_config_deployment;
			}
			set
			{
				this._enable_config_deployment = value;
			}
		}

		[ProtoMember(0x12, IsRequired = false, Name = "force_http_web_request", DataFormat = DataFormat.Default), DefaultValue(false)]
		public bool force_http_web_request
		{
			get
			{
				return this._force_http_web_request;
			}
			set
			{
				this._force_http_web_request = value;
			}
		}

		/// <summary>
		/// Passing createIfMissing false returns the current extension or null; true creates the
		/// extension on first use and stores it in extensionObject by reference.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
