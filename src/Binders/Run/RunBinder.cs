/*
 * Maps the settings of a run-program action between an AML parameter set and bindable properties.
 * These cover what to run and how, whether to wait afterwards, which variables receive process and
 * window details, and, for console programs, where standard output and error go. Every setter
 * compares the new value with the stored one and raises PropertyChanged only on a real change.
 * Load derives several properties instead of reading them directly: the post-run mode comes from
 * two wait flags, the run mode from which of two keys is present, and each Populate flag from
 * whether its variable name is non-empty. Save reverses this and writes keys only for enabled
 * options, so Load and Save must be changed together to keep a save-then-load round trip stable.
 */
using System;
using System.Linq;
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions.Run;

namespace BelveNex.Plugins.SystemPlugin.Binders.Run
{
    public class RunBinder : GenericBinder
    {
        #region AML document parameter IDs

        private const string PCommandLine = "FILE";
        /// <summary>
        /// ASEXPLORER and DOS are tested only for presence in Load, not for their value; Save
        /// writes true when it includes them.
        /// </summary>
        private const string PRunAsDocument = "ASEXPLORER";
        private const string PRunAsConsole = "DOS";
        private const string PStartupFolder = "DEFAULTFOLDER";
        private const string PWindowState = "WINDOWSTARTUP";
        private const string PSingleInstance = "SINGLEINSTANCE";
        private const string PMatchByName = "COMPAREBYNAME";

        // Post-execution properties
        private const string PWaitForInput = "WAITFORINPUT";
        /// <summary>
        /// WAITFOREND and WAITFORINPUT together encode PostRun; no key stores the mode itself.
        /// </summary>
        private const string PWaitForEnd = "WAITFOREND";
        private const string PExitCodeVar = "RESULTVARIABLE";
        private const string PTerminateProcess = "TERMINATEAFTERTIMEOUT";
        /// <summary>
        /// The termination delay is kept as a string amount plus a TimeScaleType unit, and the
        /// amount text is never parsed in this class.
        /// </summary>
        private const string PTerminationDelayValue = "TERMINATEAFTERTIMEOUTLENGTH";
        private const string PTerminationDelayUnit = "TERMINATEAFTERTIMEOUTSCALE";
        private const string PProcessIdVar = "PROCESSIDVARIABLE";
        private const string PWinClassVar = "WINDOWCLASSVARIABLE";
        private const string PWinHandleVar = "WINDOWHANDLEVARIABLE";
        private const string PWinTitleVar = "WINDOWTITLEVARIABLE";
        private const string PDatasetName = "RESULTDATASET";

        // Capture tool properties
        private const string PStdOutVariable = "OUTPUTVARIABLE";
        /// <summary>
        /// The stdout and stderr capture keys are read and written only for a console program whose
        /// end is awaited.
        /// </summary>
        private const string PStdOutFile = "OUTPUTFILE";
        private const string POverwriteStdOutFile = "OVERWRITEOUTPUTFILE";
        private const string PStdErrVariable = "ERRORVARIABLE";
        private const string PStdErrFile = "ERRORFILE";
        private const string POverwriteStdErrFile = "OVERWRITEERRORFILE";

        #endregion

        #region Properties

        private string _CommandLine;

        public string CommandLine
        {
            get { return _CommandLine; }
            set
            {
                // The static string.Equals compares a null old or new value without throwing, and
                // treats null against null as unchanged, so no notification fires.
                if (!string.Equals(_CommandLine, value))
                {
                    _CommandLine = value;
                    RaisePropertyChanged("CommandLine");
                }
            }
        }

        private string _StartupFolder;

        public string StartupFolder
        {
            get { return _StartupFolder; }
            set
            {
                if (!string.Equals(_StartupFolder, value))
                {
                    _StartupFolder = value;
                    RaisePropertyChanged("StartupFolder");
                }
            }
        }

        private WindowStateType _WindowState;

        public WindowStateType WindowState
        {
            get { return _WindowState; }
            set
            {
                // The comparison goes through the WindowState getter, which returns the same
                // field.
                if (!WindowState.Equals(value))
                {
                    _WindowState = value;
                    RaisePropertyChanged("WindowState");
                }
            }
        }

        private bool _SingleInstance;

        public bool SingleInstance
        {
            get { return _SingleInstance; }
            set
            {
                if (!_SingleInstance.Equals(value))
                {
                    _SingleInstance = value;
                    RaisePropertyChanged("SingleInstance");
                }
            }
        }

        private bool _MatchByName;

        /// <summary>
        /// MatchByName only has meaning together with SingleInstance: Load forces it to false when
        /// SingleInstance is false, and Save writes it only when SingleInstance is true.
        /// </summary>
        public bool MatchByName
        {
            get { return _MatchByName; }
            set
            {
                if (!_MatchByName.Equals(value))
                {
                    _MatchByName = value;
                    RaisePropertyChanged("MatchByName");
                }
            }
        }

        private PostRunAction _PostRun;

        /// <summary>
        /// Load sets PostRun from the wait keys, and PostRun decides whether the exit code,
        /// termination and capture settings are read and written at all.
        /// </summary>
        public PostRunAction PostRun
        {
            get { return _PostRun; }
            set
            {
                if (!_PostRun.Equals(value))
                {
                    _PostRun = value;
                    RaisePropertyChanged("PostRun");
                }
            }
        }

        private bool _PopulateExitCode;

        /// <summary>
        /// None of the Populate flags is stored in the AML. Load sets each one from whether its
        /// variable name is non-empty, and Save writes the name only when the flag is set.
        /// </summary>
        public bool PopulateExitCode
        {
            get { return _PopulateExitCode; }
            set
            {
                if (!_PopulateExitCode.Equals(value))
                {
                    _PopulateExitCode = value;
                    RaisePropertyChanged("PopulateExitCode");
                }
            }
        }

        private string _ExitCodeVariable;

        public string ExitCodeVariable
        {
            get { return _ExitCodeVariable; }
            set
            {
                // The != operator on strings compares contents, which matches the string.Equals
                // checks in the other string setters.
                if (_ExitCodeVariable != value)
                {
                    _ExitCodeVariable = value;
                    RaisePropertyChanged("ExitCodeVariable");
                }
            }
        }

        private bool _TerminateProcess;

        public bool TerminateProcess
        {
            get { return _TerminateProcess; }
            set
            {
                if (!_TerminateProcess.Equals(value))
                {
                    _TerminateProcess = value;
                    RaisePropertyChanged("TerminateProcess");
                }
            }
        }

        private string _TerminationDelayValue;

        /// <summary>
        /// The delay amount is kept as a string and copied to and from the AML unchanged.
        /// </summary>
        public string TerminationDelayValue
        {
            get { return _TerminationDelayValue; }
            set
            {
                if (_TerminationDelayValue != value)
                {
                    _TerminationDelayValue = value;
                    RaisePropertyChanged("TerminationDelayValue");
                }
            }
        }

        private TimeScaleType _TerminationDelayUnit;

        public TimeScaleType TerminationDelayUnit
        {
            get { return _TerminationDelayUnit; }
            set
            {
                if (!_TerminationDelayUnit.Equals(value))
                {
                    _TerminationDelayUnit = value;
                    RaisePropertyChanged("TerminationDelayUnit");
                }
            }
        }

        private bool _PopulateProcessId;

        public bool PopulateProcessId
        {
            get { return _PopulateProcessId; }
            set
            {
                if (!_PopulateProcessId.Equals(value))
                {
                    _PopulateProcessId = value;
                    RaisePropertyChanged("PopulateProcessId");
                }
            }
        }

        private string _ProcessIdVariable;

        public string ProcessIdVariable
        {
            get { return _ProcessIdVariable; }
            set
            {
                if (_ProcessIdVariable != value)
                {
                    _ProcessIdVariable = value;
                    RaisePropertyChanged("ProcessIdVariable");
                }
            }
        }

        private bool _PopulateWindowTitle;

        public bool PopulateWindowTitle
        {
            get { return _PopulateWindowTitle; }
            set
            {
                if (!_PopulateWindowTitle.Equals(value))
                {
                    _PopulateWindowTitle = value;
                    RaisePropertyChanged("PopulateWindowTitle");
                }
            }
        }

        private string _WindowTitleVariable;

        public string WindowTitleVariable
        {
            get { return _WindowTitleVariable; }
            set
            {
                if (_WindowTitleVariable != value)
                {
                    _WindowTitleVariable = value;
                    RaisePropertyChanged("WindowTitleVariable");
                }
            }
        }

        private bool _PopulateWindowClass;

        public bool PopulateWindowClass
        {
            get { return _PopulateWindowClass; }
            set
            {
                if (!_PopulateWindowClass.Equals(value))
                {
                    _PopulateWindowClass = value;
                    RaisePropertyChanged("PopulateWindowClass");
                }
            }
        }

        private string _WindowClassVariable;

        public string WindowClassVariable
        {
            get { return _WindowClassVariable; }
            set
            {
                if (_WindowClassVariable != value)
                {
                    _WindowClassVariable = value;
                    RaisePropertyChanged("WindowClassVariable");
                }
            }
        }

        private bool _PopulateWindowHandle;

        public bool PopulateWindowHandle
        {
            get { return _PopulateWindowHandle; }
            set
            {
                if (!_PopulateWindowHandle.Equals(value))
                {
                    _PopulateWindowHandle = value;
                    RaisePropertyChanged("PopulateWindowHandle");
                }
            }
        }

        private string _WindowHandleVariable;

        public string WindowHandleVariable
        {
            get { return _WindowHandleVariable; }
            set
            {
                if (_WindowHandleVariable != value)
                {
                    _WindowHandleVariable = value;
                    RaisePropertyChanged("WindowHandleVariable");
                }
            }
        }

        private bool _PopulateDataset;

        public bool PopulateDataset
        {
            get { return _PopulateDataset; }
            set
            {
                if (!_PopulateDataset.Equals(value))
                {
                    _PopulateDataset = value;
                    RaisePropertyChanged("PopulateDataset");
                }
            }
        }

        private string _DatasetName;

        public string DatasetName
        {
            get { return _DatasetName; }
            set
            {
                if (_DatasetName != value)
                {
                    _DatasetName = value;
                    RaisePropertyChanged("DatasetName");
                }
            }
        }

        private ApplicationRunType _RunAs;

        /// <summary>
        /// Load starts from WindowsApp and switches to Document or ConsoleApp only when the
        /// matching key is present.
        /// </summary>
        public ApplicationRunType RunAs
        {
            get { return _RunAs; }
            set
            {
                if (!_RunAs.Equals(value))
                {
                    _RunAs = value;
                    RaisePropertyChanged("RunAs");
                }
            }
        }

        private bool _CaptureStdOutToVariable;

        /// <summary>
        /// Each capture option pairs a flag with a target. On Load the flag is true only when the
        /// target is non-empty, and each Overwrite flag also requires its file capture flag.
        /// </summary>
        public bool CaptureStdOutToVariable
        {
            get { return _CaptureStdOutToVariable; }
            set
            {
                if (!_CaptureStdOutToVariable.Equals(value))
                {
                    _CaptureStdOutToVariable = value;
                    RaisePropertyChanged("CaptureStdOutToVariable");
                }
            }
        }

        private string _StdOutVariable;

        public string StdOutVariable
        {
            get { return _StdOutVariable; }
            set
            {
                if (_StdOutVariable != value)
                {
                    _StdOutVariable = value;
                    RaisePropertyChanged("StdOutVariable");
                }
            }
        }

        private bool _CaptureStdOutToFile;

        public bool CaptureStdOutToFile
        {
            get { return _CaptureStdOutToFile; }
            set
            {
                if (!_CaptureStdOutToFile.Equals(value))
                {
                    _CaptureStdOutToFile = value;
                    RaisePropertyChanged("CaptureStdOutToFile");
                }
            }
        }

        private string _StdOutFilename;

        public string StdOutFilename
        {
            get { return _StdOutFilename; }
            set
            {
                if (_StdOutFilename != value)
                {
                    _StdOutFilename = value;
                    RaisePropertyChanged("StdOutFilename");
                }
            }
        }

        private bool _OverwriteStdOutFile;

        public bool OverwriteStdOutFile
        {
            get { return _OverwriteStdOutFile; }
            set
            {
                if (!_OverwriteStdOutFile.Equals(value))
                {
                    _OverwriteStdOutFile = value;
                    RaisePropertyChanged("OverwriteStdOutFile");
                }
            }
        }

        private bool _CaptureStdErrToVariable;

        public bool CaptureStdErrToVariable
        {
            get { return _CaptureStdErrToVariable; }
            set
            {
                if (!_CaptureStdErrToVariable.Equals(value))
                {
                    _CaptureStdErrToVariable = value;
                    RaisePropertyChanged("CaptureStdErrToVariable");
                }
            }
        }

        private string _StdErrVariable;

        public string StdErrVariable
        {
            get { return _StdErrVariable; }
            set
            {
                if (_StdErrVariable != value)
                {
                    _StdErrVariable = value;
                    RaisePropertyChanged("StdErrVariable");
                }
            }
        }

        private bool _CaptureStdErrToFile;

        public bool CaptureStdErrToFile
        {
            get { return _CaptureStdErrToFile; }
            set
            {
                if (!_CaptureStdErrToFile.Equals(value))
                {
                    _CaptureStdErrToFile = value;
                    RaisePropertyChanged("CaptureStdErrToFile");
                }
            }
        }

        private string _StdErrFilename;

        public string StdErrFilename
        {
            get { return _StdErrFilename; }
            set
            {
                if (_StdErrFilename != value)
                {
                    _StdErrFilename = value;
                    RaisePropertyChanged("StdErrFilename");
                }
            }
        }

        private bool _OverwriteStdErrFile;

        public bool OverwriteStdErrFile
        {
            get { return _OverwriteStdErrFile; }
            set
            {
                if (!_OverwriteStdErrFile.Equals(value))
                {
                    _OverwriteStdErrFile = value;
                    RaisePropertyChanged("OverwriteStdErrFile");
                }
            }
        }

        #endregion

        #region Public Overrides

        /// <summary>
        /// Load AML data into a set of properties or fields for binding
        /// </summary>
        /// <param name="p">Document to load binding from</param>
        /// <param name="context">plugin context</param>
        public override void Load(AmlParam p, IContext context)
        {
            // Base settings are loaded first, so this override only adds the run-specific
            // properties.
            base.Load(p, context);
            CommandLine = p.GetString(PCommandLine);
            StartupFolder = p.GetString(PStartupFolder);
            WindowState = p.GetEnum<WindowStateType>(PWindowState, false);
            SingleInstance = p.GetBoolean(PSingleInstance);
            // The && short-circuits: when SingleInstance is false, COMPAREBYNAME is not read and
            // MatchByName becomes false.
            MatchByName = SingleInstance && p.GetBoolean(PMatchByName);
            // DontWait is the starting value and remains when neither wait branch below applies.
            PostRun = PostRunAction.DontWait;
            // temp holds each string just read, so the same value feeds both a variable name and
            // its Populate flag.
            string temp;
            // WAITFOREND takes precedence over WAITFORINPUT: when WAITFOREND is true, PostRun
            // becomes WaitForEnd and WAITFORINPUT is never consulted.
            if (p.GetBoolean(PWaitForEnd))
            {
                PostRun = PostRunAction.WaitForEnd;
                // Example: RESULTVARIABLE "rc" gives ExitCodeVariable "rc" and PopulateExitCode
                // true; a missing or empty value gives PopulateExitCode false.
                ExitCodeVariable = temp = p.GetString(PExitCodeVar);
                PopulateExitCode = !string.IsNullOrEmpty(temp);
                // The single = is an assignment: TerminateProcess takes the stored flag and the
                // branch runs only when it is true, so the delay amount and unit are read only in
                // that case.
                if (TerminateProcess = p.GetBoolean(PTerminateProcess))
                {
                    TerminationDelayValue = p.GetString(PTerminationDelayValue);
                    TerminationDelayUnit = p.GetEnum<TimeScaleType>(PTerminationDelayUnit, false);
                }
            }
            else if (p.GetBoolean(PWaitForInput, true))
            {
                // Save writes an explicit false for WAITFORINPUT in the DontWait case and writes
                // no wait key for WaitForInput, so this read, called with true as its second
                // argument, must keep matching that pairing.
                PostRun = PostRunAction.WaitForInput;
            }
            // The process and window detail variables are read in every PostRun mode, unlike the
            // exit code, which is read only in WaitForEnd.
            ProcessIdVariable = temp = p.GetString(PProcessIdVar);
            PopulateProcessId = !string.IsNullOrEmpty(temp);
            WindowTitleVariable = temp = p.GetString(PWinTitleVar);
            PopulateWindowTitle = !string.IsNullOrEmpty(temp);
            WindowClassVariable = temp = p.GetString(PWinClassVar);
            PopulateWindowClass = !string.IsNullOrEmpty(temp);
            WindowHandleVariable = temp = p.GetString(PWinHandleVar);
            PopulateWindowHandle = !string.IsNullOrEmpty(temp);
            DatasetName = temp = p.GetString(PDatasetName);
            // An empty RESULTDATASET leaves PopulateDataset false, following the same rule as the
            // variables above.
            PopulateDataset = !string.IsNullOrEmpty(temp);
            RunAs = ApplicationRunType.WindowsApp;
            // When both ASEXPLORER and DOS are present, Document wins because it is tested first.
            if (p.Has(PRunAsDocument)) RunAs = ApplicationRunType.Document;
            else if (p.Has(PRunAsConsole)) RunAs = ApplicationRunType.ConsoleApp;
            // Capture settings apply only to a console program whose end is awaited. In any other
            // case this call does not touch the capture properties, so they keep whatever values
            // they held before.
            if (RunAs == ApplicationRunType.ConsoleApp && PostRun == PostRunAction.WaitForEnd)
            {
                StdOutVariable = temp = p.GetString(PStdOutVariable);
                CaptureStdOutToVariable = !string.IsNullOrEmpty(temp);
                StdOutFilename = temp = p.GetString(PStdOutFile);
                CaptureStdOutToFile = !string.IsNullOrEmpty(temp);
                // An overwrite flag is true only when its file capture is on, so an
                // OVERWRITEOUTPUTFILE key without a file name has no effect.
                OverwriteStdOutFile = CaptureStdOutToFile && p.GetBoolean(POverwriteStdOutFile);
                StdErrVariable = temp = p.GetString(PStdErrVariable);
                CaptureStdErrToVariable = !string.IsNullOrEmpty(temp);
                StdErrFilename = temp = p.GetString(PStdErrFile);
                CaptureStdErrToFile = !string.IsNullOrEmpty(temp);
                OverwriteStdErrFile = CaptureStdErrToFile && p.GetBoolean(POverwriteStdErrFile);
            }
        }

        /// <summary>
        /// Saves binding properties to the specified AML document
        /// </summary>
        /// <param name="p">Document to save to</param>
        /// <param name="context">plugin context</param>
        public override void Save(AmlParam p, IContext context)
        {
            // Base settings are written first, in the same order Load reads them.
            base.Save(p, context);
            p.Set(PCommandLine, CommandLine);
            p.Set(PStartupFolder, StartupFolder, false);
            p.Set(PWindowState, WindowState, false);
            p.Set(PSingleInstance, SingleInstance);
            // COMPAREBYNAME is written only alongside a true SINGLEINSTANCE, which matches the
            // short-circuit read in Load.
            if (SingleInstance) p.Set(PMatchByName, MatchByName);
            // DontWait is stored as an explicit WAITFORINPUT false; WaitForInput matches neither
            // branch and writes no wait key.
            if (PostRun == PostRunAction.DontWait)
            {
                p.Set(PWaitForInput, false, true);
            }
            else if (PostRun == PostRunAction.WaitForEnd)
            {
                p.Set(PWaitForEnd, true);
                // The exit code and termination keys are written only in WaitForEnd, the only mode
                // in which Load reads them.
                if (PopulateExitCode) p.Set(PExitCodeVar, ExitCodeVariable);
                if (TerminateProcess)
                {
                    p.Set(PTerminateProcess, true);
                    p.Set(PTerminationDelayValue, TerminationDelayValue);
                    p.Set(PTerminationDelayUnit, TerminationDelayUnit, true);
                }
            }
            // Each detail variable is written only when its Populate flag is set, so clearing a
            // flag drops the key rather than writing an empty name.
            if (PopulateProcessId) p.Set(PProcessIdVar, ProcessIdVariable, false);
            if (PopulateWindowTitle) p.Set(PWinTitleVar, WindowTitleVariable, false);
            if (PopulateWindowClass) p.Set(PWinClassVar, WindowClassVariable, false);
            if (PopulateWindowHandle) p.Set(PWinHandleVar, WindowHandleVariable, false);
            if (PopulateDataset) p.Set(PDatasetName, DatasetName, false);
            // WindowsApp writes neither run-mode key, and Load reads the absence of both as its
            // WindowsApp default.
            if (RunAs == ApplicationRunType.Document) p.Set(PRunAsDocument, true);
            else if (RunAs == ApplicationRunType.ConsoleApp) p.Set(PRunAsConsole, true);
            // This uses the same condition as Load, so capture keys appear only in documents where
            // Load will read them.
            if (RunAs == ApplicationRunType.ConsoleApp && PostRun == PostRunAction.WaitForEnd)
            {
                if (CaptureStdOutToVariable) p.Set(PStdOutVariable, StdOutVariable);
                if (CaptureStdOutToFile)
                {
                    p.Set(PStdOutFile, StdOutFilename);
                    // The overwrite flag is written only together with its file name, which
                    // matches Load ignoring it when the file name is empty.
                    p.Set(POverwriteStdOutFile, OverwriteStdOutFile);
                }
                if (CaptureStdErrToVariable) p.Set(PStdErrVariable, StdErrVariable);
                if (CaptureStdErrToFile)
                {
                    p.Set(PStdErrFile, StdErrFilename);
                    p.Set(POverwriteStdErrFile, OverwriteStdErrFile);
                }
            }
        }
        #endregion
    }
}
