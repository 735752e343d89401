using System;

namespace AlviRel.Agent.Conf
{
	/// <summary>
	/// Defines enumerations supported by Agent Configuration to define the agent behavior.
	/// </summary>
	 
	/// <summary>
	/// Logging Level Type.
	/// Defines the log category and level to be used by the Agent Logging Module.
	/// </summary>
	public enum LogLevelType
	{
		/// <summary>
		/// Ordered from most to least verbose, with LOFF last. Underlying values follow this order
		/// starting at 0.
		/// </summary>
		LTRACE, LDEBUG, LINFO, LWARN, LERROR, LFATAL, LOFF
	}

	/// <summary>
	/// Filter on Type.
	/// defines the type of filtering that an instrumentation rule will apply.
	/// </summary>
	public enum FilterOnType
	{
		/// <summary>
		/// Selects whether a rule tests a function, an assembly or a class.
		/// </summary>
		FUNCTION, ASSEMBLY, CLASS
	}

	/// <summary>
	/// Filter Action Type.
	/// Defines the filtering action that an instrumentation rule will take.
	/// </summary>
	public enum FilterAction
	{
		/// <summary>
		/// NONE is first and so is the default value (0) of an unset field of this type.
		/// </summary>
		NONE, SKIP, KEEP, TRIGGER
	}

	/// <summary>
	/// String Match Type.
	/// Defines the string operation to be used when applying the filtering action.
	/// </summary>
	public enum StringMatchType
	{
		/// <summary>
		/// Underlying values follow declaration order, so reordering members changes any stored
		/// numeric value.
		/// </summary>
		STARTS_WITH, ENDS_WITH, CONTAINS, EQUALS, REGEX, IN_LIST, NOT_EMPTY
	}

	/// <summary>
	/// Class Match Type.
	///  Defines the class comparison to be used when applying the filtering action.
	/// </summary>
	public enum ClassMatchType
	{
		/// <summary>
		/// The SEARCH_ALL and SEARCH_BASE variants are separate members from IMPLEMENTS_INTERFACE
		/// and INHERITS, so each needs its own handling where these are matched.
		/// </summary>
		IS_CLASS, IS_SUB_CLASS, IS_NAMESPACE, IMPLEMENTS_INTERFACE, IMPLEMENTS_INTERFACE_SEARCH_ALL, IMPLEMENTS_INTERFACE_SEARCH_BASE, INHERITS_SEARCH_ALL, CLASS_HAS_ATTRIBUTE
	}

	/// <summary>
	/// Method Match Type.
	/// Defines the method name comparison to be used when applying the filtering action.
	/// </summary>
	public enum MethodMatchType
	{
		NAME, SIGNATURE, FULLNAME, ATTRIBUTE
	}

	/// <summary>
	/// Method Transformation Type.
	/// Defines the type of transformation that an instrumentation rule will apply.
	/// </summary>
	public enum MethodTransformationType
	{
		/// <summary>
		/// CLASSIC is first and so is the default value (0) of an unset field of this type.
		/// </summary>
		CLASSIC, NO_DEPENDENCY, REJIT
	}


	
	/// <summary>
	/// NGEN Caching Option.
	/// Defines options that the agent follows when caching NGEN images.
	/// </summary>
	public enum NGENOption
	{
		/// <summary>
		/// DISABLED is first and so is the default value (0) of an unset field of this type.
		/// </summary>
		DISABLED, ALL_SYSTEM_DLL, KNOWN_DLL, BLACKLIST_DLL, WHITELIST_DLL
	}

	/// <summary>
	/// Verification Exception Type.
	/// Defines how to treat verification exceptions when injecting code into a class.
	/// </summary>
	public enum TreatVerificationExceptionMethods
	{
		/// <summary>
		/// DO_NOT_TREAT is first and so is the default value (0) of an unset field of this type.
		/// </summary>
		DO_NOT_TREAT, USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST
	}

	/// <summary>
	/// .NET Version.
	/// Defines the CLR versions to be used by the agent for injecting code into a class.
	/// </summary>
	public enum DotNetVersion
	{
		/// <summary>
		/// DOT_NET_ANY is first and so is the default value (0) of an unset field of this type.
		/// </summary>
		DOT_NET_ANY, DOT_NET_2, DOT_NET_4
	}
}
