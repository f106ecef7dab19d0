// Stand-in for System.ServiceProcess on Linux: a ServiceController over the service control
// manager's advapi32 calls, which the stand-in library in stubs/native answers.
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }

    public class ServiceController
    {
        private const int ServiceWin32 = 0x30, ServiceDriver = 0x0B, StateAll = 3;
        private const int Stop_ = 1, Pause_ = 2, Continue_ = 3;
        private readonly string name;

        [StructLayout(LayoutKind.Sequential)]
        private struct SERVICE_STATUS
        {
            public int dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode,
                dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ENUM_SERVICE_STATUS
        {
            public IntPtr lpServiceName;
            public IntPtr lpDisplayName;
            public SERVICE_STATUS ServiceStatus;
        }

        [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenSCManager(string machine, string database, int access);
        [DllImport("advapi32.dll", EntryPoint = "OpenServiceA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenService(IntPtr scm, string name, int access);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int CloseServiceHandle(IntPtr handle);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int QueryServiceStatus(IntPtr service, out SERVICE_STATUS status);
        [DllImport("advapi32.dll", EntryPoint = "StartServiceA", SetLastError = true)]
        private static extern int StartService(IntPtr service, int argc, IntPtr argv);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int ControlService(IntPtr service, int control, out SERVICE_STATUS status);
        [DllImport("advapi32.dll", EntryPoint = "EnumServicesStatusA", SetLastError = true)]
        private static extern int EnumServicesStatus(IntPtr scm, int types, int states, IntPtr buffer, int size, out int needed, out int returned, ref int resume);
        [DllImport("advapi32.dll", EntryPoint = "EnumDependentServicesA", SetLastError = true)]
        private static extern int EnumDependentServices(IntPtr service, int states, IntPtr buffer, int size, out int needed, out int returned);
        [DllImport("advapi32.dll", EntryPoint = "GetServiceDisplayNameA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern int GetServiceDisplayName(IntPtr scm, string name, Text.StringBuilder buffer, ref int size);
        [DllImport("advapi32.dll", EntryPoint = "GetServiceKeyNameA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern int GetServiceKeyName(IntPtr scm, string displayName, Text.StringBuilder buffer, ref int size);

        /// <summary>
        /// The service is named by its key name or its display name; a missing one shows when it is
        /// first used.
        /// </summary>
        public ServiceController(string name)
        {
            // A null or empty name is stored as given here; the library's constructor throws
            // ArgumentException for it instead.
            this.name = name;
        }

        private static IntPtr OpenManager()
        {
            IntPtr scm = OpenSCManager(null, null, 0xF003F);
            if (scm == IntPtr.Zero)
                throw new InvalidOperationException("Cannot open Service Control Manager on computer '.'.", new Win32Exception(Marshal.GetLastWin32Error()));
            return scm;
        }

        private T WithService<T>(Func<IntPtr, T> action)
        {
            IntPtr scm = OpenManager();
            try
            {
                IntPtr service = OpenService(scm, ServiceName, 0xF01FF);
                if (service == IntPtr.Zero)
                    throw new InvalidOperationException("Service " + name + " was not found on computer '.'.", new Win32Exception(Marshal.GetLastWin32Error()));
                try
                {
                    return action(service);
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }

        private static string Lookup(string name, bool keyName)
        {
            IntPtr scm = OpenManager();
            try
            {
                var buffer = new Text.StringBuilder(257);
                int size = buffer.Capacity;
                int found = keyName ? GetServiceKeyName(scm, name, buffer, ref size) : GetServiceDisplayName(scm, name, buffer, ref size);
                return found != 0 ? buffer.ToString() : null;
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }

        public string ServiceName
        {
            get
            {
                if (Lookup(name, false) != null) return name;
                string key = Lookup(name, true);
                if (key == null)
                    throw new InvalidOperationException("Service " + name + " was not found on computer '.'.", new Win32Exception(1060));
                return key;
            }
        }

        public string DisplayName
        {
            get { return Lookup(ServiceName, false); }
        }

        private SERVICE_STATUS Query()
        {
            return WithService(service =>
            {
                SERVICE_STATUS status;
                if (QueryServiceStatus(service, out status) == 0)
                    throw new InvalidOperationException("Cannot query service " + name + ".", new Win32Exception(Marshal.GetLastWin32Error()));
                return status;
            });
        }

        /// <summary>
        /// Each read queries the service control manager again, whereas the library caches the
        /// status until Refresh is called; this stub has no Refresh.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)Query().dwCurrentState; }
        }

        public ServiceType ServiceType
        {
            get { return (ServiceType)Query().dwServiceType; }
        }

        public ServiceController[] DependentServices
        {
            get { return WithService(service => Read((IntPtr buffer, int size, out int needed, out int returned) => EnumDependentServices(service, StateAll, buffer, size, out needed, out returned))); }
        }

        private delegate int Enumerate(IntPtr buffer, int size, out int needed, out int returned);

        /// <summary>
        /// Asks once for the size needed, then reads the ENUM_SERVICE_STATUS entries.
        /// </summary>
        private static ServiceController[] Read(Enumerate enumerate)
        {
            int needed, returned;
            if (enumerate(IntPtr.Zero, 0, out needed, out returned) != 0) return new ServiceController[0];
            IntPtr buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (enumerate(buffer, needed, out needed, out returned) == 0)
                    throw new InvalidOperationException("Cannot list services.", new Win32Exception(Marshal.GetLastWin32Error()));
                var result = new ServiceController[returned];
                int step = Marshal.SizeOf(typeof(ENUM_SERVICE_STATUS));
                for (int i = 0; i < returned; i++)
                {
                    var entry = (ENUM_SERVICE_STATUS)Marshal.PtrToStructure(buffer + i * step, typeof(ENUM_SERVICE_STATUS));
                    result[i] = new ServiceController(Marshal.PtrToStringAnsi(entry.lpServiceName));
                }
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static ServiceController[] List(int types)
        {
            IntPtr scm = OpenManager();
            try
            {
                int resume = 0;
                return Read((IntPtr buffer, int size, out int needed, out int returned) => EnumServicesStatus(scm, types, StateAll, buffer, size, out needed, out returned, ref resume));
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }

        public static ServiceController[] GetServices()
        {
            return List(ServiceWin32);
        }

        public static ServiceController[] GetDevices()
        {
            return List(ServiceDriver);
        }

        public void Start()
        {
            WithService(service =>
            {
                if (StartService(service, 0, IntPtr.Zero) == 0)
                    throw new InvalidOperationException("Cannot start service " + name + " on computer '.'.", new Win32Exception(Marshal.GetLastWin32Error()));
                return 0;
            });
        }

        private void Control(int control, string verb)
        {
            WithService(service =>
            {
                SERVICE_STATUS status;
                if (ControlService(service, control, out status) == 0)
                    throw new InvalidOperationException("Cannot " + verb + " " + name + " service on computer '.'.", new Win32Exception(Marshal.GetLastWin32Error()));
                return 0;
            });
        }

        /// <summary>
        /// Stops the services that depend on this one first, then this one.
        /// </summary>
        public void Stop()
        {
            foreach (ServiceController dependent in DependentServices)
            {
                if (dependent.Status != ServiceControllerStatus.Stopped)
                {
                    dependent.Stop();
                    dependent.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                }
            }
            Control(Stop_, "stop");
        }

        public void Pause()
        {
            Control(Pause_, "pause");
        }

        public void Continue()
        {
            Control(Continue_, "continue");
        }

        /// <summary>
        /// A desiredStatus outside ServiceControllerStatus is not rejected here, unlike the
        /// library, which throws InvalidEnumArgumentException first.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }
    }

    /// <summary>
    /// Lacks the library's Adapter (4) and RecognizerDriver (8) members, so those bits cast from
    /// dwServiceType come out unnamed.
    /// </summary>
    [Flags]
    public enum ServiceType
    {
        KernelDriver = 0x1,
        FileSystemDriver = 0x2,
        Win32OwnProcess = 0x10,
        Win32ShareProcess = 0x20,
        InteractiveProcess = 0x100
    }
}
