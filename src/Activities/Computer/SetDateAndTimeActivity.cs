/*
 * Describes a set-date-and-time step in one of two modes: synchronising with a time server, or
 * setting the clock to a value held in the binder's expression string. For the second mode it
 * reads numeric fields at fixed character positions and rebuilds a DateTime. That DateTime is
 * shown through its default ToString, which follows the current culture.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [LegacyActivity(ActionTag = "amsetsystemtime")]
    [Activity(Id = "system_time", BelongsTo = typeof(ComputerAction), BinderType = typeof(SetDateAndTimeBinder))]

    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelSetDateAndTime", 
        TitleResource = "ActivityTitleSetDateAndTime", 
        CategoryResource = "CategoryDate", 
        KeywordsResource = "KeywordsSetDateAndTime",
        HelpId = 1001506)]
    public class SetDateAndTimeActivity : ActivityInfo
    {

        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            SetDateAndTimeBinder binder = (SetDateAndTimeBinder)args.Binder;

            if (binder.SetDateAndTimeType == SetDateAndTimeType.Server)
            {
                // IsServer chooses between naming the configured TimeServer and a generic sentence
                // that names none.
                if (binder.IsServer)
                {
                    builder.AppendFormat(string.Format(R.ActivitySetInternetTime, binder.TimeServer));
                }
                else
                {
                    builder.AppendFormat(R.ActivitySetSystemTimeAction);
                }
            }
            if (binder.SetDateAndTimeType == SetDateAndTimeType.SystemTime)
            {
                string dateTime = binder.ExpressionValue;
                try
                {

                    // Only an expression of exactly 45 characters is parsed; any other length
                    // falls back to the generic sentence.
                    if (dateTime.Length == 45)
                    {
                        // Fields are read by position. The year is the four characters at index
                        // 12; month, day, hour, minute and second are two characters each at
                        // indexes 17, 20, 35, 38 and 41.
                        var year = Convert.ToInt32(dateTime.Substring(12, 4));
                        var month = Convert.ToInt32(dateTime.Substring(17, 2));
                        var day = Convert.ToInt32(dateTime.Substring(20, 2));
                        var hour = Convert.ToInt32(dateTime.Substring(35, 2));
                        var minute = Convert.ToInt32(dateTime.Substring(38, 2));
                        var second = Convert.ToInt32(dateTime.Substring(41, 2));
                        // A non-numeric field, or an out-of-range value such as month 13, throws
                        // here or in the conversions above.
                        DateTime dt = new DateTime(year, month, day, hour, minute, second);
                        builder.AppendFormat(string.Format(R.ActivitySetSystemTime, dt.ToString()));
                    }
                    else
                    {
                        builder.AppendFormat(R.ActivitySetSystemTimeAction);
                    }
                }
                catch (Exception){}
            }
        }

        #endregion
    }
}
