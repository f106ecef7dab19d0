/*
 * Holds which process to act on, by id or by wildcard name, together with a ProcessState read from
 * the PROCESSACTION key and an optional result dataset name, and maps them to and from AmlParam
 * keys. Load chooses the search criterion from whether PROCESSID exists. Save writes back only the
 * key of that criterion. RProcessId and RNamePattern convert the stored id and name for matching.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
   public class ProcessStateBinder : ProcessBinder
   {
      public const string         ParamProcess       = "PROCESS";
      /// <summary>
      /// The action key is private, unlike the other keys in this class.
      /// </summary>
      private const string ParamAction = "PROCESSACTION";
      public const string         ParamProcessId     = "PROCESSID";
      public const string         ParamResultDataset = "RESULTDATASET";

      private bool                _PopulateDataset;
      private string              _ResultDataset;
      private string              _ProcessName;
      private string              _ProcessId;
      private ProcessState        _ProcessState;
      private ProcessCriteria     _SearchCriteria;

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
      public ProcessState ProcessState
      {
         get { return _ProcessState; }
         set { _ProcessState = value; RaisePropertyChanged("ProcessState"); }
      }
      public ProcessCriteria SearchCriteria
      {
         get { return _SearchCriteria; }
         set { _SearchCriteria = value; RaisePropertyChanged("SearchCriteria"); }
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
            // The name comes from the PROCESS key. Example: "calc*" becomes ^calc.*$ and matches
            // "Calculator.exe".
            string mask = Regex.Escape( GetString( ParamProcess, ProcessName ) );
            mask = mask.Replace("\\*", ".*").Replace("\\?", ".");
            return new Regex("^" + mask + "$", RegexOptions.IgnoreCase);
         }
      }
      #endregion

      public override void Load(AmlParam p, IContext context)
      {
         base.Load(p, context);
         // The assignment in the condition records the key's presence. When it is absent,
         // ResultDataset keeps its previous value.
         if (PopulateDataset = p.Has( ParamResultDataset ))
            ResultDataset = p.GetString( ParamResultDataset );
         ProcessState = p.GetEnum<ProcessState>(ParamAction, false);
         // An id key wins. Otherwise the name branch runs even when PROCESS is also absent, and
         // the criterion is still set to FindByName.
         if (p.Has( ParamProcessId ))
         {
            ProcessId = p.GetString( ParamProcessId );
            SearchCriteria = ProcessCriteria.FindById;
         }
         else
         {
            ProcessName = p.GetString(ParamProcess, null);
            SearchCriteria = ProcessCriteria.FindByName;
         }
      }

      public override void Save(AmlParam p, IContext context)
      {
         base.Save(p, context);
         // Written only when PopulateDataset is set, which mirrors how Load derives the flag from
         // key presence.
         if (PopulateDataset) p.Set( ParamResultDataset, ResultDataset );
         p.Set(ParamAction, ProcessState, false);
         // The name goes back under PROCESS, the same key Load reads, so a load/save round trip
         // keeps the key.
         if (SearchCriteria == ProcessCriteria.FindByName)  p.Set(ParamProcess, ProcessName);
         else if (SearchCriteria == ProcessCriteria.FindById) p.Set(ParamProcessId, ProcessId);
      }
   }
}
