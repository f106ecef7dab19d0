/*
 * Declares the event-log activity under LogEventAction and describes a step by choosing the
 * information, warning or error wording that matches the binder's EventLogType, with the message
 * inserted as {0}.
 */
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.LogEvent;
using BelveNex.Plugins.SystemPlugin.Binders;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.LogEvent
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource =  "ActivityLabelLogEvent",
        TitleResource =  "ActivityTitleLogEvent",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsLogEvent",
        HelpId = 1002401)]
    [LegacyActivity(ActionTag = "logevent")]
    [Activity(Id = "event_log", BelongsTo = typeof(LogEventAction), BinderType = typeof(LogEventBinder))]
    public class LogEventActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder stepBuilder = args.Builder;
            // This is a direct cast, so a binder of another type throws InvalidCastException here
            // instead of producing null.
            LogEventBinder binder = (LogEventBinder)args.Binder;
            string strMessage = binder.Message;


            // The three checks are separate ifs on one value, so at most one fragment is appended.
            // An EventLogType outside these three adds nothing and leaves the builder unchanged.
            if (binder.EventLogType == EventLogType.Information)
            {
                stepBuilder.Append(string.Format(R.ActivityLogEventInformation, strMessage));
            }
            if (binder.EventLogType == EventLogType.Warning)
            {
                stepBuilder.Append(string.Format(R.ActivityLogEventWarning, strMessage));
            }
            if (binder.EventLogType == EventLogType.Error)
            {
                stepBuilder.Append(string.Format(R.ActivityLogEventError, strMessage));
            }
        }
    }
}
