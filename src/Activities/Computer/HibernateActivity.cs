
/*
 * Describes a hibernate step in three parts. A fixed lead sentence comes first, then a delay or a
 * wake-up time depending on the binder's time picker type, then a note when the step is forced.
 * The wake-up time is built by hand in 12-hour form from its hour, minute and second parts rather
 * than through a DateTime format string.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;
using System;
namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [ActivityMetadata(ResourceClass = typeof (R),
        LabelResource = "ActivityLabelHibernate", 
        TitleResource = "ActivityTitleHibernate", 
        CategoryResource = "CategorySession", 
        KeywordsResource = "KeywordsHibernate",
        HelpId = 1001502)]
    [Activity(Id = "hibernate", BelongsTo = typeof(ComputerAction), BinderType = typeof(HibernateBinder))]
    [LegacyActivity(ActionTag = "amsuspend")]
    public class HibernateActivity:ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // Stays empty unless the Time branch below fills it.
            string time = string.Empty;
            HibernateBinder binder = (HibernateBinder)args.Binder;

            builder.AppendFormat(R.ActivityHibernate);

            // Delay and Time are tested separately, so any other picker type adds nothing between
            // the lead sentence and the force note.
            if (binder.TimePickerType == TimePickerType.Delay)
            {
                builder.AppendFormat(string.Format(R.ActivitySDSuspendTime, binder.Time, binder.Measure.ToString()));
            }
            if (binder.TimePickerType == TimePickerType.Time)
            {
                var wakeTime = binder.ExpressionValueTime;
                string meridiem = "AM";
                int hour = Convert.ToInt32(wakeTime.Value.Hour.ToString("D2"));
                // Maps the 24-hour value to a 12-hour clock. For example, 13 becomes 1 PM and 12
                // stays 12 PM, while 0 keeps AM and is turned into 12 by the check below.
                if (hour >= 12)
                {
                    meridiem = "PM";
                    hour = hour - 12;
                }
                if (hour == 0)
                {
                    hour = 12;
                }

                // Minutes and seconds are padded to two digits but the hour is not, so 21:05:07
                // renders as "9:05:07 PM".
                time = hour.ToString() + ":" + wakeTime.Value.Minute.ToString("D2") + ":" + wakeTime.Value.Second.ToString("D2") + " " + meridiem;
                // IsStepIgnore only switches to an alternate template; the same formatted time is
                // passed to both.
                if (binder.IsStepIgnore)
                {
                    builder.AppendFormat(string.Format(R.ActivitySDSuspendWakeTimeIgnore, time));
                }
                else
                {
                    builder.AppendFormat(string.Format(R.ActivitySDSuspendWakeTime, time));
                }
            }
            if (binder.IsForce)
                builder.AppendFormat(R.ActivityHibernateForcefly);
        }

        #endregion
    }
}
