/*
 * Declares the clipboard action. Its attributes tie it to the tag "amclipboard", to its resource
 * strings and to CutActivity as the default, while the overrides add the exceptions it can raise
 * and list the six activities it offers.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins;
using BelveNex.Plugins.SystemPlugin.Activities.Clipboard;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Activities;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [Action(
	Tag = "amclipboard",
	DefaultActivity = typeof(BelveNex.Plugins.SystemPlugin.Activities.Clipboard.CutActivity)
	)]
    [ActionMetadata(
        ResourceClass = typeof(R),
        HelpId = 1001400,
        TitleResource = "ActionTitleClipboard",
        DescriptionResource = "ActionDescriptionClipboard1",
        KeywordsResource = "KeywordsClipboard",
		LicenseId = "1D204692-94F8-449A-AFC8-3548D9370F54"
        )]
	public class ClipboardAction : ActionInfo
	{
		/// <summary>
		/// Parameter keys are held as constants so activities and callers share one spelling; the
		/// printer and run actions also use "RESULTVARIABLE" for their result variable.
		/// </summary>
		public const string ParamValue = "VALUE";
		public const string ParamResultVariableName = "RESULTVARIABLE";

		/// <summary>
		/// The base declarations run first, so their entries come before the three added here in
		/// the caller's list.
		/// </summary>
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
						typeof(GetActivity),
						typeof(SetActivity),
						typeof(ClearActivity),
						typeof(CutActivity),
						typeof(CopyActivity),
						typeof(PasteActivity),
					};
		}
	}
}
