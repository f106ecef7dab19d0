
/*
 * Describes a restart step from RestartBinder. Local restarts get one fixed sentence. Remote
 * restarts name the machine and, when a prompt is shown, may add the delay and always add one
 * message sentence. A force note closes the text in either scope.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [Activity(Id = "restart", BelongsTo = typeof(ComputerAction), BinderType = typeof(RestartBinder))]
    [LegacyActivity(ActionTag = "amrestart")]
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelsessionrestart", 
        TitleResource = "ActivityTitleSessionRestart", 
        CategoryResource = "CategorySession", 
        KeywordsResource = "KeywordsSessionrestart",
        HelpId = 1001505)]
    public class RestartActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">steparg.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            RestartBinder binder = (RestartBinder)args.Binder;
            // Local and Remote are checked independently; any other scope value skips straight to
            // the force note.
            if (binder.MachineScopes == MachineScopes.Local)
            {
                builder.AppendFormat(R.ActivitySDClipboardrestart);
            }
            if (binder.MachineScopes == MachineScopes.Remote)
            {
                builder.AppendFormat(string.Format(R.ActivitySDClipboardrestartremote, binder.RemoteMachine));
                if (binder.IsPrompt)
                {
                    // The delay is left out only when Time is exactly "5" and Measure is Seconds.
                    // Because Time is compared as a string, "05" seconds or "5" minutes are still
                    // spelled out.
                    if (!binder.Time.Equals("5") || binder.Measure != Measure.Seconds)
                    {
                        builder.Append(string.Format(R.ActivitySDRestartTime, binder.Time, binder.Measure.ToString()));
                    }
                    // Exactly one of the two message sentences is appended: the no-message text
                    // for a null or empty Message, otherwise the message itself.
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
