/*
 * Declares the WMI action, tagged "amwmi", with WMIQueryActivity as its only activity and its
 * default, and with two exception types added to the base set.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins;
using BelveNex.Plugins.SystemPlugin.Activities.WMI;
using BelveNex.Resources.Plugins.SystemPlugin;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
        /// <summary>
        /// The only action among these whose metadata sets LicenseNeeded, here to
        /// LicenseType.Professional.
        /// </summary>
        [ActionMetadata(
            ResourceClass = typeof(R),
            HelpId = 1006700,
            TitleResource = "ActionTitleWMI",
            DescriptionResource = "ActionDescriptionWMI1",
            KeywordsResource = "KeywordsWMI",
            LicenseId = "F3AADDE7-4C78-4F01-84B6-8BAB11B3CDAF",
            LicenseNeeded = LicenseType.Professional
            )]
        [Action(
    Tag = "amwmi",
    DefaultActivity = typeof(BelveNex.Plugins.SystemPlugin.Activities.WMI.WMIQueryActivity)
    )]
        public class WMIAction : ActionInfo
        {
            /// <summary>
            /// The base declarations run first, so the two added types follow them in the list.
            /// </summary>
            public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
            {
                base.DeclareExceptions(exceptions);
                exceptions.Add(new ActionNotSupportedException());
                exceptions.Add(new MissingRequiredParameterException());
            }

            protected override Type[] GetActivityOrder()
            {
                // A single entry, matching the default activity in the Action attribute.
                return new Type[]
                    {
                        typeof(WMIQueryActivity),
                    };
            }
        }
}
