/*
 * Binds the one option of a log-off step, whether to force it. Load sets IsForce when the "Force"
 * key exists, whatever its value. Save writes "yes" only when IsForce is true.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using BelveNex.Plugins;

    public class LogOffBinder : GenericBinder
    {
        #region private members

        //Whether or not to Force the LogOff
        private const string PIsForce = "Force";

        private bool _IsForce;

        #endregion private members

        #region properties

        public bool IsForce
        {
            get { return _IsForce; }
            set
            {
                _IsForce = value;
                RaisePropertyChanged("IsForce");
            }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            if (p.Has(PIsForce))
            {
                IsForce = true;
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            if (IsForce) p.Set(PIsForce, "yes");
        }

        #endregion public methods
    }
}
