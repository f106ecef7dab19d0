
/*
 * Adds a force-stop flag to the base binder's settings, loaded and saved after the base fields,
 * with a change notification on set.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public class StopBinder : ServicesBinder
    {
		/// <summary>
		/// The key text differs from the property name, so saved values live under STOPIFMASTER.
		/// </summary>
		public const string PForceStop = "STOPIFMASTER";
		
		bool _ForceStop;
		public bool ForceStop
		{
			get { return this._ForceStop; }
			set 
			{
				this._ForceStop = value;
				RaisePropertyChanged("ForceStop");
			}
		}

        public override void Load(AmlParam p, IContext context)
        {
			base.Load(p, context);

			ForceStop = p.GetBoolean(PForceStop);
        }

        public override void Save(AmlParam p, IContext context)
        {
			base.Save(p, context);

			p.Set(PForceStop, ForceStop);
        }
    }
}
