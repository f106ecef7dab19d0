/*
 * Declares the event log action under the tag "ameventlog". Its one activity, LogEventActivity, is
 * also its default, and it adds two exception types to the base set.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins;
using System.Diagnostics.CodeAnalysis;
using BelveNex.Plugins.SystemPlugin.Activities.LogEvent;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using BelveNex.Plugins.SystemPlugin.Activities;

namespace BelveNex.Plugins.SystemPlugin.Actions
{    
    [Action(
	Tag = "ameventlog",
	DefaultActivity = typeof(LogEventActivity)
	)]
    [ActionMetadata(
        ResourceClass = typeof(R),
        HelpId = 1002400,
        TitleResource = "ActionTitleLogEvent",
        DescriptionResource = "ActionDescriptionLogEvent1",
        KeywordsResource = "KeywordsLogEvent",
		LicenseId = "D913F802-B258-4CC6-8F7D-A5E8C62F2D83"
        )]
    public class LogEventAction : ActionInfo
	{
        /// <summary>
        /// Keys for the message text and the entry type. Unlike the upper-case keys of the
        /// clipboard and run actions, these are mixed case.
        /// </summary>
        public const string ParamMessage = "Message";
        public const string ParamType = "Type";

        public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
        {
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActionNotSupportedException());
            exceptions.Add(new MissingRequiredParameterException());
        }

		/// <summary>
		/// A one-element array, so this action offers no other activity.
		/// </summary>
		protected override Type[] GetActivityOrder()
		{
			return new Type[]
			{
				typeof(LogEventActivity),
			};
		}
	}
}
