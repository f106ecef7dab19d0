/*
 * Keeps a result dataset name and an include-drivers flag, loading them from and saving them to an
 * AmlParam after the base class handles its own fields. Each setter raises a change notification,
 * and RResultDataSet is the checked read for the dataset name.
 */
using System.Data;

namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public class ListBinder : ServicesBinder
    {
		public const string PDataSet = "RESULTDATASET";
		public const string PIncludeDrivers = "INCLUDEDRIVERS"; 

		string _ResultDataSet;
		bool _IncludeDrivers;

		public string ResultDataSet
		{
			get { return this._ResultDataSet; }
			set 
			{ 
				this._ResultDataSet = value;
				RaisePropertyChanged("ResultDataSet"); 
			}
		}

		public bool IncludeDrivers
		{
			get { return this._IncludeDrivers; }
			set 
			{
				this._IncludeDrivers = value;
				RaisePropertyChanged("IncludeDrivers");
			}
		}

		public string RResultDataSet
		{
			get 
			{
				// A null, empty or whitespace-only name throws, naming the RESULTDATASET key,
				// instead of returning an unusable name.
				if (string.IsNullOrWhiteSpace(ResultDataSet)) throw new MissingRequiredParameterException(PDataSet);
				return ResultDataSet;
			}
		}
		public override void Load(AmlParam p, IContext context)
        {
			base.Load(p, context);

			ResultDataSet = p.GetString(PDataSet);
			IncludeDrivers = p.GetBoolean(PIncludeDrivers);
        }

        public override void Save(AmlParam p, IContext context)
        {
			base.Save(p, context);

			p.Set(PDataSet, ResultDataSet);
			p.Set(PIncludeDrivers, IncludeDrivers);
        }
    }
}
