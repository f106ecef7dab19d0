/*
 * Declares the printer action, tagged "amprinter" with GetActivity as the default, offering print,
 * get, set and delete activities. Its constants are the parameter keys those activities share.
 * They include keys for choosing the default printer, a specific printer or all printers, and for
 * reaching a remote machine with a domain, user name and password.
 */
using System;
using System.Collections.Generic;
using BelveNex.Plugins.SystemPlugin.Activities;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Activities.Printer;
using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Actions

{
    [ActionMetadata(
		ResourceClass = typeof(R),
		HelpId = 1004400,
		TitleResource = "ActionTitlePrinter",
		DescriptionResource = "ActionDescriptionPrinter1",
		KeywordsResource = "KeywordsPrinter",
		LicenseId = "FE6A3266-E3BE-48AC-BDEC-BEC7BA030436"
		)]
	[Action(
		Tag = "amprinter",
		DefaultActivity = typeof(BelveNex.Plugins.SystemPlugin.Activities.Printer.GetActivity)
		)]
	public class PrinterAction : ActionInfo
	{
		public const string ParamResultVariableName = "RESULTVARIABLE";
		public const string ParamResultDataset = "RESULTDATASET";

		/// <summary>
		/// ParamDefaultPrinterName and ParamSpecificPrinterOptions both hold "Printer", so either
		/// constant reads and writes the same parameter key.
		/// </summary>
		public const string ParamDefaultPrinterName = "Printer";

		public const string ParamFileName = "File";

		public const string ParamrdbDefaultPrinter = "DefaultPrinter";
		public const string ParamrdbSpecificPrinter = "SpecificPrinter";
		public const string ParamrdbAllPrinter = "AllPrinters";

		public const string ParamSpecificPrinterOptions = "Printer";
		public const string ParamNoOfCopy = "Copy";
		public const string ParamDeleteSpecificPrinter = "DeleteSpecificPrinter";
		public const string ParamDocument = "Document";
		public const string ParamUrl = "Url";
		public const string ParamUrlName = "Site";
		/// <summary>
		/// The four remote keys are upper case while most other printer keys are mixed case, so
		/// these constants are the one place that records each exact spelling.
		/// </summary>
		public const string ParamRemoteMachine = "REMOTEMACHINE";
		public const string ParamRemoteDomain = "REMOTEDOMAIN";
		public const string ParamRemoteUsername = "REMOTEUSERNAME";
		public const string ParamRemotePassword = "REMOTEPASSWORD";

		public const string ParamLocal = "Local";
		public const string ParamRemote = "Remote";

		public override string CryptPassphrase
		{
			get { return string.Empty; }
		}

		public override void DeclareExceptions(System.Collections.Generic.IList<BelveNexException> exceptions)
		{
			base.DeclareExceptions(exceptions);
			exceptions.Add(new ActionNotSupportedException());
			exceptions.Add(new MissingRequiredParameterException());
		}

		/// <summary>
		/// PrintActivity is listed first, although GetActivity is the default named in the Action
		/// attribute.
		/// </summary>
		protected override Type[] GetActivityOrder()
		{
			return new Type[]
					{
                        typeof(PrintActivity),
                        typeof(GetActivity),
                        typeof(SetActivity),
                        typeof(DeleteActivity),
					};
		}

		

	}
}
