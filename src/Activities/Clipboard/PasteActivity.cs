/*
 * Registers the clipboard paste activity under ClipboardAction with id paste and legacy tag
 * amclipboardpaste. Every step is described by one fixed resource string, whatever its parameters.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardPaste", TitleResource = "ActivityTitleClipboardPaste", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardPaste", HelpId = 1001405)]
    [Activity(Id = "paste", BelongsTo = typeof(ClipboardAction))]
    [LegacyActivity(ActionTag = "amclipboardpaste")]
    public class PasteActivity : ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            return R.ActivitySDClipboardPaste;
        }
    }
}
