/*
 * Registers the clipboard clear activity under ClipboardAction with id clear and legacy tag
 * amclipboardclear. Every step is described by one fixed resource string, whatever its parameters.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Clipboard
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelClipboardClear", TitleResource = "ActivityTitleClipboardClear", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsClipboardClear", HelpId = 1001401)]
    [Activity(Id = "clear", BelongsTo = typeof(ClipboardAction))]
    [LegacyActivity(ActionTag = "amclipboardclear")]
    public class ClearActivity : ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            return R.ActivitySDClipboardClear;
        }
    }
}
