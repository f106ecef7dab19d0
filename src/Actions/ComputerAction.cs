/*
 * Declares the computer action, tagged "amcomputer" with LogOffActivity as the default, with eight
 * activities and the exceptions they may raise. It also rewrites older AML taglines into the
 * current form. UpgradeAML handles one tagline string at a time and returns either the rewritten
 * text or the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Plugins.SystemPlugin.Activities.Computer;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Activities;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [ActionMetadata(
	ResourceClass = typeof(R),
	HelpId = 1001500,
	TitleResource = "ActionTitleComputer",
	DescriptionResource = "ActionDescriptionComputer1",
	KeywordsResource = "KeywordsComputer",
	LicenseId = "581586AF-B3CF-4B18-AC2F-8610FFCC17D2"
	)]
	[Action(
		Tag = "amcomputer",
		DefaultActivity = typeof(BelveNex.Plugins.SystemPlugin.Activities.Computer.LogOffActivity)
		)]
	public class ComputerAction : ActionInfo
	{
		public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
		{
			base.DeclareExceptions(exceptions);
			exceptions.Add(new ActionNotSupportedException());
			exceptions.Add(new VariableNotFoundException());
			exceptions.Add(new VariableUpdateException());
		}

        protected override Type[] GetActivityOrder()
		{
			return new Type[]
		{
        typeof(LockActivity),
        typeof(LogOffActivity),
        typeof(RestartActivity),
        typeof(SuspendActivity),
        typeof(HibernateActivity),
        typeof(ShutdownActivity),
        typeof(DisplayActivity),
        typeof(SetDateAndTimeActivity),
		};
		}

		/// <summary>
		/// Both renames can apply to one tagline, because the second Replace starts from the first
		/// result when there is one. For example, &lt;AMSETDATEANDTIME TIME=...&gt; becomes
		/// &lt;AMCOMPUTER ACTIVITY="system_time" TIME=...&gt;. A null tagline throws on Contains.
		/// </summary>
		public override string UpgradeAML(string strTagline, int MajorVersion, int MinorVersion, int ReleaseVersion)
		{
			string strResult = string.Empty;

			//Fix for 10.7 
			if (strTagline.Contains("AMSESSION"))
			{
				strResult = strTagline.Replace("AMSESSION", "AMCOMPUTER");
			}
			//Fix for 10.7 
			if (strTagline.Contains("AMSETDATEANDTIME"))
			{
				strResult = (string.IsNullOrEmpty(strResult) ? strTagline : strResult).Replace("AMSETDATEANDTIME", "AMCOMPUTER ACTIVITY=\"system_time\"");
			}

			// An empty result means neither old tag matched, so the tagline is returned as given.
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
