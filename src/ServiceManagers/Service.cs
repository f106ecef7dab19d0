/*
 * Holds a service's name, display name and state, starting with null names and the Stopped state.
 */
namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    public class Service
	{
		public Service()
		{
			Name = null;
			DisplayName = null;
			State = ServiceState.Stopped;
		}

		public string Name
		{
			get;
			set;
		}

		public string DisplayName
		{
			get;
			set;
		}

		public ServiceState State
		{
			get;
			set;
		}

		/// <summary>
		/// StopPending also counts as stopping.
		/// </summary>
		public bool IsStoppingOrStopped
		{
			get { return State == ServiceState.Stopped || State == ServiceState.StopPending; }
		}

		public override string ToString()
		{
			return DisplayName + " (" + Name + ") is currently in state " + State;
		}
	}
}
