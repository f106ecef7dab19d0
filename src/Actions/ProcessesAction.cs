/*
 * Declares the processes action, tagged "amprocesses" with GetInfoActivity as the default. It
 * lists eight activities, from querying and waiting on processes to ending them and setting their
 * priority and affinity. DeclareExceptions pairs process and run error codes with resource
 * messages, and UpgradeAML moves older wait taglines over to the AMWAIT tag.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Linq;
using BelveNex.Plugins.SystemPlugin.Activities.Processes;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Actions.Run;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [ActionMetadata(
		ResourceClass = typeof(R),
		HelpId = 1004500,
		TitleResource = "ActionTitleProcesses",
		DescriptionResource = "ActionDescriptionProcesses1",
		KeywordsResource = "KeywordsProcesses",
		LicenseId = "B491702A-50CC-43D7-893D-9B366C0B7E32"
		)]
    [Action(
		Tag = "amprocesses",
		DefaultActivity = typeof(GetInfoActivity)
		)]
	public class ProcessesAction : ActionInfo
    {
        /// <summary>
        /// Overrides the passphrase with a fixed string.
        /// </summary>
        public override string CryptPassphrase
        {
            get { return "StaticPlugin"; }
        }
		
        public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
		{
			base.DeclareExceptions(exceptions);
			exceptions.Add(new DatasetPopulationException());
			exceptions.Add(new DatasetNameInUseException());
			exceptions.Add(new VariableNotFoundException());
			exceptions.Add(new VariableUpdateException());
			exceptions.Add(new DatasetPopulationException());
			// Each ActivityException couples an error code with its localized message from R.
			// RunError.CannotFindFile is shared with the run action, which declares the same pair.
			exceptions.Add(new ActivityException(ProcessesError.ProcessError, R.ErrorProcInfoError));
			exceptions.Add(new ActivityException(ProcessesError.ProcessAccessDenied, R.ErrorProcAccessDenied));
			exceptions.Add(new ActivityException(ProcessesError.ProcessNotFound, R.ErrorProcNotFound));
			exceptions.Add(new ActivityException(RunError.CannotFindFile, R.ErrorRunCannotFindFile));
		}

        protected override Type[] GetActivityOrder()
        {
			return new Type[]{typeof (GetInfoActivity),
				typeof(IfProcessRunningActivity),
			    typeof(WaitProcessActivity), 
				typeof(LoopProcessesActivity),
                typeof(CreateActivity),
			    typeof(EndActivity),
			    typeof(SetPriorityActivity),
                typeof(SetAffinityActivity)};
        }

		/// <summary>
		/// Only taglines containing AMPROCESSES ACTIVITY="wait" change. For example,
		/// &lt;AMPROCESSES ACTIVITY="wait" ACTION="end"&gt; becomes &lt;AMWAIT ACTIVITY="process"
		/// PROCESSACTION="end"&gt;.
		/// </summary>
		public override string UpgradeAML(string strTagline, int MajorVersion, int MinorVersion, int ReleaseVersion)
		{
			string strResult = string.Empty;

            if (strTagline.Contains("AMPROCESSES ACTIVITY=\"wait\""))
            {
                strResult = strTagline.Replace("<AMPROCESSES ACTIVITY=\"wait\"", "<AMWAIT ACTIVITY=\"process\"");
                // The ACTION rename happens only inside the wait branch, so other processes
                // taglines keep ACTION="end" as it is.
                if (strResult.Contains("ACTION=\"end\""))
                {
                    strResult = strResult.Replace("ACTION=\"end\"", "PROCESSACTION=\"end\"");
                }
                
            }
		
			if (!(string.IsNullOrEmpty(strResult)))
			{
				return strResult;
			}
			else
			{
				return strTagline;
			}
		}
	}
}
