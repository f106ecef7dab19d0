/*
 * Declares the run action, tagged "amrun", whose single activity RunActivity is also its default.
 * Most of the class is parameter keys, covering the file and start folder, single-instance checks
 * and window startup. Further keys cover waiting and timeouts, variables for the process id,
 * window details and result, and redirection of standard output and error to variables or files.
 * DeclareExceptions adds only run error codes to the base set.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.SystemPlugin.Actions.Run;
using BelveNex.Plugins.SystemPlugin.Activities.Run;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.SystemPlugin;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
	[ActionMetadata(
		ResourceClass = typeof(R),
		HelpId = 1004700,
		TitleResource = "ActionTitleRun",
		DescriptionResource = "ActionDescriptionRun1",
		KeywordsResource = "KeywordsRun",
		LicenseId = "C9DDC10C-5A4E-415F-93C9-61C2B5252AA8"
		)]
	[Action(
		Tag = "amrun",
		DefaultActivity = typeof (RunActivity)
		)]
	public class RunAction : ActionInfo
    {
        /// <summary>
        /// Several C# names differ from their stored keys; for example, ParamUseShellExecute holds
        /// "ASEXPLORER" and ParamRunAsConsoleApp holds "DOS". Code should go through the constants,
        /// because the value is the key that is actually read.
        /// </summary>
        public const string ParamFilePath = "FILE";
        public const string ParamStartupPath = "DEFAULTFOLDER";
        public const string ParamSingleInstance = "SINGLEINSTANCE";
        public const string ParamCompareByName = "COMPAREBYNAME";
        public const string ParamWindowStartup = "WINDOWSTARTUP";
        public const string ParamWaitForInput = "WAITFORINPUT";
        public const string ParamWaitForEnd = "WAITFOREND";
        public const string ParamResultVariable = "RESULTVARIABLE";
        /// <summary>
        /// The timeout uses three separate keys, a flag plus LENGTH and SCALE values, and each is
        /// read as a distinct parameter.
        /// </summary>
        public const string ParamTermAfterTimeout = "TERMINATEAFTERTIMEOUT";
        public const string ParamTermAfterTimeoutPeriod = "TERMINATEAFTERTIMEOUTLENGTH";
        public const string ParamTermAfterTimeoutScale = "TERMINATEAFTERTIMEOUTSCALE";
        public const string ParamPidVariable = "PROCESSIDVARIABLE";
        public const string ParamResultDataset = "RESULTDATASET";
        public const string ParamWinClassVariable = "WINDOWCLASSVARIABLE";
        public const string ParamWinHandleVariable = "WINDOWHANDLEVARIABLE";
        public const string ParamWinTitleVariable = "WINDOWTITLEVARIABLE";
        public const string ParamUseShellExecute = "ASEXPLORER";
        public const string ParamRunAsConsoleApp = "DOS";
        public const string ParamStdoutVariable = "OUTPUTVARIABLE";
        public const string ParamStdoutFile = "OUTPUTFILE";
        public const string ParamOverwriteStdoutFile = "OVERWRITEOUTPUTFILE";
        public const string ParamStderrVariable = "ERRORVARIABLE";
        public const string ParamStderrFile = "ERRORFILE";
        public const string ParamOverwriteStderrFile = "OVERWRITEERRORFILE";

		/// <summary>
		/// Unlike the clipboard, computer and printer actions, this adds no
		/// ActionNotSupportedException. The five entries map RunError codes to their messages.
		/// </summary>
		public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
		{
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActivityException(RunError.FileAlreadyExists, R.ErrorRunFileAlreadyExists));
            exceptions.Add(new ActivityException(RunError.FileCannotBeCreated, R.ErrorRunFileCannotBeCreated));
            exceptions.Add(new ActivityException(RunError.CannotAttachToProcess, R.ErrorRunCannotAttachToProcess));
            exceptions.Add(new ActivityException(RunError.CannotFindFile, R.ErrorRunCannotFindFile));
            exceptions.Add(new ActivityException(RunError.CannotCreateProcess, R.ErrorRunCannotCreateProcess));
        }

	    protected override Type[] GetActivityOrder()
        {
            // new[] infers Type[] from its single element.
            return new[] { typeof(RunActivity) };
	    }
    }
}
