/*
 * Holds the single "VALUE" parameter of a clipboard-set step as a bindable Message property. Load
 * reads it, Save writes it back, and RMessage gives the controller the text or fails when it is
 * missing.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Clipboard
{
    using System;
    using Utilities;

    public class SetBinder : GenericBinder
    {
        private string _Message;

        #region properties

        public String Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// An empty string counts as missing here, the same as null, and the error names the key
        /// "VALUE" that Load reads from.
        /// </summary>
        public String RMessage
        {
            get
            {
                if (String.IsNullOrEmpty(Message))
                    throw new MissingRequiredParameterException("VALUE");
                return Message;
            }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            Message = p.GetString("VALUE");
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set("VALUE", Message);
        }

        #endregion public methods
    }
}
