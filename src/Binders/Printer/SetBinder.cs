/*
 * Binds a set-printer step to one printer name stored under the "Printer" key of an AmlParam.
 */
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.Printer
{
    public class SetBinder : GenericBinder
    {
        private string _PrinterName;
        public string PrinterName
        {
            get { return _PrinterName; }
            set
            {
                _PrinterName = value;
                RaisePropertyChanged("PrinterName");
            }
        }

        /// <summary>
        /// Throws MissingRequiredParameterException with the Printer key when the name is null or
        /// empty. A whitespace-only name passes this check, but Save does not write it.
        /// </summary>
        public string RPrinterName
        {
            get
            {
                if (string.IsNullOrEmpty(PrinterName))
                    throw new MissingRequiredParameterException("Printer");

                return PrinterName;
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // Without a Printer entry, PrinterName keeps whatever value it held before Load.
            if (p.Has("Printer"))
            {
                PrinterName = p.GetString("Printer");
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            //To avoid setting an empty printer (which is allowed)
            if (!string.IsNullOrWhiteSpace(PrinterName))
            {
                p.Set("Printer", PrinterName);
            }

        }

    }

}
