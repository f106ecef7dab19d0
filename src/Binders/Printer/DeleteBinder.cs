/*
 * Binds a printer deletion step to a single printer name kept under the "DeleteSpecificPrinter"
 * key of an AmlParam.
 */
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.Printer
{
    public class DeleteBinder : GenericBinder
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
        /// Throws MissingRequiredParameterException naming the DeleteSpecificPrinter key when no
        /// printer name is set, so a step saved without a name fails when the name is read.
        /// </summary>
        public string RPrinterName
        {
            get
            {
                if (string.IsNullOrEmpty(PrinterName))
                    throw new MissingRequiredParameterException("DeleteSpecificPrinter");

                return PrinterName;
            }
        }


        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // When the key is absent, PrinterName keeps its previous value rather than being
            // cleared.
            if (p.Has("DeleteSpecificPrinter"))
            {
                PrinterName = p.GetString("DeleteSpecificPrinter");
            }
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            //To avoid setting an empty printer (which is allowed)
            if (!string.IsNullOrWhiteSpace(PrinterName))
            {
                p.Set("DeleteSpecificPrinter", PrinterName);
            }

        }

    }

}
