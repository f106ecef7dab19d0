/*
 * Registers the clipboard set activity under ClipboardAction, with VALUE as its default attribute
 * and SetBinder as its binder. Its step text is a resource message filled with the binder's
 * Message.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Clipboard;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardSet", TitleResource = "ActivityTitleClipboardSet", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardSet", HelpId = 1001406)]
    [Activity(Id = "set", BelongsTo = typeof(ClipboardAction), DefaultAttribute = "VALUE", BinderType = typeof(SetBinder))]
    [LegacyActivity(ActionTag = "amclipboardset")]
    public class SetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // The cast relies on the binder being the SetBinder named as BinderType in the
            // Activity attribute, and any other binder throws InvalidCastException.
            SetBinder setBinder = (SetBinder)args.Binder;
            builder.Append(string.Format(R.ActivitySDClipboardSet, setBinder.Message));
        }
    }
}
