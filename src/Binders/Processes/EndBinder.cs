/*
 * Holds how to pick the processes to end, either by id or by a wildcard name, together with a
 * TerminateType choice and a close-message flag, and maps them to and from AmlParam keys. Load
 * picks the search criterion from which keys are present. Save writes only the key that the
 * criterion uses and leaves out settings that equal their Load defaults. RProcessId and
 * RNamePattern turn the stored id and name into a number and an anchored, case-insensitive Regex
 * for matching.
 */
using System;
using System.Drawing.Design;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
   public class EndBinder : ProcessBinder
   {
      public const string PWhenMany = "SAMEPROCESS";
      public const string PProcess = "PROCESS";
      public const string PProcessName = "PROCESSNAME";
      public const string PProcessID = "PROCESSID";
      public const string PCloseMessage = "CLOSEMESSAGE";

      private ProcessCriteria _SearchCriteria;
      private string _ProcessName;
      private string _ProcessId;
      private TerminateType _WhenMany;
      private bool _IsSendClose;

      /// <summary>
      /// The getter creates the list on first read, and again after null is assigned, so it never
      /// returns null.
      /// </summary>
      private List<ProcessInfo> _Processes;
      public ProcessCriteria SearchCriteria
      {
         get { return _SearchCriteria; }
         set { _SearchCriteria = value; RaisePropertyChanged("SearchCriteria"); }
      }
      public string ProcessName
      {
         get { return _ProcessName; }
         set { _ProcessName = value; RaisePropertyChanged("ProcessName"); }
      }
      public string ProcessId
      {
         get { return _ProcessId; }
         set { _ProcessId = value; RaisePropertyChanged("ProcessId"); }
      }
      public TerminateType WhenMany
      {
         get { return _WhenMany; }
         set { _WhenMany = value; RaisePropertyChanged("WhenMany"); }
      }
      /// <summary>
      /// Whether or not to close the programme with CLOSEMAINWINDOW message
      /// </summary>
      public bool IsSendClose
      {
         get { return _IsSendClose; }
         set { _IsSendClose = value; RaisePropertyChanged("IsSendClose"); }
      }

      public List<ProcessInfo> Processes
      {
         get { if (_Processes == null) _Processes = new List<ProcessInfo>(); return _Processes; }
         // The notification is raised on every set, even when the same list is assigned again and
         // nothing changes.
         set { if (value != _Processes) _Processes = value; RaisePropertyChanged("Processes"); }
      }
      #region Helpers
      public int RProcessId
      {
         get { return GetInt(PProcessID, ProcessId); }
      }
      public Regex RNamePattern
      {
         get
         {
            // Wildcards are mapped after escaping. For example, "note*.exe" escapes to
            // note\*\.exe, then \* becomes .*, giving note.*\.exe, which matches "Notepad.exe".
            string mask = Regex.Escape(GetString(PProcessName, ProcessName));
            mask = mask.Replace("\\*", ".*").Replace("\\?", ".");
            // The anchors make the mask match the whole name rather than a substring, so "note*"
            // does not match "mynotes.exe".
            return new Regex("^" + mask + "$", RegexOptions.IgnoreCase);
         }
      }
      #endregion

      public override void Load(AmlParam p, IContext context)
      {
         base.Load(p, context);
         // The close-message flag is read only when Locality, as it stands after base.Load, is
         // Local. Otherwise IsSendClose keeps its previous value.
         if (Locality == ProcessLocality.Local)
         {
            IsSendClose = p.GetBoolean(PCloseMessage, true);
         }
         // An id key takes precedence: when PROCESSID is present, both name keys are ignored.
         if (p.Has(PProcessID))
         {
            ProcessId = p.GetString(PProcessID);
            SearchCriteria = ProcessCriteria.FindById;
         }
         else
         {
            // PROCESS is preferred over PROCESSNAME, and either one fills ProcessName.
            if (p.Has(PProcess)) ProcessName = p.GetString(PProcess);
            else ProcessName = p.GetString(PProcessName, null);
            SearchCriteria = ProcessCriteria.FindByName;
         }
         // A missing key yields TerminateOldest, which is also the value Save leaves out.
         WhenMany = p.GetEnum<TerminateType>(PWhenMany, TerminateType.TerminateOldest, false);
      }

      public override void Save(AmlParam p, IContext context)
      {
         base.Save(p, context);
         // The name is always written under PROCESSNAME, so a definition loaded from PROCESS is
         // saved under the other key.
         if (SearchCriteria == ProcessCriteria.FindByName) p.Set(PProcessName, ProcessName);
         else if (SearchCriteria == ProcessCriteria.FindById) p.Set(PProcessID, ProcessId);
         // The flag is written only when it is false, because Load treats a missing key as true. A
         // true value saves nothing and reloads as true.
         if (Locality == ProcessLocality.Local && !IsSendClose)
         {
            p.Set(PCloseMessage, IsSendClose, true);
         }
         if (WhenMany != TerminateType.TerminateOldest) p.Set(PWhenMany, WhenMany);
      }
   }
}
