/*
 * Holds a process-information filter (by id, by wildcard name, or none), an optional result
 * dataset name and a WMI flag, and maps them to and from AmlParam keys. Load chooses the filter
 * from the keys present, checking the id before the name. Save writes back only the key of the
 * chosen filter, plus the dataset name and the WMI flag. RFilter reports a blank required value
 * through reflection over the Param constants. RProcessId and RNamePattern convert the stored id
 * and name for matching.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
   public class GetInfoBinder : ProcessBinder
   {
      public const string         ParamProcessName   = "PROCESSNAME";
      public const string         ParamProcessId     = "PROCESSID";
      public const string         ParamResultDataset = "RESULTDATASET";
      public const string ParamUseWmi = "USEWMI";

      /// <summary>
      /// Decides which of ProcessName and ProcessId Save writes. DoNotFilter writes neither.
      /// </summary>
      private FilterCriterias     _FilterCriteria;
      private string              _ProcessName;
      private string              _ProcessId;
      private bool                _PopulateDataset;
      private string              _ResultDataset;
      private bool _bUseWMI;

      private List<ProcessInfo> _Processes;

      public FilterCriterias FilterCriteria
      {
         get { return _FilterCriteria; }
         set { _FilterCriteria = value; RaisePropertyChanged("FilterCriteria"); }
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
      public bool PopulateDataset
      {
         get { return _PopulateDataset; }
         set { _PopulateDataset = value; RaisePropertyChanged("PopulateDataset"); }
      }
      public string ResultDataset
      {
         get { return _ResultDataset; }
         set { _ResultDataset = value; RaisePropertyChanged("ResultDataset"); }
      }
      public bool bUseWMI
      {
         get { return _bUseWMI; }
         set { _bUseWMI = value; RaisePropertyChanged("bUseWMI"); }
      }

      public List<ProcessInfo> Processes
      {
         // The getter creates the list on first read, so it never returns null.
         get { if (_Processes == null) _Processes = new List<ProcessInfo>(); return _Processes; }
         // The notification is raised on every set, even when the same list is assigned again.
         set { if (value != _Processes) _Processes = value; RaisePropertyChanged("Processes"); }
      }

      /// <summary>
      /// Rejects a blank value for a required setting, naming the setting by the constant called
      /// "Param" plus the given name; a name with no such constant lets the value through.
      /// </summary>
      public override string RFilter(string value, string name)
      {
         base.RFilter(value, name);

         // Non-blank values skip the lookup and are returned unchanged.
         if (string.IsNullOrWhiteSpace(value))
         {
            string fname = string.Format("Param{0}", name);

            Type binderType = typeof(GetInfoBinder);

            // The lookup is case-sensitive and sees only statics declared on GetInfoBinder. For
            // example, "processname" finds nothing, while "ProcessName" finds ParamProcessName.
            System.Reflection.FieldInfo fi = binderType.GetField(fname, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            if (fi == null)
               return value;

            // For a static field GetValue ignores its argument. Name "ResultDataset" therefore
            // throws with "RESULTDATASET".
            throw new MissingRequiredParameterException(fi.GetValue(fi.Name).ToString());
         }

         return value;
      }

      #region Helpers
      public int RProcessId
      {
         get { return GetInt(ParamProcessId, ProcessId); }
      }
      public Regex RNamePattern
      {
         get
         {
            // Example: "svc?ost" escapes to svc\?ost, then \? becomes ".", and the result is
            // anchored as ^svc.ost$, which matches "SVCHOST" case-insensitively.
            string mask = Regex.Escape(GetString(ParamProcessName, ProcessName));
            mask = mask.Replace("\\*", ".*").Replace("\\?", ".");
            return new Regex("^" + mask + "$", RegexOptions.IgnoreCase);
         }
      }
      #endregion

      public override void Load(AmlParam p, IContext context)
      {
         base.Load(p, context);
         // The assignment inside the condition sets PopulateDataset from the key's presence and
         // branches on it. When the key is absent, ResultDataset keeps its previous value.
         if (PopulateDataset = p.Has(ParamResultDataset))
            ResultDataset = p.GetString(ParamResultDataset);
         // Precedence runs id, then name, then no filter. An id key wins even when a name key is
         // also present.
         if (p.Has(ParamProcessId))
         {
            ProcessId = p.GetString(ParamProcessId);
            FilterCriteria = FilterCriterias.FilterById;
         }
         else if (p.Has(ParamProcessName))
         {
            ProcessName = p.GetString(ParamProcessName, null);
            FilterCriteria = FilterCriterias.FilterByName;
         }
         else
         {
            FilterCriteria = FilterCriterias.DoNotFilter;
         }
         // Read on every load, so a missing key resets the flag to whatever GetBoolean returns for
         // it.
         bUseWMI = p.GetBoolean(ParamUseWmi);
      }

      public override void Save(AmlParam p, IContext context)
      {
         base.Save(p, context);
         if (FilterCriteria == FilterCriterias.FilterByName) p.Set(ParamProcessName, ProcessName);
         else if (FilterCriteria == FilterCriterias.FilterById) p.Set(ParamProcessId, ProcessId);
         // The dataset key is written whenever a non-blank name is held, whatever PopulateDataset
         // says. A blank name leaves the key out, so the next Load sets PopulateDataset to false.
         if (!string.IsNullOrWhiteSpace(ResultDataset)) p.Set(ParamResultDataset, ResultDataset);
         // USEWMI is written every time, false included.
         p.Set(ParamUseWmi, bUseWMI);
      }
   }
}
