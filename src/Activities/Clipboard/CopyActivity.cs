/*
 * Registers the clipboard copy activity under ClipboardAction with id copy and legacy tag
 * amclipboardcopy. Every step is described by one fixed resource string, whatever its parameters.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardCopy", TitleResource = "ActivityTitleClipboardCopy", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardCopy", HelpId = 1001402)]
    [Activity(Id = "copy", BelongsTo = typeof(ClipboardAction))]
    [LegacyActivity(ActionTag = "amclipboardcopy")]
    public class CopyActivity : ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            return R.ActivitySDClipboardCopy;
        }
    }
}
