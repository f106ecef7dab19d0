/*
 * Holds the output targets, path handling, sort order and include/exclude wildcard masks for a
 * loop over processes, and maps them to and from AmlParam keys. Each optional string is paired
 * with a flag. Load sets the flag from the key's presence and reads the string only when the key
 * is there. Save writes the string only when its flag is set, so a string left over from an
 * earlier load is not saved once its flag is off. RIncludePattern and RExcludePattern build
 * anchored, case-insensitive Regex objects from the masks, or return null when a mask is not set.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.ServiceProcess;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
   public class LoopProcessesBinder : ProcessBinder
   {
      /// <summary>
      /// All keys here are private constants, and RFilter can still find them through reflection.
      /// </summary>
      private const string ParamResultDataset = "RESULTDATASET";
      private const string ParamResultVariable = "RESULTVARIABLE";
      private const string ParamKeepPaths = "KEEPPATHS";
      private const string ParamInclude = "INCLUDE";
      private const string ParamExclude = "EXCLUDE";
      private const string ParamSort = "SORT";

      private bool _PopulateDataset;
      private string _ResultDataset;
      private bool _PopulateVariable;
      private string _ResultVariable;
      /// <summary>
      /// Stored as the inverse of the KEEPPATHS key, so Load and Save both negate it.
      /// </summary>
      private bool _DiscardPaths;
      private SortOrder _SortOrder;

      private bool _IsIncludeMaskSet;
      private string _IncludeMask;
      private bool _IsExcludeMaskSet;
      private string _ExcludeMask;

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
      public bool PopulateVariable
      {
         get { return _PopulateVariable; }
         set { _PopulateVariable = value; RaisePropertyChanged("PopulateVariable"); }
      }
      public string ResultVariable
      {
         get { return _ResultVariable; }
         set { _ResultVariable = value; RaisePropertyChanged("ResultVariable"); }
      }
      public bool DiscardPaths
      {
         get { return _DiscardPaths; }
         set { _DiscardPaths = value; RaisePropertyChanged("DiscardPaths"); }
      }
      public SortOrder SortOrder
      {
         get { return _SortOrder; }
         set { _SortOrder = value; RaisePropertyChanged("SortOrder"); }
      }
      public bool IsIncludeMaskSet
      {
         get { return _IsIncludeMaskSet; }
         set { _IsIncludeMaskSet = value; RaisePropertyChanged("IsIncludeMaskSet"); }
      }
      public string IncludeMask
      {
         get { return _IncludeMask; }
         set { _IncludeMask = value; RaisePropertyChanged("IncludeMask"); }
      }
      public bool IsExcludeMaskSet
      {
         get { return _IsExcludeMaskSet; }
         set { _IsExcludeMaskSet = value; RaisePropertyChanged("IsExcludeMaskSet"); }
      }
      public string ExcludeMask
      {
         get { return _ExcludeMask; }
         set { _ExcludeMask = value; RaisePropertyChanged("ExcludeMask"); }
      }
      #region Helpers
      public Regex RIncludePattern
      {
         get
         {
            // Returns null when no include mask is set, so callers must check for null before
            // matching.
            if (!IsIncludeMaskSet) return null;
            string mask = IncludeMask;
            // Regex.Escape throws ArgumentNullException on null, so a set include flag needs a
            // non-null IncludeMask.
            string m = Regex.Escape(mask);
            // Example: "chrome*" becomes ^chrome.*$, which matches "Chrome" and "chrome_helper".
            m = m.Replace("\\*", ".*").Replace("\\?", ".");
            return new Regex("^" + m + "$", RegexOptions.IgnoreCase);
         }
      }
      public Regex RExcludePattern
      {
         get
         {
            // Behaves like the include pattern: null when unset, and the mask must not be null
            // when the flag is set.
            if (!IsExcludeMaskSet) return null;
            string mask = ExcludeMask;
            string m = Regex.Escape(mask);
            m = m.Replace("\\*", ".*").Replace("\\?", ".");
            return new Regex("^" + m + "$", RegexOptions.IgnoreCase);
         }
      }
      #endregion

      /// <summary>
      /// Throws for a blank required value, named by the Param constant here that matches (all of
      /// these are private, which the NonPublic flag covers); with none, the value is returned.
      /// </summary>
      public override string RFilter(string value, string name)
      {
         base.RFilter(value, name);

         // Only null, empty or whitespace values reach the constant lookup.
         if (string.IsNullOrWhiteSpace(value))
         {
            string fname = string.Format("Param{0}", name);

            Type binderType = typeof(LoopProcessesBinder);

            // Name "Include" finds ParamInclude and throws with "INCLUDE", and "Sort" throws with
            // "SORT". The lookup is case-sensitive, so "include" finds nothing.
            System.Reflection.FieldInfo fi = binderType.GetField(fname, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            // For example, name "Mask" has no ParamMask field, so a blank value is returned
            // unchanged.
            if (fi == null)
               return value;

            throw new MissingRequiredParameterException(fi.GetValue(fi.Name).ToString());
         }

         return value;
      }

      public override void Load(AmlParam p, IContext context)
      {
         base.Load(p, context);
         bool pb;
         // pb carries the key's presence into the conditional read on the next line and is reused
         // for each flag/string pair.
         PopulateVariable = pb = p.Has(ParamResultVariable);
         if (pb) ResultVariable = p.GetString(ParamResultVariable);
         PopulateDataset = pb = p.Has(ParamResultDataset);
         if (pb) ResultDataset = p.GetString(ParamResultDataset);
         // A missing key defaults to true, so DiscardPaths starts false. KEEPPATHS=false gives
         // DiscardPaths=true.
         DiscardPaths = !p.GetBoolean(ParamKeepPaths, true);
         IsIncludeMaskSet = pb = p.Has(ParamInclude);
         if (pb) IncludeMask = p.GetString(ParamInclude);
         IsExcludeMaskSet = pb = p.Has(ParamExclude);
         if (pb) ExcludeMask = p.GetString(ParamExclude);
         SortOrder = p.GetEnum<SortOrder>(ParamSort, false);
      }

      public override void Save(AmlParam p, IContext context)
      {
         base.Save(p, context);
         if (PopulateVariable) p.Set(ParamResultVariable, ResultVariable);
         if (PopulateDataset) p.Set( ParamResultDataset, ResultDataset );
         // Always written, negated back. For example, DiscardPaths=true writes KEEPPATHS=false.
         p.Set(ParamKeepPaths, !DiscardPaths, true);
         // Masks are written only when their flags are set, matching how Load sets the flags from
         // key presence.
         if (IsIncludeMaskSet) p.Set(ParamInclude, IncludeMask, false);
         if (IsExcludeMaskSet) p.Set(ParamExclude, ExcludeMask, false);
         p.Set(ParamSort, SortOrder, false);
      }
   }
}
