using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
	/// <summary>
	/// The Leica Disto Plus version of the encoding plus commands.
	/// </summary>
	public class DistoPlus
	{
		#region Properties
		/// <summary>
		/// Returns the Connection this Disto is using. Useful when reusing an existing connection.
		/// </summary>
		public DistoConnection Connection {get {return m_Connection;} }
		#endregion

		private DistoConnection m_Connection = null;

		/// <summary>
		/// Constructor building the connection that this Disto Plus instance will use.
		/// </summary>
		public DistoPlus()
		{
			m_Connection = new DistoConnection();
		}
		/// <summary>
		/// Constructor with existing connection name to build the connection that this Disto Plus
		/// instance will use.
		/// </summary>
		/// <param name="connectionName"></param>
		public DistoPlus(string connectionName)
		{
			m_Connection = new DistoConnection(connectionName);
			if(m_Connection.IsReady)
			{
				// Go offline first.
				m_Connection.GoOffline();
			}
		}
		/// <summary>
		/// Constructor using an existing Disto Connection.
		/// </summary>
		/// <param name="connection"></param>
		internal DistoPlus(DistoConnection connection)
		{
			m_Connection = connection;
		}

		/// <summary>
		/// Changes the Keys to match keypad for Metric or English dependent on which map you choose.
		/// The reason this mode is needed is to set for the D5 and D3a correctly for the cm or ink mode.
		/// </summary>
		/// <param name="mode">The mode to use is either English or Metric.</param>
		/// <returns>True on success</returns>
		public bool SetKeyboardMode(MapMode mode)
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_SELECT_MAP(mode)));
		}
		/// <summary>
		/// Changes the flag for a given key setting or resetting each of the options
		/// for the key.
		/// </summary>
		/// <param name="key">Direct use of the key you want to configure.</param>
		/// <param name="flags">The update value for the key.</param>
		/// <returns>True on success.</returns>
		public bool SetKeyConfig(DistoPlus5KeyCodes key, KeyConfigFlag flags)
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_SETKEYCONFIGFLAG(key, flags)));
		}
		/// <summary>
		/// This stores the current key configuration in flash ROM.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool StoreKeyConfig()
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_STOREKEYCONFIG));
		}

		/// <summary>
		/// Changes the state of the beeping on the Bluetooth models of the Disto D5 or D3a.
		/// </summary>
		/// <param name="beepState">Off, On, or Twice.</param>
		/// <returns>True on success.</returns>
		public bool SetBlueToothBeep(BlueToothBeep beepState)
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			switch(beepState)
			{
				case BlueToothBeep.Off:
					return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_BEEPOFF));
				case BlueToothBeep.On:
					return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_BEEPON));
				case BlueToothBeep.Twice:
					return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_BEEPDOUBLE));
				default: return false;
			}
		}
		/// <summary>
		/// Changes the device name of the D5 or D3a device. Default is "Disto Plus". The new name is displayed on the LCD screen.
		/// </summary>
		/// <param name="deviceName">The name of the device - no longer than 16 characters.</param>
		/// <returns>True on success.</returns>
		public bool SetDeviceName(string deviceName)
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_SETDEVICENAME(deviceName)));
		}
		/// <summary>
		/// This command emulates the mode key, which in this instance is the confirmation key.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool Confirm()
		{
			m_Connection.ThrowOnUnready();

			m_Connection.GoOffline();
			return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_CONFIRM));
		}

		/// <summary>
		/// Used to indicate the states of beeping for the bluetooth models of Disto
		/// </summary>
		public enum BlueToothBeep
		{
			/// <summary>
			/// Beeping is turned off.
			/// </summary>
			Off = 0,
			/// <summary>
			/// Beeping is turned on.
			/// </summary>
			On = 1,
			/// <summary>
			/// Beeps are turned to double beeps just before shutdown.
			/// </summary>
			Twice = 2,
		}
	}
}
