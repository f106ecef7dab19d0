/*
 * Declares the services action. Its attributes set its resources, help entry and tag, make the
 * start activity the default, and map a servicename parameter onto service. The class supplies an
 * empty passphrase, the service errors its activities can raise and the order of its eight
 * activities.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.SystemPlugin.Activities.Services;
using BelveNex.Plugins.SystemPlugin.Actions.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [ActionMetadata(ResourceClass = typeof(R), HelpId = 1005000, TitleResource = "ActionTitleServices", DescriptionResource = "ActionDescriptionServices1", KeywordsResource = "KeywordsServices", LicenseId = "A99966B4-45B0-4C72-AC1B-EADC4C9E4183")]
    [Action(Tag = "amservices", DefaultActivity = typeof(StartActivity))]
    [ParameterMap(From = "servicename", To = "service")]
    public class ServicesAction : ActionInfo
    {
        /// <summary>
        /// The override returns an empty passphrase for this action in place of the base value.
        /// </summary>
        public override string CryptPassphrase
        {
            get
            {
                return string.Empty;
            }
        }

        public override void DeclareExceptions(IList<BelveNexException> exceptions)
        {
            // Base exceptions come first. Each ServicesError value that follows is paired with its
            // own resource message. Together they cover missing or disabled services, failed
            // start, stop, pause, resume and removal, access, time-outs, Win API and status
            // errors, service manager and service handles, remote use, installation, and invalid
            // install settings.
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActivityException(ServicesError.ServiceNotFound, R.ErrorServiceNotFound));
            exceptions.Add(new ActivityException(ServicesError.CannotStart, R.ErrorCannotStart));
            exceptions.Add(new ActivityException(ServicesError.CannotStop, R.ErrorCannotStop));
            exceptions.Add(new ActivityException(ServicesError.CannotPause, R.ErrorCannotPause));
            exceptions.Add(new ActivityException(ServicesError.CannotResume, R.ErrorCannotResume));
            exceptions.Add(new ActivityException(ServicesError.CannotRemove, R.ErrorCannotRemove));
            exceptions.Add(new ActivityException(ServicesError.AccessDenied, R.ErrorAccessDenied));
            exceptions.Add(new ActivityException(ServicesError.DuplicateServiceName, R.ErrorDuplicateServiceName));
            exceptions.Add(new ActivityException(ServicesError.ServiceExists, R.ErrorServiceExists));
            exceptions.Add(new ActivityException(ServicesError.ServiceDisabled, R.ErrorServiceDisabled));
            exceptions.Add(new ActivityException(ServicesError.TimedOut, R.ErrorTimedOut));
            exceptions.Add(new ActivityException(ServicesError.WinApiError, R.ErrorWinApiError));
            exceptions.Add(new ActivityException(ServicesError.StatusQueryFailed, R.ErrorStatusQueryFailed));
            exceptions.Add(new ActivityException(ServicesError.CannotOpenScm, R.ErrorCannotOpenScm));
            exceptions.Add(new ActivityException(ServicesError.CannotOpenService, R.ErrorCannotOpenService));
            exceptions.Add(new ActivityException(ServicesError.CannotRemote, R.ErrorCannotRemote));
            exceptions.Add(new ActivityException(ServicesError.CannotInstall, R.ErrorCannotInstall));
            exceptions.Add(new ActivityException(ServicesError.InvalidServiceAccount, R.ErrorServiceAccountInvalid));
            exceptions.Add(new ActivityException(ServicesError.InvalidServiceType, R.ErrorServiceTypeInvalid));
            exceptions.Add(new ActivityException(ServicesError.InvalidRunType, R.ErrorServiceRunTypeInvalid));
            exceptions.Add(new ActivityException(ServicesError.InvalidErrorSeverityType, R.ErrorServiceErrorSeverityInvalid));
        }

        protected override Type[] GetActivityOrder()
        {
            // Start leads the list as the default activity. The other state changes follow, then
            // the state and list queries, then install and uninstall.
            return new Type[]
      {
        typeof (StartActivity),
        typeof (StopActivity),
        typeof (PauseActivity),
        typeof (ResumeActivity),
        typeof (StateActivity),
        typeof (ListActivity),
        typeof (InstallActivity),
        typeof (UninstallActivity)
      };
        }
    }
}
