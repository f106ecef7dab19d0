
/*
 * Adds a result variable name to the base binder's settings, read from and written to the AmlParam
 * under RESULTVARIABLE after the base fields. The setter raises a change notification so bound
 * views refresh.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public class StateBinder : ServicesBinder
    {
		public const string PResultVariable = "RESULTVARIABLE";
        string _ResultVariable;
        public string ResultVariable
        {
            get { return this._ResultVariable; }
            set
            {
                this._ResultVariable = value;
                RaisePropertyChanged("ResultVariable");
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
			base.Load(p, context);
            // Unlike the other reads here, the current value is passed as the second argument to
            // GetString.
            ResultVariable = p.GetString(PResultVariable, ResultVariable);
        }

        public override void Save(AmlParam p, IContext context)
        {
			base.Save(p, context);
            p.Set(PResultVariable, ResultVariable);
        }
    }
}
