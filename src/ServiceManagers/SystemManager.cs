using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Actions.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    /// <summary>
    /// Services and processes of one machine: LocalManager works on this one, RemoteManager on
    /// another through WMI.
    /// </summary>
    public abstract class SystemManager : IDisposable
    {
        /// <summary>
        /// How long a service may take to reach the state it is asked for.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        public IContext Context { get; set; }

        public virtual void Connect()
        {
        }

        /// <summary>
        /// The services of the machine, then its drivers when they are asked for.
        /// </summary>
        public IEnumerable<Service> GetAllServices(bool includeDevices)
        {
            var services = new List<Service>();
            OnPopulateServices(services);
            if (includeDevices)
                OnPopulateDevices(services);
            return services;
        }

        /// <summary>
        /// The state of a service, named by its name or its display name.
        /// </summary>
        public ServiceState GetServiceState(string serviceName)
        {
            return GetService(serviceName).State;
        }

        public void StartService(string serviceName)
        {
            StartService(GetService(serviceName));
        }

        /// <summary>
        /// A service with running dependents is refused, unless they are to be stopped first, each
        /// with its own.
        /// </summary>
        public void StopService(string serviceName, bool stopDependents)
        {
            Service service = GetService(serviceName);
            var running = GetDependents(service).Where(d => !d.IsStoppingOrStopped).ToList();
            if (running.Count > 0 && !stopDependents)
                throw new ActivityException(ServicesError.ServiceHasRunningDependents, R.ErrorServiceHasRunningDependents);
            foreach (Service dependent in running)
                StopService(dependent.Name, true);
            StopService(service);
        }

        public void PauseService(string serviceName)
        {
            PauseService(GetService(serviceName));
        }

        public void ResumeService(string serviceName)
        {
            ResumeService(GetService(serviceName));
        }

        public void UninstallService(string serviceName)
        {
            UninstallService(GetService(serviceName));
        }

        /// <summary>
        /// The ids of the processes a name (with wildcards) matches; none is an error.
        /// </summary>
        private int[] FindProcesses(string processName)
        {
            int[] ids = GetProcessesByName(processName);
            if (ids.Length == 0)
                throw new ActivityException(ProcessesError.ProcessNotFound, R.ErrorProcNotFound);
            return ids;
        }

        public void EndProcesses(string processName, bool sendCloseFirst)
        {
            EndProcesses(sendCloseFirst, FindProcesses(processName));
        }

        public void SetProcessPriority(string processName, ProcessPriority priority)
        {
            SetProcessPriority(priority, FindProcesses(processName));
        }

        /// <summary>
        /// The affinity is a processor mask, decimal or hexadecimal after 0x.
        /// </summary>
        public void SetProcessAffinity(string processName, string affinity)
        {
            int mask;
            bool hex = affinity != null && affinity.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
            if (!(hex ? int.TryParse(affinity.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out mask)
                      : int.TryParse(affinity, NumberStyles.None, CultureInfo.InvariantCulture, out mask)))
                throw new ActivityException(ProcessesError.AffinityNotValid, R.ErrorAffinityNotValid);
            SetActualProcessAffinity(mask, FindProcesses(processName));
        }

        protected abstract Service GetService(string serviceNameOrDisplayName);
        protected abstract IEnumerable<Service> GetDependents(Service service);
        protected abstract void StartService(Service service);
        protected abstract void StopService(Service service);
        protected abstract void PauseService(Service service);
        protected abstract void ResumeService(Service service);
        protected abstract void UninstallService(Service service);
        protected abstract void OnPopulateServices(IList<Service> services);
        protected abstract void OnPopulateDevices(IList<Service> services);

        public abstract void InstallService(string executable, string serviceName, string displayName, ServiceErrorSeverity errorSeverity, ServiceType serviceType, ServiceRunType runType, bool interactiveService, string serviceUsername, string servicePassword);

        protected abstract int[] GetProcessesByName(string processName);
        protected abstract void EndProcesses(bool sendCloseFirst, params int[] processes);
        protected abstract void SetProcessPriority(ProcessPriority priority, params int[] processes);
        protected abstract void SetActualProcessAffinity(int affinity, params int[] processes);

        public abstract int CreateProcess(string executable, string arguments, string workingDirectory, ProcessPriority priority);
        public abstract List<ProcessInfo> FindProcessesByName(string name, bool useWmi);
        public abstract List<ProcessInfo> FindProcessById(int id, bool useWmi);
        public abstract List<ProcessInfo> FindAllProcesses(bool useWmi);

        /// <summary>
        /// Throws the error with the text of the last system error filled into the message.
        /// </summary>
        protected static void ThrowException(ServicesError error, string format)
        {
            throw new ActivityException(error, format, new Win32Exception(Marshal.GetLastWin32Error()).Message);
        }

        /// <summary>
        /// Throws for a return code of a WMI service method: the codes that name an error of their
        /// own give it, any other gives the caller's error with the code in its message.
        /// </summary>
        protected static void ThrowException(int result, ServicesError error, string format)
        {
            switch (result)
            {
                case 2: error = ServicesError.AccessDenied; break;
                case 3: error = ServicesError.ServiceHasRunningDependents; break;
                case 7: error = ServicesError.TimedOut; break;
                case 14: error = ServicesError.ServiceDisabled; break;
                case 19: error = ServicesError.DuplicateServiceName; break;
                case 22: error = ServicesError.InvalidServiceAccount; break;
                case 23: error = ServicesError.ServiceExists; break;
            }
            throw new ActivityException(error, format, "WMI return code " + result);
        }

        protected static WinAPIServiceType GetServiceType(ServiceType serviceType, bool interactiveService)
        {
            WinAPIServiceType type;
            switch (serviceType)
            {
                case ServiceType.RunsInOwnProcess: type = WinAPIServiceType.Win32OwnProcess; break;
                case ServiceType.SharedProcess: type = WinAPIServiceType.Win32ShareProcess; break;
                case ServiceType.KernelDriver: type = WinAPIServiceType.KernelDriver; break;
                case ServiceType.FileSystemDriver: type = WinAPIServiceType.FileSystemDriver; break;
                default: throw new ActivityException(ServicesError.InvalidServiceType, R.ErrorServiceTypeInvalid);
            }
            return interactiveService ? type | WinAPIServiceType.InteractiveProcess : type;
        }

        protected static WinAPIServiceBootType GetBootFlag(ServiceRunType runType)
        {
            switch (runType)
            {
                case ServiceRunType.Automatic: return WinAPIServiceBootType.Automatic;
                case ServiceRunType.Manual: return WinAPIServiceBootType.Manual;
                case ServiceRunType.Disabled: return WinAPIServiceBootType.Disabled;
                case ServiceRunType.Boot: return WinAPIServiceBootType.Boot;
                case ServiceRunType.System: return WinAPIServiceBootType.System;
                default: throw new ActivityException(ServicesError.InvalidRunType, R.ErrorServiceRunTypeInvalid);
            }
        }

        protected static WinAPIServiceErrorType GetServiceError(ServiceErrorSeverity errorSeverity)
        {
            switch (errorSeverity)
            {
                case ServiceErrorSeverity.Normal: return WinAPIServiceErrorType.Normal;
                case ServiceErrorSeverity.Ignore: return WinAPIServiceErrorType.Ignore;
                case ServiceErrorSeverity.Critical: return WinAPIServiceErrorType.Critical;
                case ServiceErrorSeverity.Severe: return WinAPIServiceErrorType.Severe;
                default: throw new ActivityException(ServicesError.InvalidErrorSeverityType, R.ErrorServiceErrorSeverityInvalid);
            }
        }

        /// <summary>
        /// A whole-name, case-insensitive match where * stands for any run of characters and ? for
        /// one character.
        /// </summary>
        protected static Regex WildcardToRegex(string pattern)
        {
            string mask = Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".");
            return new Regex("^" + mask + "$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// A process from a Win32_Process row; every property of the row is kept as text.
        /// </summary>
        protected static ProcessInfo GetProcessInfo(ManagementObject obj)
        {
            var info = new ProcessInfo
            {
                Id = Convert.ToInt32(obj["ProcessId"]),
                Name = (string)obj["Name"],
                FileName = (string)obj["ExecutablePath"]
            };
            foreach (PropertyData property in obj.Properties)
                info.Properties[property.Name] = (property.Value ?? string.Empty).ToString();
            return info;
        }

        public virtual void Dispose()
        {
        }
    }
}
