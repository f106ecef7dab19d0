
/*
 * Describes a shutdown step from ShutdownBinder with the same branching as the restart activity. A
 * local machine gets a fixed sentence. A remote machine gets its name, plus an optional delay and
 * a message sentence when a prompt is shown. A force note follows in either case. The delay and
 * message sentences reuse the restart resource strings.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelsessionshutdown", 
        TitleResource = "ActivityTitleSessionshutdown", 
        CategoryResource = "CategorySession", 
        KeywordsResource = "KeywordsSessionreshutdown",
        HelpId = 1001507)]
    [LegacyActivity(ActionTag = "amshutdown")]
    [Activity(Id = "shutdown", BelongsTo = typeof(ComputerAction), BinderType = typeof(ShutdownBinder))]
    public class ShutdownActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">steparg.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            ShutdownBinder binder = (ShutdownBinder)args.Binder;
            // Local and Remote are separate checks; any other scope adds only the optional force
            // note.
            if (binder.MachineScopes == MachineScopes.Local)
            {
                builder.AppendFormat(R.ActivitySDClipboardshutdown);
            }
            if (binder.MachineScopes == MachineScopes.Remote)
            {
                builder.AppendFormat(string.Format(R.ActivitySDClipboardshutdownremote, binder.RemoteMachine));
                if (binder.IsPrompt)
                {
                    // Time is compared as a string, so only "5" together with Seconds suppresses
                    // the delay sentence; "05" or "5" minutes are still described.
                    if (!binder.Time.Equals("5") || binder.Measure != Measure.Seconds)
                    {
                        builder.Append(string.Format(R.ActivitySDRestartTime, binder.Time, binder.Measure.ToString()));
                    }
                    // Null and empty Message both select the no-message sentence; the next check
                    // appends the message otherwise, so exactly one is written.
                    if (string.IsNullOrEmpty(binder.Message))
                    {
                        builder.AppendFormat(string.Format(R.ActivitySDrestartLogoffNomessage));
                    }
                    if (!string.IsNullOrEmpty(binder.Message))
                    {
                        builder.Append(string.Format(R.ActivitySDrestartLogoffmessage, binder.Message));
                    }
                }
            }
            if (binder.IsForce)
            {
                builder.AppendFormat(R.ActivityLogoffForcefly);
            }
        }

        #endregion
    }
}
