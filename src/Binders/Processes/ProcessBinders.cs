/*
 * Binds the settings of steps that act on Windows processes. ProcessBinder supplies the
 * local-or-remote choice and the remote machine's domain, name, user and password. It decides
 * Remote purely by whether a REMOTEMACHINE entry exists and keeps the password encrypted in the
 * AmlParam. SetPriorityBinder builds on it with a process chosen by id or by a wildcard name, a
 * rule for several matches, and a priority. SetAffinityBinder holds the same process selection
 * with an affinity value, but it derives from GenericBinder and so carries no remote settings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using System.Reflection;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
	/// <summary>
	/// Base for Process controller
	/// </summary>
	public abstract class ProcessBinder : GenericBinder
	{
		#region parameters

		/// <summary>
		/// AmlParam keys for the remote settings. RFilter also finds these constants by reflection
		/// from their name suffix.
		/// </summary>
		public const string ParamRemoteDomain = "DOMAINNAME";
		public const string ParamRemoteMachine = "REMOTEMACHINE";
		public const string ParamRemoteUsername = "USERNAME";
		public const string ParamRemotePassword = "PASSWORD";

		#endregion

		/// <summary>
		/// Not stored under its own key; Load sets it from whether ParamRemoteMachine is present.
		/// </summary>
		private ProcessLocality _Locality;
		public ProcessLocality Locality
		{
			get { return _Locality; }
			set
			{
				_Locality = value;
				RaisePropertyChanged("Locality");
			}
		}

		private string _RemoteDomain;
		public string RemoteDomain
		{
			get { return _RemoteDomain; }
			set
			{
				_RemoteDomain = value;
				RaisePropertyChanged("RemoteDomain");
			}
		}

		private string _RemoteMachine;
		public string RemoteMachine
		{
			get { return _RemoteMachine; }
			set
			{
				_RemoteMachine = value;
				RaisePropertyChanged("RemoteMachine");
			}
		}

		private string _RemoteUsername;
		public string RemoteUsername
		{
			get { return _RemoteUsername; }
			set
			{
				_RemoteUsername = value;
				RaisePropertyChanged("RemoteUsername");
			}
		}

		private string _RemotePassword;
		public string RemotePassword
		{
			get { return _RemotePassword; }
			set
			{
				_RemotePassword = value;
				RaisePropertyChanged("RemotePassword");
			}
		}


		/// <summary>
		/// Raw access
		/// </summary>
		public string RRemoteDomain
		{
			get { return GetString(ParamRemoteDomain, RemoteDomain); }
		}

		/// <summary>
		/// Raw access
		/// </summary>
		public string RRemoteMachine
		{
			get { return GetString(ParamRemoteMachine, RemoteMachine); }
		}

		/// <summary>
		/// Raw access
		/// </summary>
		public string RRemoteUsername
		{
			get { return GetString(ParamRemoteUsername, RemoteUsername); }
		}

		/// <summary>
		/// Raw access
		/// </summary>
		public string RRemotePassword
		{
			get { return GetString(ParamRemotePassword, RemotePassword); }
		}


		/// <summary>
		/// Returns value unchanged when it has text. When value is null, empty or whitespace, it
		/// looks up a constant named "Param" plus name on ProcessBinder and throws
		/// MissingRequiredParameterException with that constant's value. For example, name
		/// "RemoteMachine" throws with "REMOTEMACHINE". When no such constant exists, the blank
		/// value is returned. GetValue ignores its argument for a static field.
		/// </summary>
		public virtual string RFilter(string value, string name)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				string fname = string.Format("Param{0}", name);
				Type t = typeof(ProcessBinder);
				FieldInfo fi = t.GetField(fname, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);

				if (fi == null)
					return value;

				throw new MissingRequiredParameterException(fi.GetValue(fi.Name).ToString());
			}
			return value;
		}

		public override void Load(AmlParam p, IContext context)
		{
			base.Load(p, context);
			// Remote is chosen only by the presence of the remote machine entry. For Local, none
			// of the remote properties are touched, so earlier values stay.
			Locality = p.Has(ParamRemoteMachine) ? ProcessLocality.Remote : ProcessLocality.Local;

			if (Locality == ProcessLocality.Remote)
			{
				RemoteDomain = p.GetString(ParamRemoteDomain, null);
				RemoteMachine = p.GetString(ParamRemoteMachine, null);
				RemoteUsername = p.GetString(ParamRemoteUsername, null);
				RemotePassword = p.GetString(ParamRemotePassword, null);
				
				// When a context is available, the raw stored text assigned above is replaced by
				// its decryption; if decryption throws, the password becomes null instead. Without
				// a context, RemotePassword keeps the raw stored text.
				if(context != null)
				{
					try
					{
						String enc = p.GetString(ParamRemotePassword);
						RemotePassword =  context.Decrypt(enc);	
					}
					catch
					{
						RemotePassword = null;
					}
				}
			}
		}

		public override void Save(AmlParam p, IContext context)
		{
			base.Save(p, context);

			if (Locality == ProcessLocality.Remote)
			{
				p.Set(ParamRemoteDomain, RemoteDomain, false);
				p.Set(ParamRemoteMachine, RemoteMachine, false);
				p.Set(ParamRemoteUsername, RemoteUsername, false);
				// The password is written only when a context can encrypt it, and this method
				// writes it only in encrypted form.
				if (context != null) p.Set(ParamRemotePassword, context.Encrypt(RemotePassword), false);
			}
		}
	}

	/// <summary>
	/// Set Priority for Windows Process
	/// </summary>
	public class SetPriorityBinder : ProcessBinder
	{
		#region outside parameters

		public const string ParamProcessName = "PROCESSNAME";
		public const string ParamProcessId = "PROCESSID";
		public const string ParamPriority = "PRIORITY";

		public const string ParamWhenMany = "SAMEPROCESS";
		public const TerminateType DefWhenMany = TerminateType.TerminateOldest;

		#endregion

		public const ProcessPriority DefPriority = ProcessPriority.Normal;

		/// <summary>
		/// Set by Load and used by Save to decide which single key, PROCESSNAME or PROCESSID, is
		/// written.
		/// </summary>
		private ProcessCriteria _SearchCriteria;
		public ProcessCriteria SearchCriteria
		{
			get { return _SearchCriteria; }
			set
			{
				_SearchCriteria = value;
				RaisePropertyChanged("SearchCriteria");
			}
		}

		private string _ProcessName;
		public string ProcessName
		{
			get { return _ProcessName; }
			set
			{
				_ProcessName = value;
				RaisePropertyChanged("ProcessName");
			}
		}

		private TerminateType _WhenMany;
		public TerminateType WhenMany
		{
			get { return _WhenMany; }
			set
			{
				_WhenMany = value;
				RaisePropertyChanged("WhenMany");
			}
		}


		private string _ProcessId;
		public string ProcessId
		{
			get { return _ProcessId; }
			set
			{
				_ProcessId = value;
				RaisePropertyChanged("ProcessId");
			}
		}

		private ProcessPriority _Priority;
		public ProcessPriority Priority
		{
			get { return _Priority; }
			set
			{
				_Priority = value;
				RaisePropertyChanged("Priority");
			}
		}

		/// <summary>
		/// Created empty on first read, so the getter does not return null unless null was
		/// assigned. The setter raises PropertyChanged even when the same list is assigned again.
		/// </summary>
		private List<ProcessInfo> _Processes;
		public List<ProcessInfo> Processes
		{
			get
			{
				if (_Processes == null)
					_Processes = new List<ProcessInfo>();
				return _Processes;
			}
			set
			{
				if (value != _Processes)
					_Processes = value;
				RaisePropertyChanged("Processes");
			}
		}

		/// <summary>
		/// ProcessId is stored as text and is converted here through the base GetInt under the
		/// PROCESSID key.
		/// </summary>
		public Int32 RProcessId
		{
			get { return GetInt(ParamProcessId, ProcessId); }
		}

		/// <summary>
		/// Turns the wildcard process name into an anchored, case-insensitive regex. Escape makes
		/// every character literal, then escaped * becomes .* and escaped ? becomes a
		/// single-character dot. For example, "note*.exe" becomes ^note.*\.exe$, which matches
		/// "Notepad.exe" but not "notepad.exe.bak".
		/// </summary>
		public Regex RNamePattern
		{
			get
			{
				String pattern = Regex.Escape(GetString(ParamProcessName, ProcessName));
				pattern = pattern.Replace("\\*", ".*").Replace("\\?", ".");
				pattern = "^" + pattern + "$";

				return new Regex(pattern, RegexOptions.IgnoreCase);

			}
		}

		public override void Load(AmlParam p, IContext context)
		{
			base.Load(p, context);

			// A PROCESSID entry takes precedence, and the name is read only without it. The
			// criteria recorded here steer what Save writes.
			if (p.Has(ParamProcessId))
			{
				ProcessId = p.GetString(ParamProcessId);
				SearchCriteria = ProcessCriteria.FindById;
			}
			else
			{
				ProcessName = p.GetString(ParamProcessName, null);
				SearchCriteria = ProcessCriteria.FindByName;
			}
			WhenMany = p.GetEnum<TerminateType>(ParamWhenMany, DefWhenMany, false);
			Priority = p.GetEnum<ProcessPriority>(ParamPriority, DefPriority, false);
		}

		public override void Save(AmlParam p, IContext context)
		{
			base.Save(p, context);

			// Only the key matching the search criteria is written, so a reload picks the same
			// criteria.
			if (SearchCriteria == ProcessCriteria.FindByName)
				p.Set(ParamProcessName, ProcessName);
			else
				if (SearchCriteria == ProcessCriteria.FindById)
					p.Set(ParamProcessId, ProcessId);

			p.Set(ParamWhenMany, WhenMany, false);
			p.Set(ParamPriority, Priority, false);
		}
	}


    public class SetAffinityBinder : GenericBinder
	{
		#region outside parameters

		public const string ParamProcessName = "PROCESSNAME";
		public const string ParamProcessId = "PROCESSID";

		public const string ParamAffinity = "AFFINITY";

		public const string ParamWhenMany = "SAMEPROCESS";
		public const TerminateType DefWhenMany = TerminateType.TerminateOldest;

		#endregion

		

		private ProcessCriteria _SearchCriteria;
		public ProcessCriteria SearchCriteria
		{
			get { return _SearchCriteria; }
			set
			{
				_SearchCriteria = value;
				RaisePropertyChanged("SearchCriteria");
			}
		}

		private string _ProcessName;
		public string ProcessName
		{
			get { return _ProcessName; }
			set
			{
				_ProcessName = value;
				RaisePropertyChanged("ProcessName");
			}
		}

		private TerminateType _WhenMany;
		public TerminateType WhenMany
		{
			get { return _WhenMany; }
			set
			{
				_WhenMany = value;
				RaisePropertyChanged("WhenMany");
			}
		}


		private string _ProcessId;
		public string ProcessId
		{
			get { return _ProcessId; }
			set
			{
				_ProcessId = value;
				RaisePropertyChanged("ProcessId");
			}
		}

		private string _Affinity;
		public string Affinity
		{
			get { return _Affinity; }
			set
			{
				_Affinity = value;
				RaisePropertyChanged("Affinity");
			}
		}

		private List<ProcessInfo> _Processes;
		public List<ProcessInfo> Processes
		{
			get
			{
				if (_Processes == null)
					_Processes = new List<ProcessInfo>();
				return _Processes;
			}
			set
			{
				if (value != _Processes)
					_Processes = value;
				RaisePropertyChanged("Processes");
			}
		}

		public Int32 RProcessId
		{
			get { return GetInt(ParamProcessId, ProcessId); }
		}

		/// <summary>
		/// Same wildcard-to-regex conversion as in SetPriorityBinder, anchored and
		/// case-insensitive.
		/// </summary>
		public Regex RNamePattern
		{
			get
			{
				String pattern = Regex.Escape(GetString(ParamProcessName, ProcessName));
				pattern = pattern.Replace("\\*", ".*").Replace("\\?", ".");
				pattern = "^" + pattern + "$";

				return new Regex(pattern, RegexOptions.IgnoreCase);

			}
		}

		public override void Load(AmlParam p, IContext context)
		{
			base.Load(p, context);

			// As in SetPriorityBinder, a PROCESSID entry wins over PROCESSNAME. The affinity is
			// kept as the raw text of the AFFINITY entry.
			if (p.Has(ParamProcessId))
			{
				ProcessId = p.GetString(ParamProcessId);
				SearchCriteria = ProcessCriteria.FindById;
			}
			else
			{
				ProcessName = p.GetString(ParamProcessName, null);
				SearchCriteria = ProcessCriteria.FindByName;
			}
			Affinity = p.GetString(ParamAffinity);
			WhenMany = p.GetEnum<TerminateType>(ParamWhenMany, DefWhenMany, false);
		}

		public override void Save(AmlParam p, IContext context)
		{
			base.Save(p, context);

			if (SearchCriteria == ProcessCriteria.FindByName)
				p.Set(ParamProcessName, ProcessName);
			else
				if (SearchCriteria == ProcessCriteria.FindById)
					p.Set(ParamProcessId, ProcessId);

			// Affinity is written whatever the search criteria, unlike the name and id keys above.
			p.Set(ParamAffinity, Affinity);

			p.Set(ParamWhenMany, WhenMany, false);
		}
	}
}
