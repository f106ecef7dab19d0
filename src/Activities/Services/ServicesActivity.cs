using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    /// <summary>
    /// Base of the service activities: each describes its step as one sentence, followed by the
    /// computer when the step works on a remote one.
    /// </summary>
    public abstract class ServicesActivity : ActivityInfo
    {
        protected static void Describe(DescribeStepArgs args, string format, params object[] values)
        {
            ServicesBinder binder = (ServicesBinder)args.Binder;
            args.Builder.Append(string.Format(format, values));
            if (binder.UseRemote)
                args.Builder.Append(string.Format(R.ActivitySDServiceOnMachine, binder.RemoteMachine));
        }
    }
}
