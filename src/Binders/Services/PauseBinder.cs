
/*
 * Adds no settings of its own, so loading and saving pass straight to the base binder.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public class PauseBinder : ServicesBinder
    {
        public override void Load(AmlParam p, IContext context)
        {
			base.Load(p, context);
        }

        public override void Save(AmlParam p, IContext context)
        {
			base.Save(p, context);
        }
    }
}
