/*
 * Binds a display-settings step to five string properties: device, colour depth, refresh rate,
 * width and height. Load fills each one from the parameter set, or from the current DisplayClient
 * reading when the key is absent. Save writes all five back. The R-prefixed getters turn the texts
 * into what the controller needs, and the numeric ones go through GetInt with their parameter key.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.Computer
{
    using BelveNex.Plugins;
    using BelveNex.Plugins.SystemPlugin.Display;
    using Utilities;

    public class DisplayBinder : GenericBinder
    {
        #region private members

        //Display name to configure
        private const string PDevice = "Display";

        //The bits per pixel of color of the Display to use
        private const string PDepth = "Colors";

        //The image refresh rate of the Display to use
        private const string PFrequency = "Frequency";

        //The Width of the Display to use
        private const string PWidth = "Width";

        //The Height of the Display to use
        private const string PHeight = "Height";

        private string _Device;
        private string _Depth;
        private string _Frequency;
        private string _Width;
        private string _Height;

        #endregion private members

        #region properties

        public string Device
        {
            get { return _Device; }
            set
            {
                _Device = value;
                RaisePropertyChanged("Device");
            }
        }

        public string Depth
        {
            get { return _Depth; }
            set
            {
                _Depth = value;
                RaisePropertyChanged("Depth");
            }
        }

        public string Frequency
        {
            get { return _Frequency; }
            set
            {
                _Frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        public string Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                RaisePropertyChanged("Width");
            }
        }

        public string Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                RaisePropertyChanged("Height");
            }
        }

        //Helper properties for controller execution
        public string RDevice
        {
            get
            {
                // Only the device name is checked here for null or empty. The four numeric values
                // rely on GetInt, which is given the key so it can report which parameter failed.
                if (string.IsNullOrEmpty(Device)) throw new MissingRequiredParameterException(PDevice);
                return Device;
            }
        }

        public int RDepth
        {
            get { return GetInt(PDepth, Depth); }
        }

        public int RFrequency
        {
            get { return GetInt(PFrequency, Frequency); }
        }

        public int RWidth
        {
            get { return GetInt(PWidth, Width); }
        }

        public int RHeight
        {
            get { return GetInt(PHeight, Height); }
        }

        #endregion properties

        #region public methods

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // The second argument comes from DisplayClient, so a step without these keys opens
            // showing the current display settings rather than blanks.
            Depth = p.GetString(PDepth, DisplayClient.bit());
            Device = p.GetString(PDevice, DisplayClient.Device());
            Frequency = p.GetString(PFrequency, DisplayClient.Frequency());
            Width = p.GetString(PWidth, DisplayClient.Width());
            Height = p.GetString(PHeight, DisplayClient.Height());

        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            // All five keys are written every time, even when a value equals the DisplayClient
            // reading it came from.
            p.Set(PDepth, Depth);
            p.Set(PDevice, Device);
            p.Set(PFrequency, Frequency);
            p.Set(PWidth, Width);
            p.Set(PHeight, Height);
        }

        #endregion public methods
    }
}
