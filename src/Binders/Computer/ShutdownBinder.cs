/*
 * Binds a shutdown step's parameters to bindable properties and back. It has the same key layout
 * as the restart binder. Load always sets the delay (default "5") and unit (default seconds). The
 * "computer" key alone selects the Remote scope, and prompt, delay, unit and message matter only
 * for a prompted remote shutdown. Save writes keys in the same nesting and leaves out values equal
 * to Load's fallbacks. RRemoteMachine rejects a missing computer name, and RTime converts the
 * delay to an int for the controller.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using Actions;
    using BelveNex.Plugins;
    using BelveNex.Utilities;
    using System;
    public class ShutdownBinder : GenericBinder
    {
        #region private members

        //If as Remote Machine Shutdown, the name of the computer
        private const string PRemoteMachine = "computer";
        //Whether the Shutdown Should, by prompt
        private const string PIsPrompt = "prompt";
        //The amount of time that happens between cancel and shutdown
        private const string PTime = "delay";
        /// <summary>
        /// Key for the unit of the delay. It is written only when the unit is not seconds.
        /// </summary>
        private const string PMeasure = "measure";
        //The default measure to be used to shutdown the operating System.
        public const Measure Default_Measure = Measure.Seconds; 
        //The Message that will be shown when the user is prompted to shutdown the machine
        private const string PMessage = "message";
        //WHether or not to Force the Shutdown
        private const string PIsForce = "Force";

        /// <summary>
        /// Becomes Remote only when Load finds "computer". Otherwise it keeps its current value.
        /// </summary>
        private MachineScopes _MachineScopes;
        private String _RemoteMachine;
        private Boolean _IsPrompt;
        private String _Time;
        private Measure _Measure;
        private String _Message;
        private Boolean _IsForce;

        #endregion private members

        #region properties
        public MachineScopes MachineScopes
        {
            get { return _MachineScopes; }
            set
            {
                _MachineScopes = value;
                RaisePropertyChanged("MachineScopes");
            }
        }

        public String RemoteMachine
        {
            get { return _RemoteMachine; }
            set
            {
                _RemoteMachine = value;
                RaisePropertyChanged("RemoteMachine");
            }
        }


        public Boolean IsPrompt
        {
            get { return _IsPrompt; }
            set
            {
                _IsPrompt = value;
                RaisePropertyChanged("IsPrompt");
            }
        }

        public String Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                RaisePropertyChanged("Time");
            }
        }

        public Measure Measure
        {
            get { return _Measure; }
            set
            {
                _Measure = value;
                RaisePropertyChanged("Measure");
            }
        }

        public String Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                RaisePropertyChanged("Message");
            }
        }

        public Boolean IsForce
        {
            get { return _IsForce; }
            set
            {
                _IsForce = value;
                RaisePropertyChanged("IsForce");
            }
        }

        //Helper properties for controller execution
        public String RRemoteMachine
        {
            get
            {
                // Null or empty both throw, and the error names the "computer" key.
                if (String.IsNullOrEmpty(RemoteMachine))
                    throw new MissingRequiredParameterException(PRemoteMachine);
                return RemoteMachine;
            }
        }
    
        public int RTime
        {
            get { return GetInt(PTime, Time); }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // Read up front, so both values are set even for a local shutdown.
            Time = p.GetString(PTime, "5");
            Measure = p.GetEnum<Actions.Measure>(PMeasure, BelveNex.Plugins.SystemPlugin.Actions.Measure.Seconds);

            // Without "computer" the step is treated as local, and the prompt, message and remote
            // delay keys are not read.
            if (p.Has(PRemoteMachine))
            {
                MachineScopes = MachineScopes.Remote;

                // On a fresh binder RemoteMachine is null, so an empty value is possible here.
                // RRemoteMachine catches it later.
                RemoteMachine = p.GetString(PRemoteMachine, RemoteMachine);
                if (p.Has(PIsPrompt))
                {
                    IsPrompt = true;

                    if (!Time.Equals("5"))
                    {
                        Time = p.GetString(PTime, "5");
                    }

                    if (Measure != Actions.Measure.Seconds)
                    {
                        Measure = p.GetEnum<Actions.Measure>(PMeasure, BelveNex.Plugins.SystemPlugin.Actions.Measure.Seconds);
                    }

                    // The message is only loaded for a prompted remote shutdown.
                    if (p.Has(PMessage))
                    {
                        Message = p.GetString(PMessage);
                    }
                }
            }
            else
            {
                //Local
            }

            // The value of "Force" is not read, only whether the key exists.
            if (p.Has(PIsForce))
            {
                IsForce = true;
            }

        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            //Save Remote Shutdown
            if (MachineScopes == MachineScopes.Remote)
            {
                p.Set(PRemoteMachine, RemoteMachine);
                if (IsPrompt)
                {
                    p.Set(PIsPrompt, "yes");

                    // Requires a non-null Time, which Load guarantees. A delay of "5" is not
                    // written because Load restores it.
                    if (!Time.Equals("5"))
                    {
                        p.Set(PTime, Time);
                    }

                    if (Measure != Actions.Measure.Seconds)
                    {
                        p.Set(PMeasure, Measure);
                    }

                    // Only a non-empty message is saved.
                    if (!String.IsNullOrEmpty(Message))
                    {
                        p.Set(PMessage, Message);
                    }
                }
            }

            // Writes lowercase "yes"; Load tests only the key's presence.
            if (IsForce) p.Set(PIsForce, "yes");
        }

        #endregion public methods
    }
}
