/*
 * Declares the registry action, tagged "amregistry" with CreateKeyActivity as the default. It
 * offers nine activities: create, delete and rename for both keys and values, plus reading,
 * getting and looping over values. DeclareExceptions adds eleven registry error codes, each tied
 * to the resource message of the same name in R.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins;
using BelveNex.Plugins.SystemPlugin.Activities.Registry;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Activities;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    [Action(
	Tag = "amregistry",
	DefaultActivity = typeof(BelveNex.Plugins.SystemPlugin.Activities.Registry.CreateKeyActivity)
	)]
    [ActionMetadata(
        ResourceClass = typeof(R),
        HelpId = 1004600,
        TitleResource = "ActionTitleRegistry",
        DescriptionResource = "ActionDescriptionRegistry1",
        KeywordsResource = "KeywordsRegistry",
		LicenseId = "D1303F81-B98D-44A6-93CB-C93D32189A04"
        )]
    public class RegistryAction : ActionInfo
    {
        /// <summary>
        /// The two generic exceptions come first, followed by one ActivityException per
        /// RegistryError value used here. A new error code is declared only once it has its own
        /// line here with a matching R entry.
        /// </summary>
        public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
        {
            base.DeclareExceptions(exceptions);
            exceptions.Add(new ActionNotSupportedException());
            exceptions.Add(new MissingRequiredParameterException());
            exceptions.Add(new ActivityException(RegistryError.KeyNotCreated, R.KeyNotCreated));
            exceptions.Add(new ActivityException(RegistryError.KeyNotDeleted, R.KeyNotDeleted));
            exceptions.Add(new ActivityException(RegistryError.KeyNotOpened, R.KeyNotOpened));
            exceptions.Add(new ActivityException(RegistryError.KeyNotRenamed, R.KeyNotRenamed));
            exceptions.Add(new ActivityException(RegistryError.ValueNotOpened, R.ValueNotOpened));
            exceptions.Add(new ActivityException(RegistryError.ValueNotReaded, R.ValueNotReaded));
            exceptions.Add(new ActivityException(RegistryError.ValueNotRenamed, R.ValueNotRenamed));
            exceptions.Add(new ActivityException(RegistryError.ValueNotWritten, R.ValueNotWritten));
            exceptions.Add(new ActivityException(RegistryError.NoRootKey, R.NoRootKey));
            exceptions.Add(new ActivityException(RegistryError.NotDeleteRootKey, R.NotDeleteRootKey));
            exceptions.Add(new ActivityException(RegistryError.DataNotInt, R.DataNotInt));
		}

        /// <summary>
        /// Activities on keys come first. ReadValueActivity, GetValueActivity and
        /// LoopValuesActivity sit between the key activities and the create, delete and rename
        /// activities for values.
        /// </summary>
        protected override Type[] GetActivityOrder()
		{
				return new Type[]
					{
						typeof(CreateKeyActivity),
						typeof(DeleteKeyActivity),
						typeof(RenameKeyActivity),
						typeof(ReadValueActivity),
                        typeof(GetValueActivity),
                        typeof(LoopValuesActivity),
						typeof (CreateValueActivity),
						typeof (DeleteValueActivity),
						typeof (RenameValueActivity),
					};
		}
	}
}
