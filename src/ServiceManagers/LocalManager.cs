/*
 * Manages Windows services, device drivers and processes on the local machine. Service queries and
 * start, stop, pause and resume go through ServiceController, and each ServiceController exception
 * is turned into an ActivityException carrying a ServicesError code. Install and uninstall call
 * the advapi32 service control manager functions directly, with manager and service handles
 * released in nested finally blocks. Processes are matched by wildcard either through
 * System.Diagnostics.Process or a WMI query, ended by optionally sending WM_CLOSE to a window
 * before killing, and launched after resolving the executable through App Paths registry keys,
 * PATH and the working directory. The inherited Timeout bounds the ServiceController waits, and
 * Context, when set, receives log lines and progress and is checked for task abort.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Actions.Run;
using BelveNex.Plugins.SystemPlugin.Actions.Services;
using BelveNex.Resources.Plugins.SystemPlugin;
using Microsoft.Win32;


namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    /// <summary>
    /// Local-machine implementation of SystemManager; every operation acts on the computer the code
    /// runs on, with no machine name passed anywhere.
    /// </summary>
    public class LocalManager : SystemManager
    {
        /// <summary>
        /// WQL query sent by GetAllProcessInfosViaWmi; it selects every property of every
        /// Win32_Process instance.
        /// </summary>
        private const String SelectAllProcesses = "SELECT * FROM Win32_Process";

        public LocalManager()
        {
            // Fifteen seconds, used by the WaitForStatus calls in StartService, StopService,
            // PauseService and ResumeService; a service that has not reached the target state by
            // then produces a TimedOut error.
            Timeout = new TimeSpan(0,0,15);
        }

        protected static Service GetService(System.ServiceProcess.ServiceController controller)
        {
            // The state is parsed from the name of the ServiceControllerStatus value, so
            // ServiceState needs a member with the same name for each status (for example Running
            // or StopPending), otherwise Enum.Parse throws ArgumentException.
            return new Service {Name = controller.ServiceName, DisplayName = controller.DisplayName, State = (ServiceState) Enum.Parse(typeof (ServiceState), controller.Status.ToString())};
        }

        protected override Service GetService(string serviceNameOrDisplayName)
        {
            // ServiceController accepts either the short service name or the display name; whether
            // the service exists is only found out when GetService reads its properties, which is
            // why that call sits inside the try.
            var controller = new System.ServiceProcess.ServiceController(serviceNameOrDisplayName);
            try
            {
                return GetService(controller);
            }
            catch (InvalidOperationException)
            {
                // A service that cannot be found surfaces from ServiceController as
                // InvalidOperationException and is reported as ServiceNotFound.
                throw new ActivityException(ServicesError.ServiceNotFound, R.ErrorServiceNotFound);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
        }

        protected override IEnumerable<Service> GetDependents(Service service)
        {
            // Uses service.Name, so the Service passed in must carry the short name that
            // GetService filled in.
            var controller = new System.ServiceProcess.ServiceController(service.Name);
            var result = new List<Service>();
            try
            {
                // Each dependent service is converted with the same GetService, so the list holds
                // the dependents' names, display names and current states; only Win32Exception is
                // translated here and other exceptions propagate unchanged.
                foreach (var ctrl in controller.DependentServices)
                    result.Add(GetService(ctrl));
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
            return result;
        }

        protected override void StartService(Service service)
        {
            var controller = new System.ServiceProcess.ServiceController(service.Name);
            try
            {
                // Start only sends the request; the following wait blocks the caller until the
                // service reports Running or Timeout elapses.
                controller.Start();
                controller.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, Timeout);
            }
            catch (InvalidOperationException e)
            {
                // ServiceController raises InvalidOperationException when the service cannot be
                // started, and the framework message is kept as the format argument.
                throw new ActivityException(ServicesError.CannotStart, R.ErrorCannotStart_f, e.Message);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                // Reached when Running is not seen within Timeout; the start request has already
                // been sent, so the service may still come up later.
                throw new ActivityException(ServicesError.TimedOut, R.ErrorTimedOut);
            }
        }

        protected override void StopService(Service service)
        {
            var controller = new System.ServiceProcess.ServiceController(service.Name);
            try
            {
                // Stop is followed by a wait for Stopped, so when this method returns normally the
                // service has fully stopped, not just begun stopping.
                controller.Stop();
                controller.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, Timeout);
            }
            catch (InvalidOperationException e)
            {
                // Stop refusals, such as a service that does not accept the stop control, arrive
                // as InvalidOperationException and map to CannotStop.
                throw new ActivityException(ServicesError.CannotStop, R.ErrorCannotStop_f, e.Message);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                throw new ActivityException(ServicesError.TimedOut, R.ErrorTimedOut);
            }
        }

        protected override void PauseService(Service service)
        {
            var controller = new System.ServiceProcess.ServiceController(service.Name);
            try
            {
                // Pause requires the service to accept pause and continue controls; the wait then
                // blocks until the Paused state is reported.
                controller.Pause();
                controller.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Paused, Timeout);
            }
            catch (InvalidOperationException e)
            {
                // Raised by ServiceController when the pause cannot be carried out, and reported
                // as CannotPause with the framework message.
                throw new ActivityException(ServicesError.CannotPause, R.ErrorCannotPause_f, e.Message);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                throw new ActivityException(ServicesError.TimedOut, R.ErrorTimedOut);
            }
        }

        protected override void ResumeService(Service service)
        {
            var controller = new System.ServiceProcess.ServiceController(service.Name);
            try
            {
                // Continue is the ServiceController name for resuming a paused service; a resumed
                // service reports Running, hence the wait target.
                controller.Continue();
                controller.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, Timeout);
            }
            catch (InvalidOperationException e)
            {
                // A service that is not paused or does not support continue arrives here and is
                // reported as CannotResume.
                throw new ActivityException(ServicesError.CannotResume, R.ErrorCannotResume_f, e.Message);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError_f, e.Message);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                throw new ActivityException(ServicesError.TimedOut, R.ErrorTimedOut);
            }
        }

        protected override void OnPopulateServices(IList<Service> services)
        {
            // GetServices returns the non-driver services; device drivers are listed separately by
            // OnPopulateDevices.
            System.ServiceProcess.ServiceController[] servControllers = System.ServiceProcess.ServiceController.GetServices();
            {
                foreach (var ctrl in servControllers) {
                    if (Context != null)
#pragma warning disable 612,618
                        Context.Muffle(() => services.Add(GetService(ctrl)));
#pragma warning restore 612,618
                    else
                        services.Add(GetService(ctrl));
                }
            };
        }

        protected override void OnPopulateDevices(IList<Service> services)
        {
            // GetDevices returns kernel and file system driver services, which are stored as the
            // same Service type as ordinary services.
            System.ServiceProcess.ServiceController[] devControllers = System.ServiceProcess.ServiceController.GetDevices();
            {
                foreach (var ctrl in devControllers) {
                    // Same handling as in OnPopulateServices: Context.Muffle wraps each add when a
                    // Context exists, otherwise exceptions propagate.
                    if (Context != null)
#pragma warning disable 612,618
                        Context.Muffle(() => services.Add(GetService(ctrl)));
#pragma warning restore 612,618
                    else
                        services.Add(GetService(ctrl));
                }
            }
        }

        protected override void UninstallService(Service service)
        {
            // Connect access is enough here because the delete right is requested on the service
            // handle, not on the manager.
            var hSCManager = OpenSCManager(ServiceManagerRights.Connect);
            try
            {
                // StandardRightsRequired (0xF0000) includes the DELETE bit 0x10000 that
                // DeleteService needs, alongside the query and stop rights used by Stop.
                var hService = OpenService(hSCManager, service.Name, ServiceRights.QueryStatus | ServiceRights.Stop | ServiceRights.StandardRightsRequired);
                // Any failure to open the service handle is reported as ServiceNotFound.
                if (hService == IntPtr.Zero)
                    throw new ActivityException(ServicesError.ServiceNotFound, R.ErrorServiceNotFound);
                try
                {
                    // The service is stopped first and Stop waits while it is StopPending; the
                    // outcome of that wait is not checked before the delete is attempted.
                    Stop(hService);
                    // DeleteService returns zero on failure; ThrowException builds the
                    // CannotRemove error, and the finally blocks still close the service handle
                    // and then the manager handle.
                    if (DeleteService(hService) == 0)
                        SystemManager.ThrowException(ServicesError.CannotRemove, R.ErrorCannotRemove_f);
                }
                finally
                {
                    CloseServiceHandle(hService);
                }
            }
            finally
            {
                CloseServiceHandle(hSCManager);
            }
        }

        public override void InstallService(string executable, string serviceName, string displayName, ServiceErrorSeverity errorSeverity, ServiceType serviceType, ServiceRunType runType, bool interactiveService, string serviceUsername, string servicePassword)
        {
            // CreateService access is needed on the manager handle for the CreateService call
            // below.
            var hSCManager = OpenSCManager(ServiceManagerRights.Connect | ServiceManagerRights.CreateService);
            try
            {
                var hService = IntPtr.Zero;
                try
                {
                    // Opening the service by name is used as an existence probe: a non-zero handle
                    // means a service with this name is already registered.
                    hService = OpenService(hSCManager, serviceName, ServiceRights.QueryStatus | ServiceRights.Start);
                    if (hService != IntPtr.Zero)
                        throw new ActivityException(ServicesError.DuplicateServiceName, R.ErrorDuplicateServiceName);
                }
                finally
                {
                    // Closes the probe handle even when the duplicate exception is on its way out,
                    // so no handle is left open.
                    if (hService != IntPtr.Zero)
                        CloseServiceHandle(hService);                    
                }

                try
                {
                    // hService is always zero on arrival, because a non-zero probe result threw
                    // above. The service gets full access, type, start and error flags translated
                    // from the plugin enums, no load order group, tag or dependencies, and the
                    // given account; a null account name makes CreateService use LocalSystem.
                    hService = CreateService(hSCManager, serviceName, displayName, ServiceRights.AllAccess, GetServiceType(serviceType, interactiveService), GetBootFlag(runType), GetServiceError(errorSeverity), executable, null, IntPtr.Zero, null, serviceUsername, servicePassword);
                    // A zero handle means creation failed; ThrowException reports it as
                    // CannotInstall.
                    if (hService == IntPtr.Zero)
                        SystemManager.ThrowException(ServicesError.CannotInstall, R.ErrorCannotInstall_f);
                }
                finally
                {
                    // The new handle is closed at once; the service stays registered but is not
                    // started.
                    if (hService != IntPtr.Zero)
                        CloseServiceHandle(hService);                                        
                }
            }
            finally
            {
                CloseServiceHandle(hSCManager);
            }
        }

        /// <summary>
        /// Flag values for SendMessageTimeout; EndProcesses only uses SMTO_NORMAL.
        /// </summary>
        [Flags]
        private enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        }

        /// <summary>
        /// Window message id for WM_CLOSE, sent to a process window to ask it to shut down on its
        /// own.
        /// </summary>
        const uint WM_CLOSE = 0x0010;

        /// <summary>
        /// Returns non-zero when the target window processed the message before the timeout, and
        /// zero on timeout or failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags fuFlags, uint uTimeout, out UIntPtr lpdwResult);

        /// <summary>
        /// Returns the thread id that created the window, or zero on failure, and writes the owning
        /// process id to the out parameter.
        /// </summary>
        [DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Calls the callback once for each top-level window until the callback returns false or
        /// the windows run out.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

        /// <summary>
        /// Callback signature for EnumWindows; returning false stops the enumeration.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        // Return first hwnd for specified process ID, or IntPtr.Zero if no
        // matches found.
        private static IntPtr FindHwnd(int procId) {
            // Stays IntPtr.Zero when no top-level window belongs to the process, for example a
            // console-less service process.
            IntPtr foundHwnd = IntPtr.Zero;
            uint pid;
            // The anonymous delegate captures foundHwnd and pid; it is only used during the
            // synchronous EnumWindows call, and EnumWindows' return value is not needed because
            // the result is carried by foundHwnd.
            EnumWindows(delegate(IntPtr hwnd, IntPtr lP) {
                // A zero thread id means the lookup failed for that window, so it is skipped even
                // if pid happens to match.
                if (GetWindowThreadProcessId(hwnd, out pid) != 0 && (int) pid == procId) {
                    foundHwnd = hwnd;
                    return false; // Stop enum
                } else {
                    return true; // Continue enum
                }
            }, IntPtr.Zero);
            return foundHwnd;
        }

        /// <summary>
        /// Win32 error code 5, compared with Win32Exception.NativeErrorCode when Kill is refused.
        /// </summary>
        private const uint ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Access rights for the service control manager, passed to OpenSCManager; AllAccess
        /// combines every listed right with the standard rights.
        /// </summary>
        [Flags]
        public enum ServiceManagerRights
        {
            Connect = 0x0001,
            CreateService = 0x0002,
            EnumerateService = 0x0004,
            Lock = 0x0008,
            QueryLockStatus = 0x0010,
            ModifyBootConfig = 0x0020,
            StandardRightsRequired = 0xF0000,
            AllAccess = (StandardRightsRequired | Connect | CreateService | EnumerateService | Lock | QueryLockStatus | ModifyBootConfig)
        }

        /// <summary>
        /// Per-service access rights for OpenService and CreateService; Delete is not listed in
        /// AllAccess by name, but its bit 0x10000 lies inside StandardRightsRequired, so both
        /// AllAccess and the uninstall mask carry it.
        /// </summary>
        [Flags]
        public enum ServiceRights
        {
            QueryConfig = 0x0001,
            ChangeConfig = 0x0002,
            QueryStatus = 0x0004,
            EnumerateDependants = 0x0008,
            Start = 0x0010,
            Stop = 0x0020,
            PauseContinue = 0x0040,
            Interrogate = 0x0080,
            UserDefinedControl = 0x0100,
            Delete = 0x00010000,
            StandardRightsRequired = 0xF0000,
            AllAccess =
                (StandardRightsRequired | QueryConfig | ChangeConfig | QueryStatus | EnumerateDependants | Start | Stop |
                    PauseContinue | Interrogate | UserDefinedControl)
        }

        /// <summary>
        /// Control codes for ControlService; only Stop is sent, by Stop.
        /// </summary>
        public enum ServiceControl
        {
            Stop = 0x00000001,
            Pause = 0x00000002,
            Continue = 0x00000003,
            Interrogate = 0x00000004,
            Shutdown = 0x00000005,
            ParamChange = 0x00000006,
            NetBindAdd = 0x00000007,
            NetBindRemove = 0x00000008,
            NetBindEnable = 0x00000009,
            NetBindDisable = 0x0000000A
        }

        /// <summary>
        /// A class rather than a struct, so it is passed to native code by reference; the seven
        /// int-sized fields follow the SERVICE_STATUS layout, and dwCurrentState is read straight
        /// into ServiceState, so that enum's values are compared directly with native state codes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class ServiceStatus
        {
            public int dwServiceType = 0;
            public ServiceState dwCurrentState = ServiceState.Unknown;
            public int dwControlsAccepted = 0;
            public int dwWin32ExitCode = 0;
            public int dwServiceSpecificExitCode = 0;
            public int dwCheckPoint = 0;
            public int dwWaitHint = 0;
        }

        /// <summary>
        /// ANSI entry point; passing null for machine and database opens the active service
        /// database on the local computer.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerA", SetLastError = true)]
        static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, ServiceManagerRights dwDesiredAccess);

        /// <summary>
        /// Returns IntPtr.Zero when the service does not exist or the requested access is refused.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenServiceA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, ServiceRights dwDesiredAccess);

        /// <summary>
        /// Returns zero on failure and fills the status object with the latest reported status.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int ControlService(IntPtr hService, ServiceControl dwControl, ServiceStatus lpServiceStatus);

        /// <summary>
        /// Returns zero on failure; WaitForStatus ends its polling when this happens inside the
        /// loop.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int QueryServiceStatus(IntPtr hService, ServiceStatus lpServiceStatus);

        /// <summary>
        /// Marks the service for deletion in the database; returns zero on failure.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int DeleteService(IntPtr hService);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int CloseServiceHandle(IntPtr hSCObject);

        /// <summary>
        /// ANSI CreateServiceA; returns IntPtr.Zero on failure, including when the name is already
        /// in use.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CreateServiceA", SetLastError = true)]
        private static extern IntPtr CreateService(
            IntPtr hSCManager,         // the handle for the SCM database
            string lpServiceName,      // Name of the service to start
            string lpDisplayName,      // Display name
            ServiceRights dwDesiredAccess,  // type of access to service
            WinAPIServiceType dwServiceType,      // type of service
            WinAPIServiceBootType dwStartType,        // when to start service
            WinAPIServiceErrorType dwErrorControl,    // severity of service failure
            string lpBinaryPathName,    // name of binary file
            string lpLoadOrderGroup,    // name of load ordering group
            IntPtr lpdwTagId,     // tag identifier
            string lpDependencies,  // array of dependency names
            string lpServiceStartName,       // account name
            string lpPassword  // account password
            );

        private static IntPtr OpenSCManager(ServiceManagerRights Rights)
        {
            // Null machine and database names open the local active database.
            IntPtr hSCManager = OpenSCManager(null, null, Rights);
            if (hSCManager == IntPtr.Zero)
            {
                // Read at once, before any other API call can overwrite the thread's last error;
                // SetLastError = true on the import is what makes it available.
                int iStatus = Marshal.GetLastWin32Error();
                throw new ActivityException(ServicesError.CannotOpenScm, R.ErrorCannotOpenScm_f, iStatus);
            }
            return hSCManager;
        }

        private static void Stop(IntPtr hService)
        {
            // The ControlService result is not checked; WaitForStatus below then judges whether
            // the stop took effect.
            var status = new ServiceStatus();
            ControlService(hService, ServiceControl.Stop, status);
            // Waits while the service reports StopPending, aiming for Stopped; the bool result is
            // discarded.
            WaitForStatus(hService, ServiceState.StopPending, ServiceState.Stopped);
        }

        /// <summary>
        /// Polls with QueryServiceStatus until the state leaves WaitStatus or progress stalls, and
        /// returns whether the final state is DesiredStatus. Any state other than WaitStatus or
        /// DesiredStatus ends the loop at once and yields false.
        /// </summary>
        private static bool WaitForStatus(IntPtr hService, ServiceState WaitStatus, ServiceState DesiredStatus)
        {
            var status = new ServiceStatus();

            int dwOldCheckPoint;
            int dwStartTickCount;

            QueryServiceStatus(hService, status);
            // Already in the desired state, so no waiting is needed.
            if (status.dwCurrentState == DesiredStatus) return true;

            dwStartTickCount = Environment.TickCount;
            dwOldCheckPoint = status.dwCheckPoint;

            while (status.dwCurrentState == WaitStatus)
            {
                // Do not wait longer than the wait hint. A good interval is
                // one tenth the wait hint, but no less than 1 second and no
                // more than 10 seconds.

                var dwWaitTime = status.dwWaitHint / 10;

                if (dwWaitTime < 1000) dwWaitTime = 1000;
                else if (dwWaitTime > 10000) dwWaitTime = 10000;

                System.Threading.Thread.Sleep(dwWaitTime);

                // Check the status again.

                if (QueryServiceStatus(hService, status) == 0) break;

                // A rising checkpoint counts as progress and restarts the stall timer from this
                // moment.
                if (status.dwCheckPoint > dwOldCheckPoint)
                {
                    // The service is making progress.
                    dwStartTickCount = Environment.TickCount;
                    dwOldCheckPoint = status.dwCheckPoint;
                }
                else
                {
                    // Example: with a wait hint of 0 and no checkpoint change, the first 1000 ms
                    // sleep already exceeds the hint and the loop ends, so the result is whatever
                    // state was last read.
                    if (Environment.TickCount - dwStartTickCount > status.dwWaitHint)
                    {
                        // No progress made within the wait hint
                        break;
                    }
                }
            }
            // True only when the last successful query showed DesiredStatus.
            return (status.dwCurrentState == DesiredStatus);
        }

        protected override int[] GetProcessesByName(String processName)
        {
            var procs = Process.GetProcesses();
            // The wildcard pattern is converted once and reused for every process.
            var r = SystemManager.WildcardToRegex(processName);

            // Without a backslash the pattern is matched against the file name only; with one it
            // is matched against the full module path.
            if (processName.LastIndexOf("\\") < 0)
            {
                return procs.Where(p =>
                {
                    try
                    {
                        // A dot in the pattern means the extension is part of the match:
                        // "note*.exe" is tested against "notepad.exe", while "note*" is tested
                        // against "notepad".
                        var fileName = processName.LastIndexOf(".") >= 0
                            ? Path.GetFileName(p.MainModule.FileName)
                            : Path.GetFileNameWithoutExtension(p.MainModule.FileName);
                        return r.IsMatch(fileName);
                    }
                    catch
                    {
                        // Reading MainModule throws for processes the caller cannot inspect, such
                        // as protected system processes; those are treated as non-matching rather
                        // than failing the search.
                        return false;
                    }
                }).Select(p => p.Id).ToArray();
            }
            return procs.Where(p =>
            {
                try
                {
                    // Full-path matching, for patterns such as "C:\Tools\*.exe".
                    return r.IsMatch(p.MainModule.FileName);
                }
                catch
                {
                    return false;
                }
            }).Select(p => p.Id).ToArray();
        }

        protected override void SetActualProcessAffinity(int affinity, params int[] processes)
        {
            foreach (var id in processes)
            {
                var proc = System.Diagnostics.Process.GetProcessById(id);
                // The integer is used as a processor bitmask, so 3 means CPUs 0 and 1.
                // GetProcessById throws ArgumentException for an id that is not running, and the
                // remaining ids are then left unchanged.
                proc.ProcessorAffinity = (IntPtr)affinity;
            }
        }

        protected override void SetProcessPriority(ProcessPriority priority, params int[] processes)
        {
            foreach (var id in processes)
            {
                var proc = System.Diagnostics.Process.GetProcessById(id);                
                // Cast by numeric value, so each ProcessPriority member must equal the matching
                // ProcessPriorityClass value (Normal is 32 there).
                proc.PriorityClass = (ProcessPriorityClass) priority;
            }
        }

        protected override void EndProcesses(bool sendCloseFirst, params int[] processes)
        {
            foreach (var id in processes)
            {
                Process proc = null;
                var finished = false;

                // When requested, the process is first asked to close through its window; the kill
                // below still runs if that does not end it.
                if (sendCloseFirst)
                {
                    // First, send Close message.
                    var hwnd = FindHwnd(id);
                    // Only processes with a top-level window can receive WM_CLOSE; windowless
                    // processes go straight to the kill step.
                    if (hwnd != IntPtr.Zero)
                    {
                        if (Context != null)
                            Context.Log(R.RequestingClose);

                        // Process has window, consider it a candidate for sending a Close message.
                        UIntPtr response;
                        // Blocks up to 20 seconds for the window to handle WM_CLOSE; a zero result
                        // (timeout or failure) skips the wait loop and falls through to Kill.
                        var result = SendMessageTimeout(hwnd, WM_CLOSE, UIntPtr.Zero, IntPtr.Zero,
                                              SendMessageTimeoutFlags.SMTO_NORMAL,
                                              (uint) TimeSpan.FromSeconds(20).TotalMilliseconds,
                                              out response);

                        // If window was destroyed (result != 0), the process likely exiting of its own accord
                        // If result == 0, continue testing exit
                        if (result != IntPtr.Zero)
                        {
                            // Ok, spin until the process dies, or 7 seconds elapse
                            var sw = new Stopwatch();
                            sw.Start();

                            // Polls every 500 ms for up to 7 seconds, so at most about 14 checks
                            // are made.
                            while (sw.Elapsed < TimeSpan.FromSeconds(7))
                            {
                                if (Context != null)
                                {
                                    // An aborting task returns from the whole method, so later ids
                                    // in the list are not processed.
                                    if (Context.IsTaskAborting)
                                        return;

                                    // Progress climbs by 2 per poll while under 70, so a value of
                                    // 69 becomes 71 and then stops rising.
                                    if (Context.Progress < 70)
                                        Context.Progress += 2;
                                }

                                try
                                {
                                    proc = Process.GetProcessById(id);
                                }
                                    // Process no longer running
                                catch (ArgumentException)
                                {
                                    // GetProcessById throws ArgumentException once the id is no
                                    // longer running, which is taken as a clean exit.
                                    finished = true;
                                    break;
                                }
                                // Keep checking
                                Thread.Sleep(500);
                            }
                        }
                    }
                }

                // When finished is true, proc may still hold the object from an earlier poll; the
                // HasExited check below then keeps it from being killed.
                if (!finished)
                {
                    try
                    {
                        proc = Process.GetProcessById(id);
                    }
                    catch (ArgumentException)
                    {
                        // Process no longer running
                    }
                }

                // A null proc means the process was already gone, so nothing is killed.
                if (proc != null)
                {
                    try
                    {
                        try
                        {
                            // Only a still-running process is killed; this also covers a process
                            // that exited between the lookup and this check.
                            if (!proc.HasExited)
                            {
                                if (Context != null)
                                    Context.Log(R.ForcingShutdown);

                                proc.Kill();
                            }
                        }
                        catch (System.ComponentModel.Win32Exception e)
                        {
                            // Access denied gets its own ProcessAccessDenied error; any other
                            // Win32 failure is rethrown unchanged.
                            if (e.NativeErrorCode == ERROR_ACCESS_DENIED)
                                throw new ActivityException(ProcessesError.ProcessAccessDenied, R.ErrorProcAccessDenied);

                            throw;
                        }
                    }
                    finally
                    {
                        // Disposes the Process wrapper whether or not Kill succeeded; it does not
                        // affect the process itself.
                        proc.Dispose();
                    }
                }
            }
        }

        public override int CreateProcess(string executable, string arguments, string workingDirectory, ProcessPriority priority)
        {
            // A rooted path is used as given; anything else is resolved through the registry, PATH
            // and working directory.
            var path = IsPathRooted(executable) ? executable : FindExecutable(executable, workingDirectory);
            var startInfo = new ProcessStartInfo(path, arguments) { WorkingDirectory = workingDirectory };

            // The error names the executable as the caller wrote it, not the resolved path.
            if (path == null || !File.Exists(path))
                throw new ActivityException(RunError.CannotFindFile, R.ErrorRunCannotFindFile_f, executable);

            // Disposing here releases only the Process wrapper; the started program keeps running
            // after the id is returned.
            using (var proc = Process.Start(startInfo))
            {
                // Priority is applied after start, so the process runs briefly at its default
                // priority first.
                proc.PriorityClass = (ProcessPriorityClass)priority;
                return proc.Id;
            }
        }

        static bool IsPathRooted(string path)
        {
            // Path.IsPathRooted throws ArgumentException on invalid path characters in older
            // frameworks; such input is treated as not rooted.
            try
            {
                return Path.IsPathRooted(path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resolution order: App Paths registry entry for the exact name, then, if the name has an
        /// extension, PATH folders and the working directory. Otherwise .exe, .bat, .com and .cmd
        /// are tried in turn, each across all folders before the next. Example: "notepad" checks
        /// App Paths key "notepad", then notepad.exe in every folder, then notepad.bat. Returns
        /// null when nothing is found.
        /// </summary>
        public static string FindExecutable(string executable, string workingDirectory)
        {
            String fullPath = null;
            // First, look in the usual places
            if ((fullPath = FindAppByRegistry(executable)) != null)
                return fullPath;

            if (Path.HasExtension(executable))
                // Full filename was supplied, so look in path and current dir
                return FindAppByPath(executable, workingDirectory);

            var extensions = new[] { ".exe", ".bat", ".com", ".cmd" };
            foreach (var extension in extensions)
            {
                if ((fullPath = FindAppByPath(executable + extension, workingDirectory)) != null)
                    return fullPath;
            }

            return null;
        }

        public static string FindAppByRegistry(string commandLine)
        {
            // App Paths keys are normally named with the extension, so a name like "excel" finds a
            // registry entry only when a key of that exact name exists.
            var key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + commandLine;

            string cmdPath;
            try
            {
                // The key's default value is used only when it is a string naming an existing
                // file; any exception is swallowed so the current-user hive is tried next.
                cmdPath = Registry.LocalMachine.GetDefaultValue(key) as string;

                if (cmdPath != null && File.Exists(cmdPath))
                    return cmdPath;
            }
            catch { }

            try
            {
                // Current-user entries are consulted only after the machine-wide entry failed or
                // was missing.
                cmdPath = Registry.CurrentUser.GetDefaultValue(key) as string;

                if (cmdPath != null && File.Exists(cmdPath))
                    return cmdPath;
            }
            catch { }

            return null;
        }

        public static string FindAppByPath(string commandLine, string workingDirectory)
        {
            // A rooted path is only checked for existence; no searching is done.
            if (IsPathRooted(commandLine))
            {
                if (!File.Exists(commandLine))
                    return null;

                return commandLine;
            }

            var searchPaths = new List<string>();
            var pathRaw = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty);
            // Empty entries, as in "C:\A;;C:\B", are dropped before searching.
            var pathSplit = pathRaw.Split(new [] {';'}, StringSplitOptions.RemoveEmptyEntries);

            searchPaths.AddRange(pathSplit);

            // The working directory is appended after all PATH folders, so a same-named file on
            // PATH takes precedence.
            if (!string.IsNullOrEmpty(workingDirectory))
                searchPaths.Add(workingDirectory);

            foreach (var path in searchPaths)
            {
                try
                {
                    // Path.Combine can throw on a PATH entry with invalid characters; that entry
                    // is skipped and the search continues.
                    var fullPath = Path.Combine(path, commandLine);
                    if (File.Exists(fullPath))
                        return fullPath;
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a ProcessInfo whose Properties map holds string values of the public properties
        /// of the Process, its MainModule and its StartInfo, with the latter two prefixed
        /// "MainModule_" and "StartInfo_". Values that cannot be read become empty strings.
        /// </summary>
        protected static ProcessInfo GetProcessInfo(Process p)
        {
            var procProps = typeof(Process).GetProperties();
            var moduleProps = typeof(ProcessModule).GetProperties();
            var startInfoProps = typeof(ProcessStartInfo).GetProperties();

            // FileName defaults to the process name plus ".exe" and is replaced by the module path
            // only when MainModule can be read.
            var info = new ProcessInfo {Name = p.ProcessName, Id = p.Id, FileName = p.ProcessName + ".exe"};

            try
            {
                if (p.MainModule != null && p.MainModule.FileName != null)
                    info.FileName = p.MainModule.FileName;
            }
            catch {}

            foreach (var property in procProps)
            {
                // Modules, MainModule and StartInfo are left out here; the main module and start
                // info are expanded property by property further down.
                if (property.Name.Equals("Modules"))
                    continue;
                if (property.PropertyType == typeof (ProcessModule)
                 || property.PropertyType == typeof (ProcessStartInfo))
                    continue;

                // Threads is stored as a count under "Threads_Count"; this read is outside any
                // try, so a failure here reaches the caller.
                if (property.Name.Equals("Threads"))
                    info.Properties.Add("Threads_Count", p.Threads.Count.ToString());
                else
                {
                    var result = string.Empty;
                    try
                    {
                        // Properties such as ExitCode throw while the process is still running;
                        // they end up as empty strings.
                        result = (property.GetValue(p, null) ?? string.Empty).ToString();
                    }
                    catch { } // Avoid the instance where an underlying process just crashed, and it's remaining values are inaccessible

                    info.Properties.Add(property.Name, result);
                }
            }

            foreach (var property in moduleProps)
            {
                if (property.Name.Equals("EnvironmentVariables"))
                    continue;

                var result = string.Empty;
                try
                {
                    // For a process whose module cannot be read, every MainModule_ entry is an
                    // empty string.
                    result = (property.GetValue(p.MainModule, null) ?? string.Empty).ToString();
                }
                catch { } // Avoid the instance where an underlying process just crashed, and it's remaining values are inaccessible

                info.Properties.Add("MainModule_" + property.Name, result);
            }

            foreach (var property in startInfoProps)
            {
                if (property.Name.Equals("Verbs"))
                    continue;
                var result = string.Empty;
                try
                {
                    // The StartInfo of a process that was not started by this Process object
                    // generally holds default values.
                    result = (property.GetValue(p.StartInfo, null) ?? string.Empty).ToString();
                }
                catch
                { } // Avoid the instance where an underlying process just crashed, and it's remaining values are inaccessible

                info.Properties.Add("StartInfo_" + property.Name, result);
            }

            return info;
        }

        protected List<ProcessInfo> GetAllProcessInfosViaManaged()
        {
            var procs = new List<ProcessInfo>();

            var procProps = typeof(Process).GetProperties();
            var moduleProps = typeof(ProcessModule).GetProperties();
            var startInfoProps = typeof(ProcessStartInfo).GetProperties();
            foreach (var p in Process.GetProcesses())
            {
                // An aborting task stops the scan early and returns the processes read so far.
                if (Context != null && Context.IsTaskAborting)
                    break;

                try
                {
                    // InvalidOperationException from a process that exited during the read drops
                    // only that entry; other exceptions propagate.
                    procs.Add(GetProcessInfo(p));
                }
                catch (InvalidOperationException) { } // Avoid the instance where an underlying process just ended while it was read
                finally { p.Dispose(); }
            }

            return procs;
        }

        protected  List<ProcessInfo> GetAllProcessInfosViaWmi()
        {
            var co = new ConnectionOptions
            {
                Impersonation = System.Management.ImpersonationLevel.Impersonate,
                Authentication = AuthenticationLevel.Default,
                EnablePrivileges = true
            };

            // Example: on a machine named HOST the path becomes "\\HOST\root\cimv2", the default
            // WMI namespace for Win32_Process.
            var ms = new ManagementScope
            {
                Path = new ManagementPath(string.Format("\\\\{0}{1}", Environment.MachineName, "\\root\\cimv2")),
                Options = co
            };

            // A connection failure throws here and is not translated.
            ms.Connect();

            var result = new List<ProcessInfo>();
            using (var searcher = new ManagementObjectSearcher(ms, new ObjectQuery(SelectAllProcesses)))
            {
                foreach (var proc in searcher.Get().Cast<ManagementObject>())
                {
                    if (Context != null && Context.IsTaskAborting)
                        break;

                    // Each WMI object is converted by the SystemManager.GetProcessInfo overload
                    // that takes a ManagementObject.
                    result.Add(SystemManager.GetProcessInfo(proc));
                }
            }

            return result;
        }

        /// <summary>
        /// Collects every process through WMI or the managed API, then filters by wildcard; a match
        /// on the name, the full file path or the file name without path is enough. Example:
        /// "note*" matches a process named "notepad".
        /// </summary>
        public override List<ProcessInfo> FindProcessesByName(String name, Boolean useWmi)
        {
            List<ProcessInfo> procs;
            if (useWmi)
                procs = GetAllProcessInfosViaWmi();
            else
                procs = GetAllProcessInfosViaManaged();

            var r = WildcardToRegex(name);
            return procs.Where(p => (p.Name != null && r.IsMatch(p.Name))
                                    || (p.FileName != null
                                        &&
                                        (r.IsMatch(p.FileName) || r.IsMatch(p.PathlessFileName))
                                        )).ToList();
        }

        /// <summary>
        /// The full process list is built and then filtered, so the result is an empty list when no
        /// process has that id.
        /// </summary>
        public override List<ProcessInfo> FindProcessById(Int32 id, Boolean useWmi)
        {
            List<ProcessInfo> procs;
            if (useWmi)
                procs = GetAllProcessInfosViaWmi();
            else
                procs = GetAllProcessInfosViaManaged();

            return procs.Where(p => p.Id == id).ToList();
        }

        public override List<ProcessInfo> FindAllProcesses(Boolean useWmi)
        {
            // Returns the unfiltered list from whichever source the flag selects.
            return useWmi ? GetAllProcessInfosViaWmi() : GetAllProcessInfosViaManaged();
        }
    }
}
