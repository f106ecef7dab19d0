/*
 * Maps a hibernate step's parameters to bindable properties and back. Load sets defaults first: a
 * 30-unit delay in seconds, and the current time as the wake time. It then overrides them from
 * whichever keys are present. TimePickerType records whether the wake-up is a delay ("wakedelay"
 * with an optional "measure") or a clock time ("waketime" as HHMMSS, with an optional
 * "ignorewhenlate"). Save writes only the keys for the chosen form, and only when IsWakeUp is set.
 * It leaves out values that equal Load's defaults. RTime gives the controller the delay as an int.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using System;
    using BelveNex.Plugins;
    using BelveNex.Utilities;
    using Actions;

    /// <summary>
    /// Binder to Hibernate
    /// </summary>
    public class HibernateBinder : GenericBinder
    {
        #region private members

        //The number of seconds until the computer is woken            
        private const string PTime = "wakedelay";
        /// <summary>
        /// Key for the unit of the delay. It is only written when the unit is not seconds.
        /// </summary>
        private const string PMeasure = "measure";
        //The default measure to be used to suspend the computer.
        public const Measure Default_Measure = Measure.Seconds;
        //The time (HHMMSS) that the computer should be woken at.
        private const string PExpressionValue = "waketime";
        //Whether the step should be skipped if it's late
        private const string PIsStepIgnore = "ignorewhenlate";
        //Whether or not to Force the hibernate
        private const string PIsForce = "Force";

        /// <summary>
        /// True when the step carries either wake key. Save writes no wake keys at all while this
        /// is false.
        /// </summary>
        private bool _IsWakeUp;
        /// <summary>
        /// Delay or Time. It decides which of the two wake forms Save writes.
        /// </summary>
        private TimePickerType _TimePickerType;
        private String _Time;
        private Measure _Measure;
        private String _ExpressionValue;
        private DateTime? _ExpressionValueTime;
        private Boolean _IsStepIgnore;
        private Boolean _IsForce;

        #endregion private members

        #region properties

        public bool IsWakeUp
        {
            get { return _IsWakeUp; }
            set
            {
                _IsWakeUp = value;
                RaisePropertyChanged("IsWakeUp");
            }
        }

        public TimePickerType TimePickerType
        {
            get { return _TimePickerType; }
            set
            {
                _TimePickerType = value;
                RaisePropertyChanged("TimePickerType");
            }
        }

        public String Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                RaisePropertyChanged("Time");
            }
        }

        public Measure Measure
        {
            get { return _Measure; }
            set
            {
                _Measure = value;
                RaisePropertyChanged("Measure");
            }
        }

        public String ExpressionValue
        {
            get { return _ExpressionValue; }
            set
            {
                _ExpressionValue = value;
                RaisePropertyChanged("ExpressionValue");
            }
        }

        public DateTime? ExpressionValueTime
        {
            get { return _ExpressionValueTime; }
            set
            {
                _ExpressionValueTime = value;
                RaisePropertyChanged("ExpressionValueTime");
            }
        }

        public Boolean IsStepIgnore
        {
            get { return _IsStepIgnore; }
            set
            {
                _IsStepIgnore = value;
                RaisePropertyChanged("IsStepIgnore");
            }
        }

        public Boolean IsForce
        {
            get { return _IsForce; }
            set
            {
                _IsForce = value;
                RaisePropertyChanged("IsForce");
            }
        }

        //Helper properties for controller execution
        public int RTime
        {
            get { return GetInt(PTime, Time); }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // These defaults are set before any key checks, so the editor always has a delay, a
            // unit and a wake time to show, even for a step without a wake-up.
            Time = p.GetString(PTime, "30");
            Measure = p.GetEnum<Actions.Measure>(PMeasure, BelveNex.Plugins.SystemPlugin.Actions.Measure.Seconds);
            // Save reads ExpressionValueTime.Value when the Time picker is chosen. Starting it at
            // now keeps it non-null.
            ExpressionValueTime = DateTime.Now;

            if (p.Has(PTime) || p.Has(PExpressionValue))
            {
                IsWakeUp = true;
            }

            if (p.Has(PTime))
            {
                TimePickerType = TimePickerType.Delay;
                Time = p.GetString(PTime, "30");

                if (Measure != Actions.Measure.Seconds)
                    Measure = p.GetEnum<Actions.Measure>(PMeasure, BelveNex.Plugins.SystemPlugin.Actions.Measure.Seconds);
            }

            // This block runs after the delay block. When both keys are present, TimePickerType
            // ends up as Time.
            if (p.Has(PExpressionValue))
            {
                TimePickerType = TimePickerType.Time;
                // The value must have at least six characters, or Substring throws. Each two-digit
                // pair must also be a valid hour, minute or second, or the DateTime constructor
                // throws.
                var result = p.GetString(PExpressionValue); //example 133830
                var nowDate = DateTime.Now;
                var hour = Convert.ToInt32(result.Substring(0, 2));
                var minute = Convert.ToInt32(result.Substring(2, 2));
                var second = Convert.ToInt32(result.Substring(4, 2));
                // Example: "133830" gives hour 13, minute 38, second 30 on today's date. Only the
                // time of day matters, because Save writes back just HHMMSS.
                var myTime = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, hour, minute, second);
                ExpressionValueTime = myTime;

                // Only the presence of "ignorewhenlate" is tested, and only together with a wake
                // time. With a delay it is not read.
                if (p.Has(PIsStepIgnore))
                {
                    IsStepIgnore = true;
                }
            }

            // Presence of the key alone sets IsForce; its value is never read.
            if (p.Has(PIsForce))
            {
                IsForce = true;
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            if (IsWakeUp)
            {
                if (TimePickerType == TimePickerType.Delay)
                {
                    p.Set(PTime, Time);
                    // Seconds is the unit Load assumes when "measure" is absent, so leaving it out
                    // still gives the same unit on the next Load.
                    if (Measure != Actions.Measure.Seconds)
                        p.Set(PMeasure, Measure);
                }
                if (TimePickerType == TimePickerType.Time)
                {
                    // Each part is padded to two digits. For example, 9:05:07 becomes "090507",
                    // the HHMMSS form Load parses.
                    p.Set(PExpressionValue, ExpressionValueTime.Value.Hour.ToString("D2") + ExpressionValueTime.Value.Minute.ToString("D2") + ExpressionValueTime.Value.Second.ToString("D2"));
                    if (IsStepIgnore)
                    {
                        p.Set(PIsStepIgnore, "YES");
                    }
                }
            }

            // Written as "YES", though Load only checks whether the key exists.
            if (IsForce) p.Set(PIsForce, "YES");
        }

        #endregion public methods
    }
}
