/*
 * Manages Windows services and processes on another machine through WMI in the root\cimv2
 * namespace. Connect builds a ManagementScope from the stored credentials and timeout and keeps it
 * in mScope. The method-invoking helpers (ManageService, ManageProcess, InstallService,
 * CreateProcess) throw while mScope is null, so Connect has to succeed first. Queries turn
 * Win32_Service and Win32_Process rows into Service and ProcessInfo objects. Nonzero WMI
 * ReturnValue codes become ActivityException, or go through the base class's ThrowException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.IO;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Actions.Services;

namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    public class RemoteManager : SystemManager
	{
		/// <summary>
		/// With Role=Antecedent, the named service is the one depended upon, so the query returns
		/// the services that depend on it. The doubled braces survive string.Format as single
		/// literal braces, so {{Win32_Service.Name='{0}'}} becomes {Win32_Service.Name='x'}.
		/// </summary>
		const string FindDependenciesQuery = 
            "ASSOCIATORS OF {{Win32_Service.Name='{0}'}} " +
			"WHERE AssocClass=Win32_DependentService Role=Antecedent";

		/// <summary>
		/// Matches on either Name or DisplayName, so one argument can return two rows. GetService
		/// rejects that case.
		/// </summary>
		const string SelectServiceQuery = 
            "SELECT * FROM Win32_Service WHERE Name ='{0}' OR DisplayName='{0}'";

		const string SelectAllServicesQuery = 
            "SELECT * FROM Win32_Service";

        const string SelectAllProcesses =
            "SELECT * FROM Win32_Process";

        const string SelectProcessByNameQuery =
            "SELECT * FROM Win32_Process WHERE Name='{0}'";

		const string SelectProcessByIdQuery =
            "SELECT * FROM Win32_Process WHERE ProcessID='{0}'";

		/// <summary>
		/// Connect appends this to the machine name, so machine "srv01" gives the scope path
		/// \\srv01\root\cimv2.
		/// </summary>
		const string RootNS = @"\root\cimv2";

		/// <summary>
		/// Stays null until Connect succeeds, and is set back to null whenever a connection attempt
		/// fails.
		/// </summary>
		ManagementScope mScope;

		/// <summary>
		/// Uses a default timeout of 15 seconds.
		/// </summary>
		public RemoteManager(string machine, string domain, string username, string password)
			: this(machine, domain, username, password, new TimeSpan(0, 0, 15))
		{
		}

		public RemoteManager(string machine, string domain, string username, string password, TimeSpan timeout)
		{
			MachineName = machine;
			DomainName = domain;
			Username = username;
			Password = password;
			Timeout = timeout;
			mScope = null;
		}

		/// <summary>
		/// Copies the three WMI properties into a new Service. The State text is converted by
		/// GetServiceStateEnum.
		/// </summary>
		protected static Service GetService(ManagementObject obj)
		{
			return new Service
			{
				Name = obj["Name"].ToString(),
				DisplayName = obj["DisplayName"].ToString(),
				State = GetServiceStateEnum(obj["State"].ToString()),
			};
		}

		private static ServiceState GetServiceStateEnum(string state)
		{
			// WMI state strings contain spaces, so "Stop Pending" becomes "StopPending" to match a
			// ServiceState member name. Text with no matching member makes Enum.Parse throw
			// ArgumentException.
			return (ServiceState)Enum.Parse(typeof(ServiceState), state.Replace(" ", ""));
		}

		private static string EscapeWql(string value)
		{
			if (value == null) return null;
			// Backslashes are doubled before quotes are escaped, so the backslash added in front
			// of each quote is not doubled again. For example, a'b\c becomes a\'b\\c.
			return value.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		public string MachineName
		{
			get;
			private set;
		}

		public string DomainName
		{
			get;
			private set;
		}

		public string Username
		{
			get;
			private set;
		}

		public string Password
		{
			get;
			private set;
		}

        /// <summary>
        /// Passed as the ShowWindow value of the Win32_ProcessStartup object in CreateProcess.
        /// </summary>
        private static ushort SW_SHOWDEFAULT = 10;

		/// <summary>
		/// Invokes the named Win32_Service method (StartService, StopService, PauseService,
		/// ResumeService, delete) for the service identified by service.Name. It returns the raw
		/// ReturnValue and leaves its meaning to the caller.
		/// </summary>
		protected uint ManageService(string methodName, Service service)
		{
			if (null == mScope) throw new ApplicationException("Not connected to remote manager");

			ManagementPath path = new ManagementPath("Win32_Service");
			// ClassName is overwritten with a keyed form such as win32_Service="name", which names
			// the target service.
			path.ClassName = string.Format("win32_Service=\"{0}\"", service.Name);

			ManagementClass managementClass = new ManagementClass(mScope, path, new ObjectGetOptions(null, Timeout, true));

			ManagementBaseObject inParams = managementClass.GetMethodParameters(methodName);

			var options = new InvokeMethodOptions { Timeout = Timeout };
			var outParams = managementClass.InvokeMethod(methodName, inParams, options);
			return (uint)outParams["ReturnValue"];
		}

		protected uint ManageProcess(string methodName, int id)
		{
			return ManageProcess(methodName, id, null);
		}

		/// <summary>
		/// Works like ManageService for Win32_Process, but it also copies optional in-parameters
		/// and checks the result itself. A NotFound ManagementException becomes ProcessNotFound,
		/// ReturnValue 2 becomes ProcessAccessDenied, and any other nonzero value becomes
		/// ProcessError. As a result, the method only ever returns 0.
		/// </summary>
		protected uint ManageProcess(string methodName, int id, Dictionary<string, object> parameters)
		{
			if (null == mScope) throw new ApplicationException("Not connected to remote manager");

            ManagementBaseObject outParams;
            try
            {
                ManagementPath path = new ManagementPath("Win32_Process");
                path.ClassName = string.Format("Win32_Process=\"{0}\"", id);

                ManagementClass managementClass = new ManagementClass(mScope, path, new ObjectGetOptions(null, Timeout, true));

                ManagementBaseObject inParams = managementClass.GetMethodParameters(methodName);
                if (null != parameters)
                {
                    // Each key must be an in-parameter name of the invoked method. For example,
                    // SetProcessPriority passes "Priority".
                    foreach (var kp in parameters) inParams.SetPropertyValue(kp.Key, kp.Value);
                }

                var options = new InvokeMethodOptions { Timeout = Timeout };
                outParams = managementClass.InvokeMethod(methodName, inParams, options);
            }
            catch (ManagementException managementException)
            {
                //if process not found
                if (ManagementStatus.NotFound == managementException.ErrorCode)
                    throw new ActivityException(ProcessesError.ProcessNotFound, Resources.Plugins.SystemPlugin.R.ErrorProcNotFound);

                // Any ManagementException other than NotFound propagates unchanged.
                throw;
            }
            // A nonzero WMI status is a failure: 2 is access denied.
            uint result = (uint)outParams["ReturnValue"];
            if (2 == result)
                throw new ActivityException(ProcessesError.ProcessAccessDenied, Resources.Plugins.SystemPlugin.R.ErrorProcAccessDenied);
            if (0 != result)
                throw new ActivityException(ProcessesError.ProcessError, Resources.Plugins.SystemPlugin.R.ErrorProcInfoError);
            return result;
		}

		public override void Connect()
		{
			base.Connect();
			ConnectionOptions options = new ConnectionOptions();

			options.Impersonation = ImpersonationLevel.Impersonate;
			options.Authentication = AuthenticationLevel.Default;

			// Without a domain, the user is qualified by the machine name, so machine "srv01" and
			// user "admin" give "srv01\admin". With a domain such as "CORP", the plain user name
			// is sent with Authority "NTLMdomain:CORP".
			if (string.IsNullOrEmpty(DomainName))
			{
				options.Username = MachineName + "\\" + Username;
				options.Authority = null;
			}
			else
			{
				options.Username = Username;
				options.Authority = "NTLMdomain:" + DomainName;
			}

			options.Password = Password;
			options.Timeout = this.Timeout;
			options.EnablePrivileges = true;

			mScope = new ManagementScope();
			mScope.Path = new ManagementPath(@"\\" + MachineName + RootNS);
			mScope.Options = options;

			// On any failure, mScope is reset to null so the helpers keep reporting "not
			// connected". UnauthorizedAccessException maps to AccessDenied and COMException maps
			// to CannotRemote with its message; anything else is rethrown.
			try
			{
				mScope.Connect();
			}
			catch (UnauthorizedAccessException)
			{
				mScope = null;
				throw new ActivityException(ServicesError.AccessDenied, Resources.Plugins.SystemPlugin.R.ErrorAccessDenied);
			}
			catch (System.Runtime.InteropServices.COMException exc)
			{
				mScope = null;
				throw new ActivityException(ServicesError.CannotRemote, Resources.Plugins.SystemPlugin.R.ErrorCannotRemote_f, exc.Message);
			}
			catch
			{
				mScope = null;
				throw;
			}
		}


		/// <summary>
		/// Matches the wildcard pattern against a different part of each process's FileName,
		/// depending on the search text. Text containing a backslash is matched against the full
		/// path. Text containing a dot is matched against the file name with extension, and any
		/// other text against the name without extension. For example, "notepad" is tested against
		/// "notepad" from C:\Windows\notepad.exe. If matching throws, for example on a null
		/// FileName, that process counts as no match.
		/// </summary>
		protected override int[] GetProcessesByName(string processName)
        {
            var allProcesses = GetAllProcessInfos();

            var pattern = WildcardToRegex(processName);

            //if process name includes a path, match against the full file name
            if (processName.LastIndexOf(@"\") >= 0)
                return allProcesses.Where(p => { try { return pattern.IsMatch(p.FileName); } catch { return false; } }).Select(p => p.Id).ToArray();
            //if process name includes a file extension, consider that part of the process name
            return allProcesses.Where(p => { try { return pattern.IsMatch(processName.LastIndexOf(".") >= 0 ? Path.GetFileName(p.FileName) : Path.GetFileNameWithoutExtension(p.FileName)); } catch { return false; } }).Select(p => p.Id).ToArray();	
		}

        /// <summary>
        /// Unlike GetAllProcessInfosViaWmi, this method does not stop early when the task is
        /// aborting.
        /// </summary>
        protected List<ProcessInfo> GetAllProcessInfos()
        {
            var ret = new List<ProcessInfo>();

            using (var searcher = new ManagementObjectSearcher(mScope, new ObjectQuery(SelectAllProcesses)))
            {
                var results = searcher.Get();

                foreach (ManagementObject result in results)
                    ret.Add(GetProcessInfo(result));
            }

            return ret;
        }

        /// <summary>
        /// The name is escaped for WQL and compared with the process Name property, so wildcards
        /// are not expanded here.
        /// </summary>
        protected List<ProcessInfo> GetProcessInfosByName(string name)
        {
            var ret = new List<ProcessInfo>();

            using (var searcher = new ManagementObjectSearcher(mScope, new ObjectQuery(string.Format(SelectProcessByNameQuery, EscapeWql(name)))))
            {
                var results = searcher.Get();

                foreach (ManagementObject result in results)
                    ret.Add(GetProcessInfo(result));
            }

            return ret;
        }


		/// <summary>
		/// An id with no matching row raises ProcessNotFound. Otherwise the first row is returned.
		/// </summary>
		protected ProcessInfo GetProcessInfoById(int procId)
		{
            var ret = new List<ProcessInfo>();

            using(var searcher = new ManagementObjectSearcher(mScope, new ObjectQuery(string.Format(SelectProcessByIdQuery, procId))))
            {
                var results = searcher.Get();

                if (results.Count <= 0)
                    throw new ActivityException(ProcessesError.ProcessNotFound, Resources.Plugins.SystemPlugin.R.ErrorProcNotFound);

                foreach (ManagementObject result in results)
                {
                    return GetProcessInfo(result);
                }
            }

            throw new InvalidOperationException();
		}

        /// <summary>
        /// Exactly one row must match. Zero rows raise ServiceNotFound, and two rows raise
        /// InvalidOperationException, for example when the text is one service's Name and another's
        /// DisplayName.
        /// </summary>
        protected override Service GetService(string serviceNameOrDisplayName)
        {
            using (var query = new ManagementObjectSearcher(mScope, new ObjectQuery(string.Format(SelectServiceQuery, EscapeWql(serviceNameOrDisplayName)))))
            using (var results = query.Get())
            {
                if (results.Count <= 0)
                    throw new ActivityException(ServicesError.ServiceNotFound, Resources.Plugins.SystemPlugin.R.ErrorServiceNotFound);

                if (results.Count > 1)
                    throw new InvalidOperationException("Multiple matching services");

                foreach (ManagementObject result in results)
                {
                    return GetService(result);
                }
            }
            throw new InvalidOperationException();
        }

		/// <summary>
		/// Returns an empty list when no service depends on the given one.
		/// </summary>
		protected override IEnumerable<Service> GetDependents(Service service)
		{
			var dependentServices = new List<Service>();
			using (var dependencyQuery = new ManagementObjectSearcher(mScope, new ObjectQuery(string.Format(FindDependenciesQuery, EscapeWql(service.Name)))))
			using (var dependentResults = dependencyQuery.Get())
			{
				foreach (ManagementObject dependentResult in dependentResults)
					dependentServices.Add(GetService(dependentResult));
			}

			return dependentServices;
		}



		/// <summary>
		/// StartService, StopService, PauseService, ResumeService and UninstallService share one
		/// pattern: a nonzero WMI code goes to ThrowException together with that operation's error
		/// kind and message format.
		/// </summary>
		protected override void StartService(Service service)
		{
			uint result = ManageService("StartService", service);
			if (result != 0)
				SystemManager.ThrowException((int)result, ServicesError.CannotStart, Resources.Plugins.SystemPlugin.R.ErrorCannotStart_f);
		}

		protected override void StopService(Service service)
		{
			uint result = ManageService("StopService", service);
			if (0 != result)
				SystemManager.ThrowException((int)result, ServicesError.CannotStop, Resources.Plugins.SystemPlugin.R.ErrorCannotStop_f);
		}

		protected override void PauseService(Service service)
		{
			uint result = ManageService("PauseService", service);
			if (0 != result)
				SystemManager.ThrowException((int)result, ServicesError.CannotPause, Resources.Plugins.SystemPlugin.R.ErrorCannotPause_f);
		}

		protected override void ResumeService(Service service)
		{
			uint result = ManageService("ResumeService", service);
			if (0 != result)
				SystemManager.ThrowException((int)result, ServicesError.CannotResume, Resources.Plugins.SystemPlugin.R.ErrorCannotResume_f);
		}

		/// <summary>
		/// ServiceType values such as "Own Process" and "Share Process" end in "Process". Any other
		/// value, such as "Kernel Driver", counts as a device.
		/// </summary>
		protected bool IsDevice(ManagementObject result)
		{
			string type = result["ServiceType"].ToString();
			return !type.EndsWith("Process", StringComparison.OrdinalIgnoreCase);
		}

		protected override void OnPopulateServices(IList<Service> services)
		{
			using (var query = new ManagementObjectSearcher(mScope, new ObjectQuery(SelectAllServicesQuery)))
			{
				var results = query.Get();
				foreach (ManagementObject result in results)
				{
					// When a Context exists, each conversion runs inside Context.Muffle. Without a
					// Context, the first row that fails to convert (for example, an unknown State)
					// ends the whole population with that exception.
					if (null != Context)
					{
						Context.Muffle(delegate { services.Add(GetService(result)); });
					}
					else services.Add(GetService(result));
				}
			}
		}

		protected override void OnPopulateDevices(IList<Service> services)
		{
			// Devices are not listed remotely, so the list is left as it came in.
			return;
		}

		protected override void UninstallService(Service service)
		{
			uint result = ManageService("delete", service);
			if (0 != result)
				SystemManager.ThrowException((int)result, ServicesError.CannotRemove, Resources.Plugins.SystemPlugin.R.ErrorCannotRemove_f);
		}

        /// <summary>
        /// Calls the Create method on the Win32_Service class itself rather than on a keyed
        /// instance, because the service does not exist yet. A nonzero result raises CannotInstall.
        /// </summary>
        public override void InstallService(string executable, string serviceName, string displayName, ServiceErrorSeverity errorSeverity, ServiceType serviceType, ServiceRunType runType, bool interactiveService
			, string serviceUsername, string servicePassword)
		{
			if (null == mScope) throw new ApplicationException("Not connected to remote manager");

			ManagementPath path = new ManagementPath("Win32_Service");

			ManagementClass managementClass = new ManagementClass(mScope, path, new ObjectGetOptions(null, Timeout, true));

			ManagementBaseObject inParams = managementClass.GetMethodParameters("create");

			inParams["Name"] = serviceName;
			inParams["DisplayName"] = displayName;
			inParams["PathName"] = executable;
			inParams["ServiceType"] = SystemManager.GetServiceType(serviceType, interactiveService);
			inParams["ErrorControl"] = SystemManager.GetServiceError(errorSeverity);
			// StartMode is sent as the text of the value returned by GetBootFlag.
			inParams["StartMode"] = SystemManager.GetBootFlag(runType).ToString();
			inParams["DesktopInteract"] = interactiveService;

			inParams["StartName"] = serviceUsername;
			inParams["StartPassword"] = servicePassword;

			// Load order group and dependencies are explicitly null, so the new service has none.
			inParams["LoadOrderGroup"] = null;
			inParams["LoadOrderGroupDependencies"] = null;
			inParams["ServiceDependencies"] = null;

			var options = new InvokeMethodOptions { Timeout = Timeout };
			var outParams = managementClass.InvokeMethod("create", inParams, options);
			uint result = (uint)outParams["ReturnValue"];
			if (0 != result)
				SystemManager.ThrowException((int)result, ServicesError.CannotInstall, Resources.Plugins.SystemPlugin.R.ErrorCannotInstall_f);

		}

		/// <summary>
		/// sendCloseFirst has no effect here. Processes are terminated in order, and the first
		/// failure throws and leaves the rest untouched.
		/// </summary>
		protected override void EndProcesses(bool sendCloseFirst, params int[] processes)
		{
			foreach (int process in processes)
				ManageProcess("Terminate", process);
		}

		protected override void SetActualProcessAffinity(int affinity, params int[] processes)
		{
			// Affinity cannot be set through this manager, so every call fails.
			throw new ActivityException(ProcessesError.ProcessError, Resources.Plugins.SystemPlugin.R.ErrorAffinityCantBeSetRemotely);
		}

		protected override void SetProcessPriority(ProcessPriority priority, params int[] processes)
		{
			foreach (int process in processes)
				ManageProcess("SetPriority", process, new Dictionary<string, object>{{"Priority", (int)priority}});
		}

		public override int CreateProcess(string executable, string arguments, string workingDirectory, ProcessPriority priority)
		{
            if (null == mScope) throw new ApplicationException("Not connected to remote manager");

            ManagementBaseObject outParams;
            try
            {
                ManagementClass managementClass = new ManagementClass(mScope, new ManagementPath("Win32_Process"), null);

                ManagementClass startup = new ManagementClass("Win32_ProcessStartup");
                startup["ShowWindow"] = SW_SHOWDEFAULT;
                startup["PriorityClass"] = (int)priority;

                ManagementBaseObject inParams = managementClass.GetMethodParameters("Create");
                // Executable and arguments are joined with one space, so "app.exe" and "-v" give
                // "app.exe -v". Empty arguments send the executable alone.
                inParams["CommandLine"] = string.IsNullOrEmpty(arguments) ? executable : (executable + " " + arguments);
                inParams["CurrentDirectory"] = workingDirectory;
                inParams["ProcessStartupInformation"] = startup;

                var options = new InvokeMethodOptions { Timeout = Timeout };
                outParams = managementClass.InvokeMethod("Create", inParams, options);
            }
            catch (ManagementException managementException)
            {
                //if process not found
                if (ManagementStatus.NotFound == managementException.ErrorCode)
                    throw new ActivityException(ProcessesError.ProcessNotFound, Resources.Plugins.SystemPlugin.R.ErrorProcNotFound);

                throw;
            }

            // A missing ProcessId is reported as CannotFindFile, with the executable and the
            // connecting Username in the message.
            if(outParams == null || outParams["ProcessId"] == null)
                throw new ActivityException(Actions.Run.RunError.CannotFindFile, Resources.Plugins.SystemPlugin.R.ErrorCouldNotStartProcess_f, executable, Username);
            
            // WMI returns ProcessId as a boxed uint, so it must be unboxed as uint before
            // converting. Unboxing straight to int would throw InvalidCastException.
            return (int)(uint)outParams["ProcessId"];
		}

        /// <summary>
        /// Checks Context.IsTaskAborting before each row and returns whatever has been collected so
        /// far when aborting.
        /// </summary>
        protected List<ProcessInfo> GetAllProcessInfosViaWmi()
        {
            var ret = new List<ProcessInfo>();

            using (var searcher = new ManagementObjectSearcher(mScope, new ObjectQuery(SelectAllProcesses)))
            {
                var results = searcher.Get();

                foreach (ManagementObject result in results)
                {
                    if (this.Context != null && this.Context.IsTaskAborting)
                    {
                        break;
                    }

                    ret.Add(GetProcessInfo(result));
                }
            }

            return ret;                        
        }

        public override List<ProcessInfo> FindProcessesByName(string processName, bool useWmi)
        {
            var allProcesses = GetAllProcessInfosViaWmi();

            var pattern = WildcardToRegex(processName);
            // && binds tighter than ||, so a null Name skips straight to the FileName checks,
            // which test both the full path and PathlessFileName. useWmi is not consulted: WMI is
            // always used.
            return allProcesses.Where(p => p.Name != null && pattern.IsMatch(p.Name) || (p.FileName != null && (pattern.IsMatch(p.FileName) || pattern.IsMatch(p.PathlessFileName)))).ToList();
        }

        public override List<ProcessInfo> FindProcessById(int id, bool useWmi)
        {
            var allProcesses = GetAllProcessInfosViaWmi();
            
            // Scans every process and returns an empty list when no id matches.
            return allProcesses.Where(p => p.Id == id).ToList();
        }

        public override List<ProcessInfo> FindAllProcesses(bool useWmi)
        {
            return GetAllProcessInfosViaWmi();
        }      
    }
}
