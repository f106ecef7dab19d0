/*
 * Registers the clipboard get activity under ClipboardAction, bound through GetBinder. Its step
 * text is a resource message filled with the binder's result variable.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Clipboard;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardGet", TitleResource = "ActivityTitleClipboardGet", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardGet", HelpId = 1001404)]
    [Activity(Id = "get", BelongsTo = typeof(ClipboardAction), BinderType = typeof(GetBinder))]
    [LegacyActivity(ActionTag = "amclipboardget")]
    public class GetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // The cast relies on the binder being the GetBinder named as BinderType in the
            // Activity attribute, and any other binder throws InvalidCastException.
            GetBinder getBinder = (GetBinder)args.Binder;
            builder.AppendFormat(string.Format(R.ActivitySDClipboardGet, getBinder.ResultVariable));
        }
    }
}
