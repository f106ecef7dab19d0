/*
 * Holds the executable, arguments, working directory, priority and result-id variable name for
 * creating a process, and copies them to and from an AmlParam by key. Load reads each key into its
 * property and Save writes the keys back. Every property setter stores its value and then raises a
 * change notification under the property's own name. RFilter uses reflection over this class's
 * Param constants to turn a blank required value into a MissingRequiredParameterException.
 */
using System;
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;

namespace BelveNex.Plugins.SystemPlugin.Binders.Processes
{
   public class CreateBinder : ProcessBinder
   {
      public const string ParamExecutable = "EXECUTABLE";
      public const string ParamWorkingDir = "WORKINGDIR";
      public const string ParamArguments = "ARGUMENTS";
      public const string ParamPriority = "PRIORITY";
      public const string ParamResultProcessId = "RESULTPID";
      public const ProcessPriority DefPriority = ProcessPriority.Normal;

      private string _ProcessName;
      private string _ResultProcessId;
      private ProcessCriteria _SearchCriteria;
      private string _WorkingDir;
      private string _Executable;
      private string _Arguments;
      private ProcessPriority _Priority;

      public string ProcessName
      {
         get { return _ProcessName; }
         set { _ProcessName = value; RaisePropertyChanged("ProcessName"); }
      }
      public string ResultProcessId
      {
         get { return _ResultProcessId; }
         set { _ResultProcessId = value; RaisePropertyChanged("ResultProcessId"); }
      }
      public ProcessCriteria SearchCriteria
      {
         get { return _SearchCriteria; }
         set { _SearchCriteria = value; RaisePropertyChanged("SearchCriteria"); }
      }
      public string WorkingDir
      {
         get { return _WorkingDir; }
         set { _WorkingDir = value; RaisePropertyChanged("WorkingDir"); }
      }
      public string Executable
      {
         get { return _Executable; }
         set { _Executable = value; RaisePropertyChanged("Executable"); }
      }
      public string Arguments
      {
         get { return _Arguments; }
         set { _Arguments = value; RaisePropertyChanged("Arguments"); }
      }
      public ProcessPriority Priority
      {
         get { return _Priority; }
         set { _Priority = value; RaisePropertyChanged("Priority"); }
      }

      /// <summary>
      /// Throws for a blank required value, named by the Param constant of this class that matches,
      /// e.g. "Executable" finds ParamExecutable; with none, the value is returned.
      /// </summary>
      public override string RFilter(string value, string name)
      {
         // The base filter runs first, but its return value is not kept, so the blank test below
         // checks the caller's original value.
         base.RFilter(value, name);

         // Only null, empty or all-whitespace values reach the constant lookup; a value such as
         // "x" is returned at once.
         if (string.IsNullOrWhiteSpace(value))
         {
            string fname = string.Format("Param{0}", name);

            Type binderType = typeof(CreateBinder);

            // The lookup is case-sensitive and has no FlattenHierarchy flag, so it sees only
            // static fields declared on CreateBinder. A name such as "ProcessName" has no
            // ParamProcessName here, and "executable" does not match ParamExecutable, so both find
            // nothing.
            System.Reflection.FieldInfo fi = binderType.GetField(fname, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            // With no matching constant the value counts as optional, and the blank value is
            // handed back unchanged.
            if (fi == null)
               return value;

            // GetValue ignores its argument for a static field, so this yields the constant's
            // text. For example, name "WorkingDir" gives "WORKINGDIR", which is passed to the
            // exception.
            throw new MissingRequiredParameterException(fi.GetValue(fi.Name).ToString());
         }

         return value;
      }

      public override void Load(AmlParam p, IContext context)
      {
         // Base settings load first. Each key below is then read into its property, and each
         // assignment raises its change notification.
         base.Load(p, context);
         Executable = p.GetString(ParamExecutable);
         Arguments = p.GetString(ParamArguments);
         WorkingDir = p.GetString(ParamWorkingDir);
         Priority = p.GetEnum<ProcessPriority>(ParamPriority, false);
         ResultProcessId = p.GetString(ParamResultProcessId);
      }

      public override void Save(AmlParam p, IContext context)
      {
         base.Save(p, context);
         // Executable is written with the two-argument Set, while working directory, arguments and
         // result id use the overload that passes false.
         p.Set(ParamExecutable, Executable);
         p.Set(ParamWorkingDir, WorkingDir, false);
         p.Set(ParamArguments, Arguments, false);
         p.Set(ParamResultProcessId, ResultProcessId, false);
         p.Set(ParamPriority, Priority);
      }
   }
}
