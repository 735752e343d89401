/*
 * Describes a type by its assembly-qualified name so it can be matched and loaded without a
 * compile-time reference. A generic name such as "Ns.Box<Ns.A, [Ns.B, AsmB]>" is parsed into a
 * generic definition plus one RuntimeType for each argument, and this nests recursively.
 * Resolution first looks in assemblies that are already loaded, then falls back to Type.GetType.
 * It caches the resolved Type, or remembers that resolution failed, in per-instance fields.
 * FindInTypeHierarchy checks a real Type, its base classes and its interfaces against this
 * description. It compares assembly name, full name and, for generics, each argument in turn. An
 * instance can also wrap a concrete Type directly, and that shortcuts both resolution and
 * matching.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.TypeUtils;

[DebuggerDisplay("{FullName}")]
public sealed class RuntimeType

{
    private static readonly LazyLogger Log = new("AlviRel.Utils.TypeUtils.RuntimeType");
    /// <summary>
    /// A single shared zero-length array, handed out through EmptyTypes.
    /// </summary>
    private static RuntimeType[] _EmptyTypes = new RuntimeType[0];

    public static RuntimeType[] EmptyTypes => _EmptyTypes;

    private readonly RuntimeTypeName _runtimeTypeName;
    private readonly RuntimeTypeName _genericTypeName;
    private readonly RuntimeType[] _genericTypeArguments;

    /// <summary>
    /// Set only by a failed resolution that is not a probe. After that, GetOrResolveType returns
    /// null at once and never retries.
    /// </summary>
    private bool _resolutionFailed;

    /// <summary>
    /// Filled by the Type constructor or by a successful GetOrResolveType. While it is set,
    /// IsInstanceOfType, IsMatch and ToString use it directly.
    /// </summary>
    private Type? _concreteType;

    /// <summary>
    /// A null input gives null rather than an instance, in both implicit conversions.
    /// </summary>
    public static implicit operator RuntimeType?(Type? concreteType)
    {
        return concreteType is not null ? new RuntimeType(concreteType) : null;
    }

    public static implicit operator RuntimeType?(RuntimeTypeName? runtimeTypeName)
    {
        if (runtimeTypeName is null)
        {
            return null;
        }

        return new RuntimeType(runtimeTypeName);
    }

    public bool FailQuietly { get; set; }

    public string TypeName
    {
        get { return AssemblyQualifiedName.ToString(); }
    }

    public string FullName
    {
        get
        {
            if (!IsGeneric)
            {
                return _runtimeTypeName.FullName;
            }

            // Generic names are rebuilt from their parts, giving "Ns.Box<…>" with each argument in
            // its generic-argument form.
            return GetFullGenericName(_genericTypeName, _genericTypeArguments);
        }
    }

    private static string GetFullGenericName(RuntimeTypeName genericTypeName, RuntimeType[] genericTypeArguments)
    {
        return genericTypeName.FullName + "<" + string.Join(", ", genericTypeArguments.Select(a => a.TypeNameAsGenericArgument).ToArray()) + ">";
    }

    /// <summary>
    /// Undoes the bracketing added by TypeNameAsGenericArgument, stripping one outer pair of
    /// brackets. For example, " [Ns.B, AsmB] " becomes "Ns.B, AsmB", so a parsed argument can again
    /// be read as a qualified name.
    /// </summary>
    private static string TrimGenericArgument(string argument)
    {
        var trimmed = argument.Trim();
        if (trimmed.Length >= 2 && trimmed[0] == '[' && trimmed[trimmed.Length - 1] == ']')
        {
            trimmed = trimmed.Substring(1, trimmed.Length - 2).Trim();
        }

        return trimmed;
    }

    private string TypeNameAsGenericArgument
    {
        get
        {
            var assemblyQualifiedName = AssemblyQualifiedName.ToString();
            // We need nested assembly qualified names to be in brackets because the separators conflict with the generic type delimiters
            if (assemblyQualifiedName.IndexOf(',') != -1)
            {
                // For example, an argument whose qualified name is "Ns.B, AsmB" is written as
                // "[Ns.B, AsmB]". The constructor's parser skips everything inside brackets, so
                // that comma is not taken as an argument separator.
                return "[" + assemblyQualifiedName + "]";
            }

            return assemblyQualifiedName;
        }
    }

    private string GenericTypeName
    {
        get
        {
            // Produces the CLR name of the open definition with its arity, for example "Ns.Box`2"
            // for two arguments. This is the form Assembly.GetType expects and the form
            // GetGenericTypeDefinition().FullName returns.
            return string.Format("{0}`{1}", _genericTypeName?.FullName, _genericTypeArguments?.Length);
        }
    }

    #region constructors

    public RuntimeTypeName AssemblyQualifiedName
    {
        get { return _runtimeTypeName; }
    }

    public bool IsGeneric { get; }

    public IEnumerable<RuntimeType> GenericArguments
    {
        get { return _genericTypeArguments; }
    }

    public RuntimeType(RuntimeTypeName runtimeTypeName)
    {
        if (runtimeTypeName is null)
        {
            throw new ArgumentNullException(nameof(runtimeTypeName));
        }

        if (runtimeTypeName.IsGeneric)
        {
            var fullName = runtimeTypeName.FullName;
            var assemblyName = runtimeTypeName.AssemblyName;

            Log.Debug($"Constructing RuntimeType from '{fullName}, {assemblyName}'");
            var indexOfGenericCharacter = fullName.IndexOf('<');
            // A name flagged as generic but with no '<' is kept unchanged, and IsGeneric stays
            // false.
            if (indexOfGenericCharacter == -1)
            {
                _runtimeTypeName = runtimeTypeName;
                return;
            }

            var genericType = fullName.Substring(0, indexOfGenericCharacter).Trim();
            var genericArguments = new List<RuntimeType>();

            int genericBracketCount = 0;
            bool withinAssemblyName = false;

            int genericArgumentStartPosition = -1;
            // Scans the name once. Brackets mark an assembly-qualified argument, whose commas are
            // ignored. '<' and '>' track depth, and only commas at depth 1 split arguments.
            // Tracing "Ns.Box<Ns.A, [Ns.B, AsmB]>": '<' sets the start, the comma at depth 1 cuts
            // "Ns.A", the bracketed comma is skipped, and the final '>' cuts "[Ns.B, AsmB]". A
            // nested "X<Y, Z>" stays one argument, because its comma sits at depth 2.
            for (int i = 0; i < fullName.Length; i++)
            {
                if (withinAssemblyName)
                {
                    if (fullName[i] == ']')
                    {
                        withinAssemblyName = false;
                    }
                }
                else if (fullName[i] == '[')
                {
                    withinAssemblyName = true;
                }
                else if (fullName[i] == '<')
                {
                    genericBracketCount++;
                    if (genericBracketCount == 1)
                    {
                        genericArgumentStartPosition = i + 1;
                    }
                }
                else if (fullName[i] == ',' && genericBracketCount == 1)
                {
                    var genericArgumentName = TrimGenericArgument(fullName.Substring(genericArgumentStartPosition, (i - genericArgumentStartPosition)));
                    // Each argument becomes its own RuntimeType, so nested generic arguments are
                    // parsed by the same constructor in turn.
                    genericArguments.Add(new RuntimeType((RuntimeTypeName)genericArgumentName));
                    genericArgumentStartPosition = i + 1;
                }
                else if (fullName[i] == '>')
                {
                    genericBracketCount--;
                    if (genericBracketCount == 0)
                    {
                        var genericArgumentName = TrimGenericArgument(fullName.Substring(genericArgumentStartPosition, (i - genericArgumentStartPosition)));
                        genericArguments.Add(new RuntimeType((RuntimeTypeName)genericArgumentName));
                    }
                }
            }

            _genericTypeName = new RuntimeTypeName(assemblyName, genericType);
            _genericTypeArguments = genericArguments.ToArray();

            IsGeneric = true;

            // The stored name is rebuilt from the parsed parts, so the resulting name follows the
            // format of GetFullGenericName.
            _runtimeTypeName = new RuntimeTypeName(GetFullGenericName(_genericTypeName, _genericTypeArguments));
        }
        else
        {
            _runtimeTypeName = runtimeTypeName;
            IsGeneric = false;
        }
    }

    public RuntimeType(RuntimeTypeName genericTypeName, params RuntimeType[] genericTypeArguments)
    {
        if (genericTypeName.IsGeneric)
        {
            // The definition must be a plain name such as "Ns.Box"; the arguments are passed
            // separately and are never parsed out of a string here.
            throw new ArgumentException("Assembly qualified name for a generic type cannot be a generic type itself", nameof(genericTypeName));
        }

        IsGeneric = true;
        _genericTypeName = genericTypeName;
        _genericTypeArguments = genericTypeArguments;
        _runtimeTypeName = new RuntimeTypeName(GetFullGenericName(genericTypeName, genericTypeArguments));
    }

    /// <summary>
    /// A wrapped Type is already resolved, and IsGeneric stays false even when that type is a
    /// constructed generic.
    /// </summary>
    public RuntimeType(Type concreteType)
    {
        _concreteType = concreteType;
        _runtimeTypeName = (RuntimeTypeName)concreteType;
    }

    #endregion

    public bool IsInstanceOfType(object? value)
    {
        if (_concreteType != null)
        {
            return _concreteType.IsInstanceOfType(value);
        }

        // This resolves in probe mode, so the result is neither cached nor recorded as a failure.
        // An unresolvable name simply answers false, and each later call tries again.
        var type = ResolveType(true);
        if (type is null) return false;

        return type.IsInstanceOfType(value);
    }

    public Type? FindInTypeHierarchy(Type type)
    {
        Log.Debug($"Finding '{AssemblyQualifiedName}' runtime type in '{type.AssemblyQualifiedName}'");

        // The search order is the type itself, then its base classes from nearest to object, then
        // every interface it implements. The first match wins. Searching for a generic interface
        // description therefore returns the closed interface, such as IList<int>.
        if (IsMatch(type, this))
            return type;

        if (!type.IsInterface)
        {
            Type? baseType = type.BaseType;
            while (baseType is not null)
            {
                if (IsMatch(baseType, this))
                    return baseType;

                baseType = baseType.BaseType;
            }
        }

        foreach (var iface in type.GetInterfaces())
        {
            if (IsMatch(iface, this))
                return iface;
        }

        return null;
    }

    /// <summary>
    /// Search up the type hierarchy of an object _instance_ looking for this runtime type.
    /// </summary>
    public Type? FindInObjectTypeHierarchy(object? @object)
    {
        if (@object is null) return null;

        return FindInTypeHierarchy(@object.GetType());
    }

    #region instantiation and resolution

    public Type? GetOrResolveType()
    {
        if (_resolutionFailed)
        {
            return null;
        }

        try
        {
            // EnsureInitialized throws InvalidOperationException when the factory returns null. By
            // then ResolveType(false) has set _resolutionFailed, so the catch turns this first
            // failure into null and later calls stop at the check above.
            return LazyInitializer.EnsureInitialized(ref _concreteType, () => ResolveType(false));
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>
    /// With ignoreOnFail true, resolution is only a probe: failures are logged at debug level and
    /// not remembered. With false, a failure logs an error (or debug when FailQuietly is set) and
    /// marks this instance as failed.
    /// </summary>
    private Type? ResolveType(bool ignoreOnFail)
    {
        Type? type = null;

        if (IsGeneric)
        {
            type = ResolveGenericType(ignoreOnFail);
        }
        else
        {
            type = ResolveType(_runtimeTypeName.AssemblyName, _runtimeTypeName.FullName);
        }

        if (type is null)
        {
            if (!ignoreOnFail)
            {
                Log.Log(FailQuietly ? LogLevel.Debug : LogLevel.Error, $"Could not get type '{AssemblyQualifiedName}'");
                _resolutionFailed = true;
            }
            else
            {
                Log.Debug($"Could not get type '{AssemblyQualifiedName}'");
            }

            return null;
        }

        Log.Trace($"Resolved runtime type '{AssemblyQualifiedName}' to {type?.AssemblyQualifiedName}");

        return type;
    }

    private Type? ResolveGenericType(bool ignoreOnFail)
    {
        Log.Debug($"Resolving generic runtime type '{GenericTypeName}'");
        // The open definition is looked up by its arity name, such as "Ns.Box`2", in the
        // definition's own assembly.
        var genericTypeDefinition = ResolveType(_genericTypeName.AssemblyName, GenericTypeName);
        if (genericTypeDefinition is null)
        {
            if (!ignoreOnFail)
            {
                Log.Log(FailQuietly ? LogLevel.Debug : LogLevel.Error, $"Could not get generic type definition '{_genericTypeName}'");
                _resolutionFailed = true;
            }
            else
            {
                Log.Debug($"Could not get generic type definition '{_genericTypeName}'");
            }

            return null;
        }

        var genericArguments = new List<Type>(_genericTypeArguments.Length);
        foreach (var genericArgument in _genericTypeArguments)
        {
            // A probe resolves arguments without caching. A real resolution goes through each
            // argument's GetOrResolveType, so each argument caches its own Type or failure.
            var resolvedGenericArgument = ignoreOnFail ? genericArgument.ResolveType(true) : genericArgument.GetOrResolveType();
            if (resolvedGenericArgument is null)
            {
                Log.Warn($"Could not resolve generic type argument for '{genericArgument.AssemblyQualifiedName}'");
                // One unresolvable argument makes the whole generic type unresolvable. The caller
                // then logs the failure and, if it is not a probe, marks this instance as failed.
                return null;
            }

            genericArguments.Add(resolvedGenericArgument);
        }

        return genericTypeDefinition.MakeGenericType(genericArguments.ToArray());
    }

    private Type? ResolveType(string assemblyName, string fullName)
    {
        Log.Debug($"Resolving runtime type {fullName}, {assemblyName}");

        if (!string.IsNullOrEmpty(assemblyName))
        {
            /*
             * This whole section is complicated because of how .NET resolves assemblies. We don't actually want to load
             * assemblies, even if they may be referenced in config. Ideally we would only resolve things that have been
             * Loaded (e.g. with `Assembly.Load`). By default, `Assembly.Load` checks the current directory of the running exe.
             * For IIS, this is C:/Windows/System32/inetsrv, where some of our references live (WebAdministration.dll).
             *
             * In general the .NET type representation `"TypeName, Full.Assembly.Name"` (often called an "assembly qualified name")
             * still applies. Partially-qualified assembly names will still cause `Assembly.Load` to be invoked, and so we
             * don't use them.
             *
             * Given these constraints, we use `AppDomain.CurrentDomain.GetAssemblies()` to get the list of Loaded assemblies
             * in the current .NET domain and find the one that matches our assembly name (e.g. "WebAdministration"). If there
             * are multiple with that same name, we just take the first and log it.
             *
             * If we find a matching Loaded assembly, we use `Assembly.GetType` with the type full name (e.g. "Scheduler")
             * to get the actual Type.
             *
             * If we're unable to find a matching Loaded assembly, we use `Type.GetType(fullType + ", " + assemblyName)` (or
             * simply use fullType if no assemblyName is specified). That method is nice because it will follow all the
             * normal type resolution rules but it is not compatible with our decision to not load references early.
             */

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // Only the simple assembly name is compared, so a loaded assembly of any version or
            // key matches.
            var matchingAssemblies = assemblies.Where(a => a.GetName().Name == assemblyName);
            if (matchingAssemblies.Count() > 1)
            {
                Log.Log(FailQuietly ? LogLevel.Debug : LogLevel.Warn, $"Found multiple loaded assemblies for '{assemblyName}': {string.Join(", ", matchingAssemblies.Select(a => a.FullName).ToArray())}");

                Log.Trace($"Loaded assemblies: {string.Join(Environment.NewLine, assemblies.Select(a => a.FullName).ToArray())}");
            }
            var matchingAssembly = matchingAssemblies.FirstOrDefault();

            Assembly? assembly = matchingAssembly;
            if (assembly != null)
            {
                Log.Trace($"Resolving from loaded assembly '{assembly.FullName}'.");
                // Once a loaded assembly matches, its GetType result is final. If the type is not
                // in that assembly, this returns null without trying Type.GetType.
                return assembly.GetType(fullName);
            }

            Log.Log(FailQuietly ? LogLevel.Debug : LogLevel.Warn, $"Could not find loaded assembly '{assemblyName}' in the current context while trying to resolve '{fullName}'");
            Log.Trace($"Loaded assemblies: {string.Join(Environment.NewLine, assemblies.Select(a => a.FullName).ToArray())}");

            return Type.GetType(fullName + ", " + assemblyName);
        }
        else
        {
            // Without an assembly name, Type.GetType searches only the calling assembly and the
            // core library.
            return Type.GetType(fullName);
        }
    }
    #endregion instantiation and resolution

    private static bool IsSameAssembly(Type type, string? assemblyName)
    {
        // A missing assembly name matches types from any assembly.
        if (String.IsNullOrEmpty(assemblyName))
            return true;

        AssemblyName targetAssemblyName = type.Assembly.GetName();

        // Match either the assembly _name_ or _full name_.

        return String.Equals(targetAssemblyName.Name, assemblyName) ||
               String.Equals(targetAssemblyName.FullName, assemblyName);
    }

    /// <summary>
    /// Compares `type` to the given runtime type.
    /// </summary>
    /// <param name="type">A potential instance of the runtime type.</param>
    /// <param name="runtimeType">The runtime type to compare against.</param>
    /// <returns>True if `type` matches the runtime type.</returns>
    private static bool IsMatch(Type type, RuntimeType runtimeType)
    {
        Log.Trace($"Comparing type {type.AssemblyQualifiedName} with {runtimeType}");

        if (runtimeType._concreteType is not null && runtimeType._concreteType == type)
            return true;

        if (!IsSameAssembly(type, runtimeType._runtimeTypeName.AssemblyName))
            return false;

        // A non-generic description can name an open definition. For example, "Ns.Box`1" matches
        // Box<int> and Box<string> alike, because only the definition's full name is compared.
        if (!runtimeType.IsGeneric && type.IsGenericType)
        {
            return type.GetGenericTypeDefinition().FullName == runtimeType.FullName;
        }
        else if (runtimeType.IsGeneric)
        {
            // A generic description matches only when the definition name with its arity and the
            // argument count agree. Each argument is then matched recursively, so Box<int> does
            // not match the description Box<string>.
            if (type.IsGenericType && type.GetGenericTypeDefinition().FullName == runtimeType.GenericTypeName)
            {
                var genericArguments = type.GetGenericArguments();
                if (genericArguments.Length == runtimeType._genericTypeArguments.Length)
                {
                    for (int i = 0; i < genericArguments.Length; i++)
                    {
                        if (IsMatch(genericArguments[i], runtimeType._genericTypeArguments[i]) == false)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        // For non-generic types on both sides, a match is a plain full-name comparison after the
        // assembly check above.
        return runtimeType.FullName == type.FullName;
    }

    public override string ToString()
    {
        if (_concreteType is not null)
        {
            // The " [C]" suffix shows that this instance holds a concrete Type, either wrapped at
            // construction or cached after a successful resolution.
            return _concreteType.AssemblyQualifiedName + " [C]";
        }

        return AssemblyQualifiedName.ToString();
    }
}
