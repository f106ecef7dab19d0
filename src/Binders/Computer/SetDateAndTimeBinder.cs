/*
 * Binds a set-date-and-time step that takes its time either from a time server ("SERVER", with
 * "PORT") or from a given value ("SETTIME"). Load first fills all three properties with their
 * fallbacks ("time.nrc.ca" and "123" for server and port). It then picks the mode from whichever
 * key is present. Save writes only the keys of the chosen mode, leaving out the default port.
 * RTimeServer and RPort check and convert the server values for the controller.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using System;
    using BelveNex.Plugins;
    using Utilities;
    using BelveNex.Plugins.SystemPlugin.Actions;

    /// <summary>
    /// Binder to Set Date And Time
    /// </summary>
    public class SetDateAndTimeBinder : GenericBinder
    {
        #region private members
        //Time server to query
        private const string PTimeServer = "SERVER";
        //The time server port
        private const string PPort = "PORT";
        //The time
        private const string PSETTime = "SETTIME";

        /// <summary>
        /// Server or SystemTime. Save writes nothing when neither key was loaded and this keeps its
        /// initial value.
        /// </summary>
        private SetDateAndTimeType _SetDateAndTimeType;
        private Boolean _IsServer;
        private String _TimeServer;
        private String _Port;
        private String _ExpressionValue;
        #endregion private members

        #region properties

        public SetDateAndTimeType SetDateAndTimeType
        {
            get { return _SetDateAndTimeType; }
            set
            {
                _SetDateAndTimeType = value;
                RaisePropertyChanged("SetDateAndTimeType");
            }
        }

        public Boolean IsServer
        {
            get { return _IsServer; }
            set
            {
                _IsServer = value;
                RaisePropertyChanged("IsServer");
            }
        }

        public String TimeServer
        {
            get { return _TimeServer; }
            set
            {
                _TimeServer = value;
                RaisePropertyChanged("TimeServer");
            }
        }

        public String Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                RaisePropertyChanged("Port");
            }
        }

        public string ExpressionValue
        {
            get { return _ExpressionValue; }
            set
            {
                _ExpressionValue = value;
                RaisePropertyChanged("ExpressionValue");
            }
        }

        //Helper properties for controller execution
        public string RTimeServer
        {
            get
            {
                if (string.IsNullOrEmpty(TimeServer))
                    throw new MissingRequiredParameterException(PTimeServer);
                return TimeServer;
            }
        }

        public int RPort
        {
            get { return GetInt(PPort, Port); }
        }

        #endregion properties

        #region public methods
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            
            // Filled before the mode checks, so switching modes in the editor shows sensible
            // server values even for a SETTIME step.
            TimeServer = p.GetString(PTimeServer, "time.nrc.ca");
            Port = p.GetString(PPort, "123");
            ExpressionValue = p.GetString(PSETTime);

            if (p.Has(PTimeServer))
            {
                IsServer = true;
                SetDateAndTimeType = SetDateAndTimeType.Server;
                TimeServer = p.GetString(PTimeServer, "time.nrc.ca");
                Port = p.GetString(PPort, "123");
            }

            // Checked after the server block, so a step with both keys ends up in SystemTime mode,
            // with IsServer false.
            if (p.Has(PSETTime))
            {
                IsServer = false;
                SetDateAndTimeType = SetDateAndTimeType.SystemTime;
                ExpressionValue = p.GetString(PSETTime);
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            // ExpressionValue is written as it stands, even when null.
            if (SetDateAndTimeType == SetDateAndTimeType.SystemTime)
            {
                p.Set(PSETTime, ExpressionValue);
            }
            
            if (SetDateAndTimeType == SetDateAndTimeType.Server)
            {
                // In Server mode, Load always sets IsServer to true. Clearing it in the editor
                // drops the server keys from the saved step.
                if (IsServer)
                {
                    p.Set(PTimeServer, TimeServer);

                    // Port must not be null, so Load has to run before Save. "123" is left out
                    // because Load falls back to it.
                    if (!Port.Equals("123"))
                    {
                        p.Set(PPort, Port);
                    }
                }
            }
        }
        #endregion public methods
    }
}
