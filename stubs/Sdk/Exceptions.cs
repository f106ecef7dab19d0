// Stand-in for the host's plug-in SDK: the exceptions a plug-in declares and throws.
using System;

namespace BelveNex.Plugins
{
    public class BelveNexException : Exception
    {
        public BelveNexException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }

    public class ActivityException : BelveNexException
    {
        public ActivityException(IConvertible code, string message, params object[] args)
            : base(code.ToInt32(null), args.Length == 0 ? message : string.Format(message, args))
        {
        }
    }

    public class ActionNotSupportedException : BelveNexException
    {
        public ActionNotSupportedException() : base(10001, "The action is not supported.") { }
    }

    public class MissingRequiredParameterException : BelveNexException
    {
        public MissingRequiredParameterException() : base(10002, "A required parameter is missing.") { }

        public MissingRequiredParameterException(string name)
            : base(10002, string.Format("The required parameter '{0}' is missing.", name)) { }
    }

    public class VariableNotFoundException : BelveNexException
    {
        public VariableNotFoundException() : base(10003, "The variable does not exist.") { }
    }

    public class VariableUpdateException : BelveNexException
    {
        public VariableUpdateException() : base(10004, "The variable could not be updated.") { }
    }

    public class DatasetPopulationException : BelveNexException
    {
        public DatasetPopulationException() : base(10005, "The dataset could not be filled.") { }
    }

    public class DatasetNameInUseException : BelveNexException
    {
        public DatasetNameInUseException() : base(10006, "The dataset name is already in use.") { }
    }
}
