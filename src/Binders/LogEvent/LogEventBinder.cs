/*
 * Binds a log-event step, a message and an event log type, to the "Message" and "Type" entries of
 * an AmlParam.
 */
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.LogEvent
{
    public class LogEventBinder
        : GenericBinder
    {
        private string _Message;
        public string Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                RaisePropertyChanged("Message");
            }
        }

        private EventLogType _EventLogType;
        public EventLogType EventLogType
        {
            get { return _EventLogType; }
            set
            {
                _EventLogType = value;
                RaisePropertyChanged("EventLogType");
            }
        }

        /// <summary>
        /// Validated read of Message that throws MissingRequiredParameterException for a null or
        /// empty message.
        /// </summary>
        public string RMessage
        {
            get
            {
                if (string.IsNullOrEmpty(Message))
                    throw new MissingRequiredParameterException("Message");

                return Message;
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            Message = p.GetString("Message");

            // With no Type entry the level is Information. With one, only the exact,
            // case-sensitive text "warning" gives Warning, and any other text gives Error.
            if (!p.Has("Type"))
                EventLogType = EventLogType.Information;

            if (p.Has("Type"))
            {
                if (p.GetString("Type").Equals("warning"))
                    EventLogType = EventLogType.Warning;
                else
                    EventLogType = EventLogType.Error;
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set("Message", Message);

            // Information writes no Type entry, which Load reads back as Information. Warning and
            // Error write text that Load maps back to the same level.
            if (EventLogType == EventLogType.Warning)
                p.Set("Type", "warning");

            if (EventLogType == EventLogType.Error)
                p.Set("Type", "error");
        }
    }
}
