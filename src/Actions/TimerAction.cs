/*
 * Declares the timer action with start as its default activity. It holds parameter-name constants
 * for a result variable and a scale, the general errors its activities can raise, and the order of
 * its three activities.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.SystemPlugin.Activities.Timer;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [ActionMetadata(ResourceClass = typeof(R), HelpId = 1005700, TitleResource = "ActionTitleTimer", DescriptionResource = "ActionDescriptionTimer1", KeywordsResource = "KeywordsTimer", LicenseId = "18C81B66-FFD6-4373-8CFC-F51167690463")]
    [Action(Tag = "amtimer", DefaultActivity = typeof(StartActivity))]
    public class TimerAction : ActionInfo
    {
        public const string ParamResultVariable = "RESULTVARIABLE";
        public const string ParamScale = "SCALE";

        public override void DeclareExceptions(IList<BelveNexException> exceptions)
        {
            // Base exceptions go first, followed by the unsupported-action error, the
            // missing-parameter error, and the variable lookup and update errors.
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActionNotSupportedException());
            exceptions.Add(new MissingRequiredParameterException());
            exceptions.Add(new VariableNotFoundException());
            exceptions.Add(new VariableUpdateException());
        }

        protected override Type[] GetActivityOrder()
        {
            // Start leads the list, matching the default activity.
            return new Type[]
      {
        typeof (StartActivity),
        typeof (StopActivity),
        typeof (ReadActivity)
      };
        }
    }
}
