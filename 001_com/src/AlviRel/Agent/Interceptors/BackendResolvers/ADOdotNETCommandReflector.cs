/*
 * Wraps an IDbCommand and reads its text, type and parameters on demand for reporting. Parameters
 * renders every named IDataParameter as "[name=value]", joins them and caches the result.
 * IsQueryString reports whether there is nothing to render, and Parameters returns an empty string
 * in that case.
 */
using System;
using System.Data;
using System.Text;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class ADOdotNETCommandReflector
    {
        private readonly IDbCommand _dbCommand;
        private string _commandText;
        private const string open = "[";
        private const string close = "]";
        private const string equal = "=";
        private string _parameters;

        public ADOdotNETCommandReflector(IDbCommand command)
        {
            _dbCommand = command;
        }

        public string Command
        {
            get
            {
                // Caches the text only when it is non-empty; empty text is read again from the
                // command on each access.
                if (string.IsNullOrEmpty(_commandText))
                {
                    _commandText = _dbCommand.CommandText;
                }
                return _commandText;
            }
        }

        public bool IsStoredProcedure
        {
            get
            {
                return _dbCommand.CommandType == CommandType.StoredProcedure;
            }
        }

        private IDataParameterCollection paramz;

        public IDataParameterCollection ParameterCollection
        {
            get
            {
                // Read once from the command and cached; stays null when the command is null.
                if (paramz == null && _dbCommand != null)
                {
                    paramz = _dbCommand.Parameters;
                }
                return paramz;
            }
        }

        public bool IsQueryString
        {
            get
            {
                // A null command counts as a plain query string, so Parameters returns empty
                // without touching the command.
                if (_dbCommand == null)
                {
                    return true;
                }

                // A cached non-empty parameter string proves parameters exist without reading the
                // collection again.
                if (!string.IsNullOrEmpty(_parameters))
                {
                    return false;
                }

                if (ParameterCollection == null)
                {
                    return true;
                }

                if (ParameterCollection.Count >0)
                {
                    
                    return false;
                }

                return true;
            }

        }

        public string Parameters
        {
            get
            {
                // Example: parameters @id = 5 and @name = null give "[@id=5][@name=]".
                if (IsQueryString)
                {
                    return string.Empty;
                }
                if (!string.IsNullOrEmpty(_parameters))
                {
                    return _parameters;
                }
                StringBuilder parametersBuilder = new StringBuilder();
                foreach (Object param in ParameterCollection)
                {
                    IDataParameter iparam = param as IDataParameter;
                    // Entries that are not IDataParameter, or have no name, are skipped and add
                    // nothing to the output.
                    if (iparam == null) { continue; }

                    string paramName = iparam.ParameterName;
                    if (string.IsNullOrEmpty(paramName)) { continue; }

                    Object paramValue = iparam.Value;
                    string sParamValue = string.Empty;
                    if (paramValue != null)
                    {
                        sParamValue = paramValue.ToString();
                    }
                    parametersBuilder.Append(open).Append(paramName).Append(equal).Append(sParamValue).Append(close);

                }
                // If every entry was skipped, the empty result is not treated as cached, and the
                // next call rebuilds it.
                _parameters = parametersBuilder.ToString();
                return _parameters;
            }
        }

        /// <summary>
        /// Gives the value's ToString, or an empty string for a non-parameter object or a null
        /// value.
        /// </summary>
        public string GetParameterValueAsString(Object param)
        {
            IDataParameter iparam = param as IDataParameter;
            if (iparam == null) { return string.Empty; }

            Object paramValue = iparam.Value;
            if (paramValue == null) { return string.Empty;  }
            return paramValue.ToString();
        }
    }
}
