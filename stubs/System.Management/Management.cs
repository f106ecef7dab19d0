// Stand-in for System.Management on Linux: the WMI types the plug-in uses, answered on this machine
// only (see Cimv2.cs for the classes and queries served).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum AuthenticationLevel { Default, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy }

    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidClass = unchecked((int)0x80041010),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x8004102E)
    }

    public class ManagementException : SystemException
    {
        public ManagementException(ManagementStatus code, string message) : base(message)
        {
            ErrorCode = code;
        }

        public ManagementStatus ErrorCode { get; private set; }
    }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
        public TimeSpan Timeout { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ObjectGetOptions
    {
        public ObjectGetOptions(object context, TimeSpan timeout, bool useAmendedQualifiers)
        {
        }
    }

    public class InvokeMethodOptions
    {
        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// A namespace path (\\server\root\cimv2), a class (Win32_Service) or an instance
    /// (Win32_Service="name").
    /// </summary>
    public class ManagementPath
    {
        public ManagementPath()
        {
        }

        public ManagementPath(string path)
        {
            if (path.StartsWith(@"\\")) Path = path;
            else ClassName = path;
        }

        public static ManagementPath DefaultPath
        {
            get { return new ManagementPath(@"\\.\root\cimv2"); }
        }

        public string Path { get; set; }
        public string ClassName { get; set; }

        internal string Server
        {
            get { return Path == null ? "." : Path.TrimStart('\\').Split('\\')[0]; }
        }
    }

    public class ManagementScope
    {
        public ManagementScope()
        {
            Path = ManagementPath.DefaultPath;
        }

        public ManagementScope(ManagementPath path)
        {
            Path = path;
        }

        public ManagementPath Path { get; set; }
        /// <summary>
        /// Options is never read, so the credentials, impersonation and authentication in it have
        /// no effect, unlike System.Management, which connects with them.
        /// </summary>
        public ConnectionOptions Options { get; set; }

        /// <summary>
        /// Only this machine answers: ".", localhost, its own name, or a name that
        /// WINSTAND_WMI_LOCAL_NAMES (comma-separated) points at it. Any other fails as an
        /// unreachable machine does.
        /// </summary>
        public void Connect()
        {
            // Only the server part of the path is checked. A namespace other than root\cimv2
            // connects too, where System.Management would fail.
            string server = Path.Server;
            var local = new[] { ".", "localhost", Environment.MachineName }
                .Concat((Environment.GetEnvironmentVariable("WINSTAND_WMI_LOCAL_NAMES") ?? "").Split(','));
            if (!local.Any(name => name.Trim().Equals(server, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery()
        {
        }

        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery()
        {
        }

        public SelectQuery(string query) : base(query)
        {
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(string className)
        {
            ClassName = className;
        }

        internal string ClassName { get; set; }

        public object this[string propertyName]
        {
            get
            {
                // A property that was never set reads as null, where System.Management throws
                // ManagementException (not found). Setting a property of any name is also
                // accepted.
                object value;
                return Values.TryGetValue(propertyName, out value) ? value : null;
            }
            set { Values[propertyName] = value; }
        }

        public IEnumerable<PropertyData> Properties
        {
            get { return Values.Select(v => new PropertyData(v.Key, v.Value)).ToList(); }
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            Values[propertyName] = propertyValue;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(string className) : base(className)
        {
        }

        /// <summary>
        /// The instance's key: its Name, or a process's id.
        /// </summary>
        internal string Key { get; set; }

        public void Delete()
        {
            uint result = Cimv2.Invoke(ClassName, Key, "Delete", new ManagementBaseObject("__PARAMETERS"), new ManagementBaseObject("__PARAMETERS"));
            if (result != 0)
                throw new ManagementException(ManagementStatus.Failed, "Generic failure (" + result + ")");
        }
    }

    public class ManagementClass : ManagementObject
    {
        /// <summary>
        /// A class of this machine, or an object of the class Win32_ProcessStartup to fill in.
        /// </summary>
        public ManagementClass(string path) : base(path)
        {
        }

        /// <summary>
        /// The class, or one instance when the path's class name holds its key
        /// (Win32_Service="name").
        /// </summary>
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(path.ClassName)
        {
            int equals = path.ClassName.IndexOf('=');
            if (equals < 0) return;
            ClassName = path.ClassName.Substring(0, equals);
            Key = path.ClassName.Substring(equals + 1).Trim('"');
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // The method name is ignored and the object starts empty, with no in-parameters
            // declared, unlike System.Management.
            return new ManagementBaseObject("__PARAMETERS");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            var output = new ManagementBaseObject("__PARAMETERS");
            output["ReturnValue"] = Cimv2.Invoke(ClassName, Key, methodName, inParameters, output);
            return output;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(Cimv2.Instances(ClassName).ToList());
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            // Connecting and running the query both happen here in Get. Errors such as an invalid
            // query are therefore thrown by Get, where System.Management raises them only when the
            // collection is enumerated.
            scope.Connect();
            return new ManagementObjectCollection(Cimv2.Query(query.QueryString).ToList());
        }

        public void Dispose()
        {
        }
    }
}
