/*
 * Describes a suspend step. It writes a fixed opening, then either the delay with its unit or the
 * wake-up time in 12-hour form, and adds a closing clause when the suspend is forced.
 */
using System;
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelsuspend", TitleResource = "ActivityTitleSuspend", CategoryResource = "CategorySession", KeywordsResource = "KeywordsSuspend", HelpId = 1001508)]
    [Activity(Id = "suspend", BelongsTo = typeof(ComputerAction), BinderType = typeof(SuspendBinder))]
    [LegacyActivity(ActionTag = "amsuspend")]
    public class SuspendActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            SuspendBinder binder = (SuspendBinder)args.Binder;
            // The time text stays empty unless Time mode fills it.
            string time = string.Empty;
            builder.AppendFormat(R.ActivitySuspend);
            // Delay mode adds the Time value and the unit name taken from Measure.
            if (binder.TimePickerType == TimePickerType.Delay)
            {
                builder.AppendFormat(string.Format(R.ActivitySDSuspendTime, binder.Time, binder.Measure.ToString()));
            }
            if (binder.TimePickerType == TimePickerType.Time)
            {
                // Time mode assumes ExpressionValueTime holds a value and prints a 12-hour clock.
                // For example, 00:05:09 becomes 12:05:09 AM and 13:30:00 becomes 1:30:00 PM.
                DateTime? expressionValueTime = binder.ExpressionValueTime;
                string meridiem = "AM";
                int hour = Convert.ToInt32(expressionValueTime.Value.Hour.ToString("D2"));
                if (hour >= 12)
                {
                    meridiem = "PM";
                    hour -= 12;
                }
                if (hour == 0)
                    hour = 12;
                time = hour.ToString() + ":" + expressionValueTime.Value.Minute.ToString("D2") + ":" + expressionValueTime.Value.Second.ToString("D2") + " " + meridiem;
                // IsStepIgnore picks a separate wake-time message for the same time text.
                if (binder.IsStepIgnore)
                    builder.AppendFormat(string.Format(R.ActivitySDSuspendWakeTimeIgnore, time));
                else
                    builder.AppendFormat(string.Format(R.ActivitySDSuspendWakeTime, time));
            }
            // Only a forced suspend adds the final clause.
            if (!binder.IsForce)
                return;
            builder.AppendFormat(R.ActivitySuspendForcefly);
        }
    }
}
