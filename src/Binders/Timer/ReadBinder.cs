/*
 * Binds a timer-read step's result variable and time unit to the editor. Load reads both from the
 * step parameters under TimerAction keys and Save writes them back under the same keys, each after
 * the base class. Every setter raises a change notification named after its property.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Run;

namespace BelveNex.Plugins.SystemPlugin.Binders.Timer
{
    /// <summary>
    /// Holds the variable that receives the timer's elapsed time and the unit it is given in.
    /// </summary>
    public class ReadBinder : GenericBinder
    {
        private string _ResultVariable;
        public string ResultVariable
        {
            get { return _ResultVariable; }
            set
            {
                _ResultVariable = value;
                // The name passed must equal the property name for bound listeners to update.
                RaisePropertyChanged("ResultVariable");
            }
        }

        private TimeScaleType _Scale;
        public TimeScaleType Scale
        {
            get { return _Scale; }
            set
            {
                _Scale = value;
                // The name passed must equal the property name for bound listeners to update.
                RaisePropertyChanged("Scale");
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            ResultVariable = p.GetString(TimerAction.ParamResultVariable);
            // Scale is read with the same false argument that Save passes when writing it.
            Scale = p.GetEnum<TimeScaleType>(TimerAction.ParamScale, false);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(TimerAction.ParamResultVariable, ResultVariable);
            // Both values go under the keys Load reads, so a saved step loads back unchanged.
            p.Set(TimerAction.ParamScale, Scale, false);
        }
    }
}
