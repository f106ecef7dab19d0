// Stand-in for System.Management on Linux: the root\cimv2 classes the plug-in uses, on this
// machine: Win32_Service over the service control manager (the stand-in library's advapi32),
// Win32_Process over System.Diagnostics, Win32_Printer over CUPS.
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal static class Cimv2
    {
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenSCManager(string machine, string database, int access);
        [DllImport("advapi32.dll", EntryPoint = "OpenServiceA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr OpenService(IntPtr scm, string name, int access);
        [DllImport("advapi32.dll", EntryPoint = "CreateServiceA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr CreateService(IntPtr scm, string name, string displayName, int access, int type, int start, int error,
            string path, string group, IntPtr tag, string dependencies, string account, string password);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int CloseServiceHandle(IntPtr handle);
        [DllImport("advapi32.dll", EntryPoint = "StartServiceA", SetLastError = true)]
        private static extern int StartService(IntPtr service, int argc, IntPtr argv);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int ControlService(IntPtr service, int control, int[] status);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int DeleteService(IntPtr service);

        [DllImport("libcups.so.2")]
        private static extern int cupsGetDests(out IntPtr dests);
        [DllImport("libcups.so.2")]
        private static extern void cupsFreeDests(int count, IntPtr dests);
        [DllImport("libcups.so.2")]
        private static extern IntPtr cupsGetOption(string name, int count, IntPtr options);

        [StructLayout(LayoutKind.Sequential)]
        private struct cups_dest_t
        {
            public IntPtr name, instance;
            public int is_default, num_options;
            public IntPtr options;
        }

        private static readonly string[] States = { "Unknown", "Stopped", "Start Pending", "Stop Pending", "Running", "Continue Pending", "Pause Pending", "Paused" };
        private static readonly string[] StartModes = { "Boot", "System", "Automatic", "Manual", "Disabled" };

        internal static IEnumerable<ManagementObject> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_service":
                    return ServiceController.GetServices().Select(Service);
                case "win32_process":
                    return Process.GetProcesses().Select(ProcessObject).Where(p => p != null).ToList();
                case "win32_printer":
                    return Printers();
                default:
                    throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class " + className);
            }
        }

        private static ManagementObject Service(ServiceController controller)
        {
            string name = controller.ServiceName;
            var service = new ManagementObject("Win32_Service") { Key = name };
            ServiceType type = controller.ServiceType;
            // Only Name, DisplayName, State and ServiceType are filled here. Win32_Service in
            // System.Management also has StartMode, PathName, StartName and more, and those read
            // as null in this stub.
            service["Name"] = name;
            service["DisplayName"] = controller.DisplayName;
            service["State"] = States[(int)controller.Status];
            // Only four of Win32_Service's ServiceType strings come out here; Adapter, Recognizer
            // Driver and Interactive Process never appear.
            service["ServiceType"] = (type & ServiceType.KernelDriver) != 0 ? "Kernel Driver"
                : (type & ServiceType.FileSystemDriver) != 0 ? "File System Driver"
                : (type & ServiceType.Win32ShareProcess) != 0 ? "Share Process" : "Own Process";
            return service;
        }

        /// <summary>
        /// Null for a process that ended since the list was taken.
        /// </summary>
        private static ManagementObject ProcessObject(Process process)
        {
            var result = new ManagementObject("Win32_Process") { Key = process.Id.ToString() };
            result["ProcessId"] = (uint)process.Id;
            try
            {
                // Name comes from Process.ProcessName, which has no file extension. On Windows,
                // Win32_Process's Name includes the extension (notepad.exe).
                result["Name"] = process.ProcessName;
                result["ThreadCount"] = (uint)process.Threads.Count;
                result["WorkingSetSize"] = (ulong)process.WorkingSet64;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            string path = null;
            try
            {
                path = process.MainModule.FileName;
            }
            catch (Exception)
            {
            }
            result["ExecutablePath"] = path;
            return result;
        }

        /// <summary>
        /// The CUPS destinations; a stopped queue reads as offline (status 7), one that rejects
        /// jobs as working offline.
        /// </summary>
        private static List<ManagementObject> Printers()
        {
            var printers = new List<ManagementObject>();
            IntPtr dests;
            int count = cupsGetDests(out dests);
            try
            {
                int size = Marshal.SizeOf(typeof(cups_dest_t));
                for (int i = 0; i < count; i++)
                {
                    var dest = (cups_dest_t)Marshal.PtrToStructure(dests + i * size, typeof(cups_dest_t));
                    Func<string, string> option = o => Marshal.PtrToStringAnsi(cupsGetOption(o, dest.num_options, dest.options)) ?? "";
                    string name = Marshal.PtrToStringAnsi(dest.name);
                    var printer = new ManagementObject("Win32_Printer") { Key = name };
                    printer["Name"] = name;
                    printer["DeviceID"] = name;
                    printer["PortName"] = option("device-uri");
                    printer["DriverName"] = option("printer-make-and-model");
                    printer["Shared"] = option("printer-is-shared") == "true";
                    printer["Queued"] = true;
                    printer["WorkOffline"] = option("printer-is-accepting-jobs") == "false";
                    printer["PrinterStatus"] = (ushort)(option("printer-state") == "5" ? 7 : option("printer-state") == "4" ? 4 : 3);
                    printers.Add(printer);
                }
            }
            finally
            {
                cupsFreeDests(count, dests);
            }
            return printers;
        }

        private static uint DeletePrinter(string name)
        {
            Process lpadmin = Process.Start(new ProcessStartInfo("lpadmin", "-x \"" + name + "\"") { UseShellExecute = false });
            lpadmin.WaitForExit();
            return lpadmin.ExitCode == 0 ? 0u : 8u;
        }

        private static string Unescape(string value)
        {
            return Regex.Replace(value, @"\\(.)", "$1");
        }

        /// <summary>
        /// SELECT * FROM class [WHERE Property='value' [OR|AND ...]], and the dependents of a
        /// service: ASSOCIATORS OF {Win32_Service.Name='x'} WHERE AssocClass=Win32_DependentService
        /// Role=Antecedent.
        /// </summary>
        internal static IEnumerable<ManagementObject> Query(string wql)
        {
            const string quoted = @"'((?:[^'\\]|\\.)*)'";
            // ASSOCIATORS OF is accepted only in this one form, for the dependents of a service.
            // WQL also allows other classes, ResultClass and other roles.
            Match match = Regex.Match(wql, @"^\s*ASSOCIATORS\s+OF\s+\{Win32_Service\.Name=" + quoted + @"\}\s+WHERE\s+AssocClass\s*=\s*Win32_DependentService\s+Role\s*=\s*Antecedent\s*$", RegexOptions.IgnoreCase);
            if (match.Success)
                return new ServiceController(Unescape(match.Groups[1].Value)).DependentServices.Select(Service).ToList();

            match = Regex.Match(wql, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+?))?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query");
            IEnumerable<ManagementObject> all = Instances(match.Groups[1].Value);
            if (!match.Groups[2].Success) return all.ToList();

            string condition = match.Groups[2].Value;
            var tests = Regex.Matches(condition, @"(\w+)\s*=\s*" + quoted).Cast<Match>()
                .Select(m => new { Property = m.Groups[1].Value, Value = Unescape(m.Groups[2].Value) }).ToList();
            // Only Property='value' tests are read. Other conditions are silently skipped as long
            // as one quoted test is found: other operators, unquoted numbers, NOT and parentheses.
            // One OR anywhere makes every test ORed, so A AND B OR C matches on any of the three,
            // where WQL would honour all of these.
            bool any = Regex.IsMatch(condition, @"\bOR\b", RegexOptions.IgnoreCase);
            if (tests.Count == 0)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query");
            Func<ManagementObject, string, string, bool> equal = (o, p, v) =>
                o.Values.ContainsKey(p) && string.Equals(Convert.ToString(o.Values[p]), v, StringComparison.OrdinalIgnoreCase);
            return all.Where(o => any ? tests.Any(t => equal(o, t.Property, t.Value)) : tests.All(t => equal(o, t.Property, t.Value))).ToList();
        }

        /// <summary>
        /// Runs a method of a class (key null) or of one instance, giving the WMI return code.
        /// </summary>
        internal static uint Invoke(string className, string key, string method, ManagementBaseObject input, ManagementBaseObject output)
        {
            string name = (className + "." + (key == null ? "" : "@") + method).ToLowerInvariant();
            switch (name)
            {
                case "win32_service.@startservice": return ServiceCall(key, service => StartService(service, 0, IntPtr.Zero));
                case "win32_service.@stopservice": return ServiceCall(key, service => ControlService(service, 1, new int[7]));
                case "win32_service.@pauseservice": return ServiceCall(key, service => ControlService(service, 2, new int[7]));
                case "win32_service.@resumeservice": return ServiceCall(key, service => ControlService(service, 3, new int[7]));
                case "win32_service.@delete": return ServiceCall(key, DeleteService);
                case "win32_service.create": return CreateService(input);
                // Terminate's Reason argument, the exit code in Win32_Process, is ignored; the
                // process is simply killed.
                case "win32_process.@terminate": return ProcessCall(key, process => process.Kill());
                case "win32_process.@setpriority":
                    return ProcessCall(key, process => process.PriorityClass = (ProcessPriorityClass)Convert.ToInt32(input["Priority"]));
                case "win32_process.create": return CreateProcess(input, output);
                case "win32_printer.@delete": return DeletePrinter(key);
                default:
                    throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method " + method);
            }
        }

        /// <summary>
        /// The Win32_Service return code for a system error of the service control manager.
        /// </summary>
        private static uint Code(int error)
        {
            switch (error)
            {
                case 5: return 2;      // access denied
                case 123: return 20;   // invalid name
                case 1051: return 3;   // dependent services running
                case 1052: return 5;   // cannot accept the control
                case 1056: return 10;  // already running
                case 1058: return 14;  // disabled
                case 1060: return 5;
                case 1062: return 6;   // not active
                case 1073: return 23;  // exists
                default: return 8;     // unknown failure
            }
        }

        private static uint ServiceCall(string serviceName, Func<IntPtr, int> call)
        {
            IntPtr scm = OpenSCManager(null, null, 0xF003F);
            if (scm == IntPtr.Zero) return Code(Marshal.GetLastWin32Error());
            try
            {
                IntPtr service = OpenService(scm, serviceName, 0xF01FF);
                if (service == IntPtr.Zero)
                    throw new ManagementException(ManagementStatus.NotFound, "Not found");
                try
                {
                    return call(service) != 0 ? 0 : Code(Marshal.GetLastWin32Error());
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

        private static uint CreateService(ManagementBaseObject input)
        {
            int type = Convert.ToInt32(input["ServiceType"]);
            if (Convert.ToBoolean(input["DesktopInteract"])) type |= 0x100;
            int start = Array.FindIndex(StartModes, m => m.Equals(Convert.ToString(input["StartMode"]), StringComparison.OrdinalIgnoreCase));
            if (start < 0) return 21; // invalid parameter
            IntPtr scm = OpenSCManager(null, null, 0xF003F);
            if (scm == IntPtr.Zero) return Code(Marshal.GetLastWin32Error());
            try
            {
                // Win32_Service.Create's StartPassword, LoadOrderGroup, LoadOrderGroupDependencies
                // and ServiceDependencies are ignored here. The password, group and dependencies
                // go to CreateService as null.
                IntPtr service = CreateService(scm, (string)input["Name"], (string)input["DisplayName"], 0xF01FF, type, start,
                    Convert.ToInt32(input["ErrorControl"]), (string)input["PathName"], null, IntPtr.Zero, null,
                    (string)input["StartName"], null);
                if (service == IntPtr.Zero) return Code(Marshal.GetLastWin32Error());
                CloseServiceHandle(service);
                return 0;
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }

        private static uint ProcessCall(string id, Action<Process> call)
        {
            Process process;
            try
            {
                process = Process.GetProcessById(int.Parse(id));
            }
            catch (ArgumentException)
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found");
            }
            try
            {
                call(process);
                return 0;
            }
            catch (Win32Exception)
            {
                return 2; // access denied
            }
        }

        /// <summary>
        /// Starts the command line (program, then its arguments) in CurrentDirectory at the
        /// priority class of ProcessStartupInformation; a program that can't be started gives 9
        /// (path not found) and no ProcessId.
        /// </summary>
        private static uint CreateProcess(ManagementBaseObject input, ManagementBaseObject output)
        {
            string commandLine = ((string)input["CommandLine"]).Trim();
            Match parts = Regex.Match(commandLine, "^(?:\"([^\"]*)\"|(\\S+))\\s*(.*)$");
            var start = new ProcessStartInfo(parts.Groups[1].Success ? parts.Groups[1].Value : parts.Groups[2].Value, parts.Groups[3].Value)
            {
                UseShellExecute = false,
                WorkingDirectory = (string)input["CurrentDirectory"] ?? ""
            };
            Process process;
            try
            {
                process = Process.Start(start);
            }
            catch (Win32Exception)
            {
                return 9;
            }
            var startup = input["ProcessStartupInformation"] as ManagementBaseObject;
            if (startup != null && startup["PriorityClass"] != null)
                process.PriorityClass = (ProcessPriorityClass)Convert.ToInt32(startup["PriorityClass"]);
            output["ProcessId"] = (uint)process.Id;
            return 0;
        }
    }
}
