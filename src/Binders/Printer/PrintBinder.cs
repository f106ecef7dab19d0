/*
 * Binds a print step that prints either a document file or a web page, plus a copy count. For
 * documents it picks the default printer, every available printer or one named printer. Load
 * derives the print kind and the printer choice from which AmlParam keys are present. Save writes
 * the keys that Load uses to make that choice.
 */
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.Printer
{
    public class PrintBinder : GenericBinder
    {
        private const string PPrinterType = "PrinterType";
        /// <summary>
        /// Default_PrinterType and Default_PrintOnType match the fallbacks that Load passes when
        /// reading the PrinterType and PrintOnType keys.
        /// </summary>
        public const PrinterType Default_PrinterType = PrinterType.Document;
        private PrinterType _PrinterType;
        public PrinterType PrinterType
        {
            get { return _PrinterType; }
            set
            {
                _PrinterType = value;
                RaisePropertyChanged(PPrinterType);
            }
        }

        private string _Document;
        public string Document
        {
            get { return _Document; }
            set
            {
                _Document = value;
                RaisePropertyChanged("Document");
            }
        }

        private string _URL;
        public string URL
        {
            get { return _URL; }
            set
            {
                _URL = value;
                RaisePropertyChanged("URL");
            }
        }

        private const string PPrintOnType = "PrintOnType";
        public const PrintOnType Default_PrintOnType = PrintOnType.Default;
        private PrintOnType _PrintOnType;
        public PrintOnType PrintOnType
        {
            get { return _PrintOnType; }
            set
            {
                _PrintOnType = value;
                RaisePropertyChanged(PPrintOnType);
            }
        }

        private string _SpecificPrinter;
        public string SpecificPrinter
        {
            get { return _SpecificPrinter; }
            set
            {
                _SpecificPrinter = value;
                RaisePropertyChanged("SpecificPrinter");
            }
        }

        private string _Copy;
        public string Copy
        {
            get { return _Copy; }
            set
            {
                _Copy = value;
                RaisePropertyChanged("Copy");
            }
        }

        public string RDocument
        {
            get
            {
                if (string.IsNullOrEmpty(Document))
                    throw new MissingRequiredParameterException("File");

                return Document;
            }
        }

        public string RURL
        {
            get
            {
                if (string.IsNullOrEmpty(URL))
                    throw new MissingRequiredParameterException("Site");

                return URL;
            }
        }

        public string RSpecificPrinter
        {
            get
            {
                if (string.IsNullOrEmpty(SpecificPrinter))
                    throw new MissingRequiredParameterException("Printer");

                return SpecificPrinter;
            }
        }

        /// <summary>
        /// Copy is kept as text and converted only here, through the base GetInt keyed by "Copy".
        /// </summary>
        public int RCopy
        {
            get { return GetInt("Copy", Copy); }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            // These two enum reads are only starting values. PrinterType is always replaced below,
            // and PrintOnType is replaced for documents or when no Printer key exists.
            PrinterType = p.GetEnum<PrinterType>(PPrinterType, PrinterType.Document, false);
            PrintOnType = p.GetEnum<PrintOnType>(PPrintOnType, PrintOnType.Default, false);

            if (!p.Has("Printer"))
                PrintOnType = PrintOnType.Default;

            if (p.Has("File"))
            {
                PrinterType = PrinterType.Document;
                Document = p.GetString("File");

                if (!p.Has("Printer"))
                    PrintOnType = PrintOnType.Default;
            }

            // The Url key only marks a web page; the address itself is read from Site. Url is
            // checked after File, so an entry with both is printed as a URL.
            if (p.Has("Url"))
            {
                PrinterType = PrinterType.URL;
                URL = p.GetString("Site");
            }
            
            //We may still come here has we don't have File or URL
            if(!(p.Has("File") || p.Has("Url")))
                PrinterType = PrinterType.Document;


            // The Printer entry decides the target. If it is absent the result is Default, the
            // exact lowercase text "allavailable" gives All, and any other text is taken as the
            // name of a specific printer.
            if (PrinterType == PrinterType.Document)
            {
                if (p.Has("Printer"))
                {
                    if (p.GetString("Printer").Equals("allavailable"))
                        PrintOnType = PrintOnType.All;
                    else
                    {
                        PrintOnType = PrintOnType.Specific;
                        SpecificPrinter = p.GetString("Printer");
                    }
                }
                else
                    PrintOnType = PrintOnType.Default;

                if (!p.Has("Printer"))
                    PrintOnType = PrintOnType.Default;


            }
            // Copy falls back to "1" when the entry is absent, which is why Save leaves out a copy
            // count of "1".
            Copy = p.GetString("Copy", "1");

        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            if (PrinterType == PrinterType.Document)
            {
                if (!string.IsNullOrEmpty(Document))
                    p.Set("File", Document);

                // The Default printer choice writes no Printer entry, which Load reads back as
                // Default.
                if (PrintOnType == PrintOnType.Specific)
                    p.Set("Printer", SpecificPrinter);

                if (PrintOnType == PrintOnType.All)
                    p.Set("Printer", "allavailable");                    

            }

            if (PrinterType == PrinterType.URL)
            {

                // Url is written as a fixed marker because Load tests only whether the key exists.
                // The address goes under Site.
                p.Set("Url", "yes");
                if (!string.IsNullOrEmpty(URL))
                    p.Set("Site", URL);

            }

            if(!string.IsNullOrEmpty(Copy))
                if(!Copy.Equals("1"))
                    p.Set("Copy", Copy);

        }

    }
}
