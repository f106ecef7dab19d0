/*
 * Declares the environment variables action. Its attributes set its resources, help entry and tag,
 * and make the get activity the default. The class lists the errors its activities can raise and
 * the order of its five activities.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables;
using BelveNex.Plugins.SystemPlugin.Actions.EnvironmentVariables;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [ActionMetadata(ResourceClass = typeof(R), HelpId = 1002300, TitleResource = "ActionTitleEnvironmentVariables", DescriptionResource = "ActionDescriptionEnvironmentVariables1", KeywordsResource = "KeywordsEnvVars", LicenseId = "0F6FDA9D-A574-4705-B482-9BE252B419FB")]
    [Action(Tag = "amenvvars", DefaultActivity = typeof(GetActivity))]
    public class EnvironmentVariablesAction : ActionInfo
    {
        public override void DeclareExceptions(IList<BelveNexException> exceptions)
        {
            // Base exceptions go in first, so the four environment-variable errors follow them,
            // each paired with its own resource message.
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActivityException(EnvironmentVariablesError.EnvironmentError, R.ErrorEnvironmentError));
            exceptions.Add(new ActivityException(EnvironmentVariablesError.EnvironmentVariableExists, R.ErrorEnvironmentVariableExists));
            exceptions.Add(new ActivityException(EnvironmentVariablesError.EnvironmentVariableNotFound, R.ErrorEnvironmentVariableNotFound));
            exceptions.Add(new ActivityException(EnvironmentVariablesError.InvalidScope, R.ErrorEnvironmentVariableInvalidScope));
        }

        protected override Type[] GetActivityOrder()
        {
            // Get leads the list, the same activity that is named as DefaultActivity.
            return new Type[]
      {
        typeof (GetActivity),
        typeof (SetActivity),
        typeof (AppendActivity),
        typeof (DeleteActivity),
        typeof (ListActivity)
      };
        }
    }
}
