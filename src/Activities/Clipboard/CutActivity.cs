/*
 * Registers the clipboard cut activity under ClipboardAction with id cut and legacy tag
 * amclipboardcut. Every step is described by one fixed resource string, whatever its parameters.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardCut", TitleResource = "ActivityTitleClipboardCut", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardCut", HelpId = 1001403)]
    [Activity(Id = "cut", BelongsTo = typeof(ClipboardAction))]
    [LegacyActivity(ActionTag = "amclipboardcut")]
    public class CutActivity : ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            return R.ActivitySDClipboardCut;
        }
    }
}
