/*
 * Produces a readable signature string for a reflected method by acting as the visitor that
 * SigParser calls while it walks the method's signature. _currentHandler is a cursor into the tree
 * of ProfilerNameBuilder builders. Begin callbacks move the cursor to the child the current
 * builder returns. End callbacks check that the cursor is the expected kind, step back to its
 * Parent and hand the finished child over. Most other callbacks pass straight to the current
 * builder. GetMethodSignature runs the whole sequence and turns any failure into a marker string.
 */
using System;
using System.Reflection;
using AlviRel.Agent.Utility.ProfilerNameBuilder;
using AlviRel.Common.Utilities.Metadata;
using AlviRel.Log;

namespace AlviRel.Agent.Utility
{
    internal class ProfilerNaming : ISigParserVisitor
    {
        /// <summary>
        /// The root of the builder tree: it holds the qualified method name and keeps the finished
        /// text once the top-level method ends.
        /// </summary>
        private class _BaseSignatureBuilder : SignatureBuilder
        {
            private readonly string _methodName;
            private string _signature;

            public _BaseSignatureBuilder(string methodName)
                : base(null)
            {
                _methodName = methodName;
            }

            public override string Construct()
            {
                // Null until EndMethod has delivered the method.
                return _signature;
            }

            public override SignatureBuilder BeginMethod()
            {
                return new MethodBuilder(this, _methodName);
            }

            public override void EndMethod(MethodBuilder definedMethod)
            {
                _signature = definedMethod.Construct();
            }
        }

        /// <summary>
        /// Prefix of the fallback text returned when parsing fails.
        /// </summary>
        public const string UnsupportedText = "#UNSUPPORTED#";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ProfilerNaming");

        /// <summary>
        /// Static, so only the first failure in the process logs at warning level; later failures
        /// log at debug level.
        /// </summary>
        private static bool _warningLogged = false;

        private SignatureBuilder _currentHandler;

        public static string GetMethodSignature(MethodBase method)
        {
            try
            {
                // A fresh visitor is created for each call, because the cursor state belongs to a
                // single parse.
                var domainHandler = new ProfilerNaming(method);
                var parser = new SigParser(method);
                parser.Parse(domainHandler);
                return domainHandler.Construct();
            }
            catch (Exception e)
            {
                if (_warningLogged)
                {
                    Log.Debug(e, $"Method signature parsing failed for {method}");
                }
                else
                {
                    Log.Warn(e, $"Method signature parsing failed for {method}");
                    _warningLogged = true;
                }

                // The result looks like #UNSUPPORTED# [method], with the method's own text inside
                // the brackets, so a failed parse still yields a string.
                return string.Format("{0} [{1}]", UnsupportedText, method);
            }
        }

        public ProfilerNaming(MethodBase method)
        {
            string methodName;
            // Prefers ReflectedType, then DeclaringType, then the bare name; for example, a method
            // M reached through class Ns.C gives Ns.C.M.
            if (method.ReflectedType == null)
            {
                if (method.DeclaringType == null)
                {
                    methodName = method.Name;
                }
                else
                {
                    methodName = method.DeclaringType.FullName + "." + method.Name;
                }
            }
            else
            {
                methodName = method.ReflectedType.FullName + "." + method.Name;
            }
            _currentHandler = new _BaseSignatureBuilder(methodName);
        }

        public void BeginMethod()
        {
            _currentHandler = _currentHandler.BeginMethod();
        }

        public void EndMethod()
        {
            // Only a MethodBuilder may be closed here; after the cursor steps to the parent, the
            // parent receives the method and stores its text.
            var method = _currentHandler as MethodBuilder;
            if (method != null)
            {
                _currentHandler = _currentHandler.Parent;
                _currentHandler.EndMethod(method);
            }
            else
            {
                throw new InvalidOperationException("EndMethod not expected. Current handler is of type " +
                                                    _currentHandler.GetType().Name + ".");
            }
        }

        public void BeginParam(uint index)
        {
            _currentHandler = _currentHandler.BeginParam(index);
        }

        public void EndParam(uint index)
        {
            var param = _currentHandler as ParameterBuilder;
            if (param != null)
            {
                // A mismatched index means the callbacks are not nested as expected, so the parse
                // stops.
                if (param.Index != index)
                {
                    throw new InvalidOperationException(string.Format("Ending parameter with different index. {0} != {1}",
                                                                      param.Index, index));
                }
                _currentHandler = _currentHandler.Parent;
                _currentHandler.EndParam(param);
            }
            else
            {
                throw new InvalidOperationException("EndParam not expected. Current handler is of type " +
                                                    _currentHandler.GetType().Name + ".");
            }
        }

        public void ParamCount(uint parameterCount)
        {
            // Leaf callbacks like this one leave the cursor in place and only record into the
            // current builder.
            _currentHandler.ParamCount(parameterCount);
        }

        public void BeginRetType()
        {
            _currentHandler = _currentHandler.BeginRetType();
        }

        public void EndRetType()
        {
            var retType = _currentHandler as ParameterBuilder;
            if (retType != null)
            {
                _currentHandler = _currentHandler.Parent;
                _currentHandler.EndRetType(retType);
            }
            else
            {
                throw new InvalidOperationException("EndRetType not expected. Current handler is of type " +
                                                    _currentHandler.GetType().Name + ".");
            }
        }

        public void BeginType(SigType type)
        {
            _currentHandler = _currentHandler.BeginType(type);
        }

        public void EndType()
        {
            var type = _currentHandler as TypeBuilder;
            if (type != null)
            {
                _currentHandler = _currentHandler.Parent;
                _currentHandler.EndType(type);
            }
            else
            {
                throw new InvalidOperationException("EndType not expected. Current handler is of type " +
                                                    _currentHandler.GetType().Name + ".");
            }
        }

        public void Byref()
        {
            _currentHandler.Byref();
        }

        public void CustomMod(ELEMENT_TYPE cmod, Type type)
        {
            _currentHandler.CustomMod(cmod, type);
        }

        public void GenericParamCount(uint genericParameterCount)
        {
            _currentHandler.GenericParamCount(genericParameterCount);
        }

        public void BeginArrayShape()
        {
            _currentHandler = _currentHandler.BeginArrayShape();
        }

        public void EndArrayShape()
        {
            _currentHandler = _currentHandler.Parent;
            _currentHandler.EndArrayShape();
        }

        public void LoBound(uint size)
        {
            _currentHandler.LoBound(size);
        }

        public void NumLoBounds(uint numsizes)
        {
            _currentHandler.NumLoBounds(numsizes);
        }

        public void NumSizes(uint numsizes)
        {
            _currentHandler.NumSizes(numsizes);
        }

        public void Rank(uint rank)
        {
            _currentHandler.Rank(rank);
        }

        public void Sentinel()
        {
            _currentHandler.Sentinel();
        }

        public void Size(uint size)
        {
            _currentHandler.Size(size);
        }

        public void TypedByref()
        {
            _currentHandler.TypedByref();
        }

        public void TypeDefOrRef(Type type)
        {
            _currentHandler.TypeDefOrRef(type);
        }

        public void TypeGenericInst(ELEMENT_TYPE elementType, Type type, uint number)
        {
            _currentHandler.TypeGenericInst(type, number);
        }

        public void TypeGenericMemberVariable(uint number)
        {
            _currentHandler.TypeGenericMemberVariable(number);
        }

        public void TypeGenericTypeVariable(uint number)
        {
            _currentHandler.TypeGenericTypeVariable(number);
        }

        public void TypeSimple(ELEMENT_TYPE elementType)
        {
            // Unlike the other leaf callbacks, this one replaces the cursor with whatever builder
            // the current one returns, so it moves the cursor without a matching End call.
            _currentHandler = _currentHandler.TypeSimple(elementType);
        }

        public void TypeVoid()
        {
            _currentHandler.TypeVoid();
        }

        public void Error(string message)
        {
            // When this is raised during GetMethodSignature's parse, the exception is caught there
            // and becomes the fallback text.
            throw new Exception(message);
        }

        public string Construct()
        {
            // Meant for the root builder once the parse is done; if the cursor is still inside a
            // child, this returns that child's partial text instead.
            return _currentHandler.Construct();
        }
    }
}
