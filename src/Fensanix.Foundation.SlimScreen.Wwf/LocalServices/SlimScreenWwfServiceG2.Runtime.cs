using Fensanix.Foundation.Workflows.Wwf;

namespace Fensanix.Foundation.SlimScreen.Wwf.LocalServices
{
	/// <summary>
	/// Local service for Wwf workflows that the G2 engine runs: it reaches the G2 instance of the calling workflow
	/// (and that instance's <see cref="Session"/>) through the runtime manager.
	/// </summary>
	public partial class SlimScreenWwfServiceG2
	{
		/// <summary>
		/// The manager that finds the G2 instance of a Wwf workflow instance.
		/// </summary>
		private readonly WorkflowRuntimeManager m_runtimeManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="SlimScreenWwfServiceG2"/> class.
		/// </summary>
		/// <param name="runtimeManager">The manager that finds the G2 instance of a Wwf workflow instance.</param>
		public SlimScreenWwfServiceG2(WorkflowRuntimeManager runtimeManager)
		{
			// The manager is stored as given and is not checked for null.
			m_runtimeManager = runtimeManager;
		}

		#region ISlimScreenWwfService implementation

		/// <summary>
		/// Synchronously fetches the device type of the device
		/// that is driving this workflow instance.
		/// </summary>
		/// <returns>The device type of the device that is driving this workflow instance.</returns>
		public string GetSessionDeviceType()
		{
			// If GetSession() returns null, this throws NullReferenceException instead of
			// returning null.
			return GetSession().DeviceType;
		}

		#endregion
	}
}
