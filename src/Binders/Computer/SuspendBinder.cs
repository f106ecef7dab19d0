/*
 * Maps a suspend step's parameters to bindable properties and back, with the same keys as the
 * hibernate binder. Load starts from a 30-unit delay in seconds and the current time. It sets
 * IsWakeUp when either wake key exists and picks the Delay or Time form by TimePickerType. Save
 * writes only the chosen form's keys, and only when IsWakeUp is set. It omits a seconds unit
 * because Load assumes it. RTime gives the delay as an int to the controller.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using System;
    using BelveNex.Plugins;
    using Utilities;
    using Actions;

    /// <summary>
    /// Binder to Suspend
    /// </summary>
    public class SuspendBinder : GenericBinder
    {
        #region private members

        //The number of seconds until the computer is woken            
        private const string PTime = "wakedelay";
        /// <summary>
        /// Key for the delay unit. It is saved only when the unit is not seconds.
        /// </summary>
        private const string PMeasure = "measure";
        //The default measure to be used to suspend the computer.
        public const Measure Default_Measure = Measure.Seconds;
        //The time (HHMMSS) that the computer should be woken at.
        private const string PExpressionValue = "waketime";
        //Whether the step should be skipped if it's late
        private const string PIsStepIgnore = "ignorewhenlate";
        //Whether or not to Force the suspend
        private const string PIsForce = "Force";

        /// <summary>
        /// Gate for all wake keys in Save. False means the saved step has no wake-up.
        /// </summary>
        private bool _IsWakeUp;
        /// <summary>
        /// Delay or Time. Chooses which wake form Save writes.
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

            // Defaults are set first so the editor has a delay, unit and wake time ready even when
            // the step has no wake-up.
            Time = p.GetString(PTime, "30");
            Measure = p.GetEnum<Actions.Measure>(PMeasure, BelveNex.Plugins.SystemPlugin.Actions.Measure.Seconds);
            // Non-null start value, because Save reads ExpressionValueTime.Value in Time mode.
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

            // Runs after the delay block, so with both keys present TimePickerType ends as Time.
            if (p.Has(PExpressionValue))
            {
                TimePickerType = TimePickerType.Time;
                // At least six characters are needed or Substring throws, and out-of-range parts
                // make the DateTime constructor throw.
                var result = p.GetString(PExpressionValue); //example 133830
                var nowDate = DateTime.Now;
                var hour = Convert.ToInt32(result.Substring(0, 2));
                var minute = Convert.ToInt32(result.Substring(2, 2));
                var second = Convert.ToInt32(result.Substring(4, 2));
                // Example: "071500" gives 07:15:00 on today's date. Only the time of day is saved
                // again.
                var myTime = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, hour, minute, second);
                ExpressionValueTime = myTime;

                // "ignorewhenlate" is honoured only alongside a wake time. Only its presence
                // matters.
                if (p.Has(PIsStepIgnore))
                {
                    IsStepIgnore = true;
                }
            }

            // Any value of "Force", even empty, sets IsForce.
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
                    // Seconds is omitted because Load falls back to it, so the unit survives a
                    // round trip.
                    if (Measure != Actions.Measure.Seconds)
                        p.Set(PMeasure, Measure);
                }
                if (TimePickerType == TimePickerType.Time)
                {
                    // Each part is zero-padded to two digits. For example, 23:04:09 becomes
                    // "230409".
                    p.Set(PExpressionValue, ExpressionValueTime.Value.Hour.ToString("D2") + ExpressionValueTime.Value.Minute.ToString("D2") + ExpressionValueTime.Value.Second.ToString("D2"));
                    if (IsStepIgnore)
                    {
                        p.Set(PIsStepIgnore, "YES");
                    }
                }
            }

            // Saved as "YES"; Load only checks that the key exists.
            if (IsForce) p.Set(PIsForce, "YES");
        }

        #endregion public methods
    }
}
