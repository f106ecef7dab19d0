/*
 * Binds a clipboard-read step's result variable to the editor. Load copies the name from the step
 * parameters into ResultVariable, and Save writes it back under the same key. Each does so after
 * the base class has handled its own part.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Clipboard
{
    using System;
    using Actions;

    /// <summary>
    /// Holds the variable that receives the clipboard text, stored under the RESULTVARIABLE key.
    /// </summary>
    public class GetBinder : GenericBinder
    {
        private string _ResultVariable;

        #region properties

        public String ResultVariable
        {
            get { return _ResultVariable; }
            set
            {
                _ResultVariable = value;
                // The string must equal the property name, or listeners bound to ResultVariable
                // are not told of the change.
                RaisePropertyChanged("ResultVariable");
            }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            // The base class loads first, so the assignment below raises its change notification
            // after the common state is in place.
            base.Load(p, context);
            ResultVariable = p.GetString(ClipboardAction.ParamResultVariableName);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            // Save uses the same ClipboardAction key that Load reads, so a saved step loads back
            // with the same variable.
            p.Set(ClipboardAction.ParamResultVariableName, ResultVariable);
        }

        #endregion public methods
    }
}
