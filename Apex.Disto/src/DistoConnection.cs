/*
 * Wraps a native device handle so that command strings can be sent, replies come back as
 * DistoResponse objects, and unsolicited replies become .NET events. OpenConnection stores the
 * handle, enables a Windows Forms timer and probes the model. The detected model and a cached
 * online flag then decide which command letter the mode and measurement methods send. Each timer
 * tick pulls at most one queued reply and dispatches it by type to the subscribed events on the
 * thread that owns the timer. Commands require IsReady, which means an open handle plus a detected
 * model, and CloseConnection resets all of that shared state.
 */
using System;
using Apex.Disto.DistoSDK;
using System.Windows.Forms;

namespace Apex.Disto
{
	/// <summary>
    /// Represents a new connection to a Leica Disto device.
    /// </summary>
    public class DistoConnection : IDisposable
    {
        #region Events
        /// <summary>
        /// Handles an error condition with the async message processing thread.
        /// </summary>
        /// <param name="sender">Connection object raising this event.</param>
        /// <param name="e">Information about the event.</param>
        public delegate void DistoErrorEventHandler(object sender, DistoErrorEventArgs e);

        /// <summary>
        /// Handles an error event from the async message processing thread.
        /// </summary>
        public event DistoErrorEventHandler Error;

        /// <summary>
        /// Handles a PowerOn_Ready event from the async message processing thread.
        /// </summary>
        public event EventHandler PowerOn_Ready;

        /// <summary>
        /// Handles a Ready_Success event from the async message processing thread.
        /// </summary>
        public event EventHandler Ready_Success;

        /// <summary>
        /// Handles an Unknown or Plaintext event from the async message processing thread.
        /// </summary>
        public event DistoTextEventHandler UnknownOrPlainText;

        /// <summary>
        /// Handles a formatted text message from the async message processing thread.
        /// </summary>
        public event DistoTextEventHandler FormattedText;

        /// <summary>
        /// Handles an entered distance event from the async message processing thread.
        /// </summary>
        public event DistoDistanceEventHandler EnteredDistance;

        /// <summary>
        /// Handles a horizontal distance event from the async message processing thread.
        /// </summary>
        public event DistoDistanceEventHandler HorizontalDistance;

        /// <summary>
        /// Handles a slope distance event from the async message processing thread.
        /// </summary>
        public event DistoDistanceEventHandler SlopeDistance;

        /// <summary>
        /// Handles a key press event from the async message processing thread.
        /// </summary>
        public event DistoKeyEventHandler KeyPress;
        #endregion

        #region Event Args
        /// <summary>
        /// Contains information about the exception that just occurred.
        /// </summary>
        public class DistoErrorEventArgs : EventArgs
        {
            /// <summary>
            /// The exception built from an error reply; ToString exposes only its Message.
            /// </summary>
            private DistoException m_ExceptionEvent;
            /// <summary>
            /// Creates a DistoErrorEventArgs from an exception.
            /// </summary>
            /// <param name="exceptionOccured">The exception that just occured.</param>
            public DistoErrorEventArgs(DistoException exceptionOccured)
            {
                m_ExceptionEvent = exceptionOccured;
            }
            /// <summary>
            /// Gets the exception that just occurred.
            /// </summary>
            public DistoException ExceptionEvent
            {
                get { return m_ExceptionEvent; }
            }
            /// <summary>
            /// The current message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return m_ExceptionEvent.Message;
            }
        }

        /// <summary>
        /// The event args for a text message from the async message processing thread.
        /// </summary>
        public class DistoTextEventArgs : EventArgs
        {
            private string m_Text;
            /// <summary>
            /// Creates a new object for a text event with a string.
            /// </summary>
            /// <param name="text">The event message.</param>
            public DistoTextEventArgs(string text)
            {
                m_Text = text;
            }
            /// <summary>
            /// Gets the event message.
            /// </summary>
            public string Text
            {
                get { return m_Text; }
            }
            /// <summary>
            /// The string representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return m_Text;
            }
        }
        /// <summary>
        /// Event handler for a message containing data.
        /// </summary>
        public delegate void DistoTextEventHandler(object sender, DistoTextEventArgs e);

        /// <summary>
        /// The event args for a distance message from the async message processing thread.
        /// </summary>
        public class DistoDistanceEventArgs : EventArgs
        {
            private DistoDistance m_Distance;
            /// <summary>
            /// Creates a new distance data event unit.
            /// </summary>
            /// <param name="distance">The distance contained in this message.</param>
            public DistoDistanceEventArgs(DistoDistance distance)
            {
                m_Distance = distance;
            }

            /// <summary>
            /// Gets the distance for this message.
            /// </summary>
            public DistoDistance Distance
            {
                get { return m_Distance; }
            }

            /// <summary>
            /// The string representation of the distance.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Shows only the Distance member of the wrapped measurement, not any other part of
                // the reply.
                return m_Distance.Distance.ToString();
            }
        }
        /// <summary>
        /// Event handler for a message containing a distance unit.
        /// </summary>
        public delegate void DistoDistanceEventHandler(object sender, DistoDistanceEventArgs e);

        /// <summary>
        /// The event args for a key press message from the async message processing thread.
        /// </summary>
        public class DistoKeyEventArgs : EventArgs
        {
            /// <summary>
            /// Raw key code as the device reported it; the two properties below reinterpret this
            /// same number under either model's key enumeration without checking which model
            /// applies.
            /// </summary>
            private int m_KeyCode;
            /// <summary>
            /// Copied from the connection's detected model when the key arrived, not derived from
            /// the key code, which is why it is only the likely source.
            /// </summary>
            private DistoDeviceType m_DeviceType;
            /// <summary>
            /// Creates a new object for a button press from the async message processing thread.
            /// </summary>
            /// <param name="keyCode">The key that was pressed.</param>
            /// <param name="deviceType">The likely device type that this pressed key originated from.</param>
            public DistoKeyEventArgs(int keyCode, DistoDeviceType deviceType)
            {
                m_KeyCode = keyCode;
                m_DeviceType = deviceType;
            }

            /// <summary>
            /// Gets the key cast as a DistoPro4KeyCodes.
            /// </summary>
            public DistoPro4KeyCodes DistoPro4Key
            {
                // An enum cast never validates, so a code with no matching DistoPro4KeyCodes
                // member still yields a value, just one without a name.
                get { return (DistoPro4KeyCodes)m_KeyCode; }
            }
            /// <summary>
            /// Gets the key cast as a DistoPlus5KeyCodes.
            /// </summary>
            public DistoPlus5KeyCodes DistoPlus5Key
            {
                get { return (DistoPlus5KeyCodes)m_KeyCode; }
            }
            /// <summary>
            /// Gets the type of device that LIKELY originated this event.
            /// </summary>
            public DistoDeviceType LikelyDeviceType
            {
                get { return m_DeviceType; }
            }

            /// <summary>
            /// Represents the event in the form of a nice string.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Only a DistoPro4 gets an enum member name; every other model, DistoPlus5
                // included, prints the bare number, e.g. a code of 12 prints "12".
                if (LikelyDeviceType == DistoDeviceType.DDT_DistoPro4)
                    return DistoPro4Key.ToString();
                else
                    return m_KeyCode.ToString();
            }

        }
        /// <summary>
        /// Named method for a key press event.
        /// </summary>
        public delegate void DistoKeyEventHandler(object sender, DistoKeyEventArgs e);
        
        #endregion

        #region Members
        /// <summary>
        /// The handle to the Disto connection obtained from OpenConnection and closed with CloseConnection.
        /// </summary>
        private Connection m_Connection;
        /// <summary>
        /// Keeps track of the device string that this connection object is attached to.
        /// </summary>
        private string m_ConnectionName;
        /// <summary>
        /// Keeps track of wether or not the device is currently in online mode.
        /// </summary>
        private bool m_OnlineMode;
        /// <summary>
        /// Keeps track of the type of device that this connection is attached to.
        /// </summary>
        private DistoDeviceType m_DeviceType;
        /// <summary>
        /// Manages the async message to event processing.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer;
        /// <summary>
        /// Stores an additional class with offline methods.
        /// </summary>
        private OfflineDisto m_Offline;
        /// <summary>
        /// Stores an additional class with online methods.
        /// </summary>
        private OnlineDisto m_Online;
        /// <summary>
        /// Stores an additional class with DistoPlus methods.
        /// </summary>
        private DistoPlus m_DistoPlus;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new connection to a Leica Disto device.
        /// </summary>
        public DistoConnection()
        {
            // The timer starts disabled and is enabled only by a successful OpenConnection, so no
            // polling happens before a device is opened.
            m_Timer = new Timer();
            m_Timer.Enabled = false;
            // 250 ms gives four polls a second, and each tick reads at most one reply, so a burst
            // of queued replies drains at that rate.
            m_Timer.Interval = 250;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // The helpers are created once and handed this connection; they are never replaced, so
            // they stay the same objects across close and reopen.
            m_Offline = new OfflineDisto(this);
            m_Online = new OnlineDisto(this);
            m_DistoPlus = new DistoPlus(this);
        }
        /// <summary>
        /// Creates a new connection to a Leica Disto device.
        /// </summary>
        /// <param name="connectionName">The name of the connection (from DistoConnection) to the device.</param>
        public DistoConnection(string connectionName)
        {
            m_Timer = new Timer();
            m_Timer.Enabled = false;
            m_Timer.Interval = 250;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // The connection is opened before the helpers exist, so Offline, Online and DistoPlus
            // return null while OpenConnection runs. Its bool result is discarded here, so callers
            // must check IsOpen or IsReady.
            OpenConnection(connectionName);
            m_Offline = new OfflineDisto(this);
            m_Online = new OnlineDisto(this);
            m_DistoPlus = new DistoPlus(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The full name of the connection used for this object.
        /// </summary>
        /// <remarks>
        /// This is the name that would be passed to <see cref="DistoAPI.OpenConnection"/> to open a device.
        /// </remarks>
        public string ConnectionName
        {
            // Null until a successful open, and null again after CloseConnection or a failed probe.
            get{return m_ConnectionName;}
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Destructor for DistoConnection.
        /// </summary>
        ~DistoConnection()
        {
            // The finalizer passes false, so the SuppressFinalize step is skipped on this path.
            Dispose(false);
        }

        /// <summary>
        /// The internal work dispose routine.
        /// </summary>
        /// <param name="Disposing">Wether or not the object is being disposed by the garbage collector.</param>
        private void Dispose(bool Disposing)
        {
            // Play nice with the connection object.
            if (m_Connection.DistoConnection != System.IntPtr.Zero)
            {
                // The native close runs only when a handle is held, so disposing a connection that
                // was never opened does nothing to the device.
                DistoAPI.CloseConnection(ref m_Connection);
            }

            // Suspend the garbage collector for this object.
            //	Since the destructor is this same code, we don't want
            //	it to recall this Dispose method.
            if (Disposing)
                GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Implements IDisposable. Called when object is destroyed. Should not be called manually.
        /// </summary>
        public void Dispose()
        {
            // True marks an explicit call; only this path suppresses finalization after the handle
            // is closed.
            Dispose(true);
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Gets a value inidicating if IDisto.DeviceConnection has been called on this object.
        /// Returns false if IDisto.CloseConnection has been called.
        /// </summary>
        public bool IsOpen
        {
            // Depends only on the handle being non-zero, so it turns false as soon as m_Connection
            // is replaced with a new Connection, as CloseConnection and OpenConnection's catch
            // block both do.
            get{return (m_Connection.DistoConnection != System.IntPtr.Zero);}
        }
        /// <summary>
        /// Returns the type of device that this connection is attached to.
        /// </summary>
        public DistoDeviceType DeviceType
        {
            get{return m_DeviceType;}
        }
        /// <summary>
        /// Gets a value inidicating if this connection is currently in online mode.
        /// </summary>
        public bool OnlineMode
        {
            get{return m_OnlineMode;}
        }
        /// <summary>
        /// Conveniece property - TRUE if the connection and deviceconnection have been created, and a device type detected.
        /// </summary>
        public bool IsReady
        {
            // Both parts must hold: a link opened but with a failed model probe leaves DeviceType
            // at DDT_None, so IsReady is false and ThrowOnUnready blocks every public command.
            get{ return (IsOpen && (DeviceType != DistoDeviceType.DDT_None)); }
        }
        /// <summary>
        /// Sub-class that stores all offline methods.
        /// </summary>
        public OfflineDisto Offline
        {
            get{return m_Offline;}
        }
        /// <summary>
        /// Sub-class that stores all online methods.
        /// </summary>
        public OnlineDisto Online
        {
            get{return m_Online;}
        }
        /// <summary>
        /// Sub-class that stores all DistoPlus methods.
        /// </summary>
        public DistoPlus DistoPlus
        {
            get{return m_DistoPlus;}
        }
        #endregion

        #region OpenConnection/CloseConnection
        /// <summary>
        /// Opens a connection to a Leica Disto measuring device.
        /// </summary>
        /// <param name="connectionName">An address to the device (from IDisto.AvailableConnections)</param>
        /// <returns>True on success, otherwise throws a DistoException or returns false.</returns>
		public virtual bool OpenConnection(string connectionName)
		{
			// Both guards below must pass: no handle may be held and no name may be stored. The
			// name is set only after a successful native open and is cleared by CloseConnection
			// or by a failed probe.
			bool result = false;

			// We don't want to try this shutoff or restart it.
			if(!IsOpen)
			{
				// We only want to do this if we don't already have an existing connection opened...
				if(m_ConnectionName == null || m_ConnectionName == "")
				{
					// Create a fresh new connection struct.
					m_Connection = new Connection();

					// Open our connection.
					if(DistoAPI.OpenConnection(connectionName, ref m_Connection) != 0)
					{
						// Save off the device string to use again later if we want.
						m_ConnectionName = connectionName;

						// Next thing is to start a real-time clock to fetch
						//	our async responses and bubble back events.This
						//	timer must be enabled now since GetSoftwareVersion
						//	depends on events to grab responses.
						m_Timer.Enabled = true;

						//Decide if it is a Pro or Plus by running a 'c' command first and then a version query.
						//  If the 'c' command returns an error, run it again. The error is caused by the 
						//  DistoPro4 being initialized as a Plus5
						try
						{
                            // Reset first so that a failed probe, or a reply without type data,
                            // leaves the model at DDT_None and IsReady false.
                            m_DeviceType = DistoDeviceType.DDT_None;
                            // SendCommand does not call ThrowOnUnready, which lets the probe run
                            // before a model is known; the public commands could not be used here.
                            DistoResponse distoResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_STOP_CLEAR);
                            // A reply not yet available comes back as RT_NoResponse;
                            // DelayedResponse then waits 200 ms and takes the next queued reply
                            // instead.
                            if (distoResponse.Type == ResponseTypes.RT_NoResponse)
                                distoResponse = DelayedResponse(200);
                            if (distoResponse.Type == ResponseTypes.RT_Error)
                                distoResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_STOP_CLEAR);
                            if (distoResponse.Type == ResponseTypes.RT_NoResponse)
                                distoResponse = DelayedResponse(200);
                            if (distoResponse.Type == ResponseTypes.RT_Error)
                                throw DistoException.GenerateExceptionForDistoResponse(distoResponse);

                            // Requests the instrument type and software version; the first int of
                            // that data element becomes the model.
                            distoResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_SOFTWARE_VERSION);
                            if (distoResponse.Type == ResponseTypes.RT_NoResponse)
                            distoResponse = DelayedResponse(200);
							// Picks the instrument-type element out of all data elements in the
							// reply. If none matches, a freshly constructed ResponseData is
							// returned, the type test fails and the model stays DDT_None.
							ResponseData responseData = DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(distoResponse),
								ResponseDataTypes.RDT_IntrumentTypeAndSWVersion);
							if(responseData.Type == ResponseDataTypes.RDT_IntrumentTypeAndSWVersion)
							{
								// The cast expects the two-int format, with element 0 the
								// instrument type; any other format makes the cast throw, and the
								// catch below handles it.
								int[] returnData = (int[])DistoResponse.GetData(responseData);
								if(returnData != null && returnData.Length > 0)
									m_DeviceType = (DistoDeviceType)returnData[0];
							}
							// Releases the native reply once its data has been copied out.
							distoResponse.Dispose();
						}
						catch(System.Exception)
						{
							// Any exception during detection, including an error reply thrown by
							// SendCommand or DelayedResponse, closes the native handle and replaces
							// it with a new Connection, so IsOpen and IsReady read false afterwards,
							// clears the name so that a later OpenConnection passes its guard, and
							// stops the polling timer.
							DistoAPI.CloseConnection(ref m_Connection);
							m_Connection = new Connection();
							m_ConnectionName = null;
							m_Timer.Enabled = false;
						}
						// If we've got a plus, get rid of the extra big
						//	stuff displayed on the device.
						if(DeviceType == DistoDeviceType.DDT_DistoPlus5)
						{
							SendCommand(DistoAPI.DistoPlusCommands.DPLUS_SELECT_MAP(MapMode.MpMd_Standard));
						}

						// True reports only that the native open succeeded. It does not confirm
						// that a model was detected, so use IsReady for that.
						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Disconnects the software from the Leica Disto device.
		/// </summary>
		/// <returns>If return is unsuccessful, most likely problem is IDisto.IsOpen in unexpected state.</returns>
		public virtual bool CloseConnection()
		{
			bool result = false;

			if (IsOpen)
			{
				// State is reset only when the native close reports success; otherwise the handle,
				// name, mode and timer stay as they were and false is returned.
				if(DistoAPI.CloseConnection(ref m_Connection) != 0)
				{
					// A new Connection clears the handle so IsOpen reads false, and clearing the
					// name lets the next OpenConnection pass its guard.
					m_Connection = new Connection();
					m_ConnectionName = null;
					m_OnlineMode = false;
					m_DeviceType = DistoDeviceType.DDT_None;

					// Stops polling, so no further events are raised until a later successful open
					// enables the timer again.
					m_Timer.Enabled = false;

					result = true;
				}
			}
			return result;
		}
        #endregion

        #region Status Checks
        /// <summary>
        /// Throws an exception if commands cannot be sent to the device.
        /// </summary>
        internal void ThrowOnUnready()
        {
            // Every public command starts here; IsReady needs both a held handle and a detected
            // model.
            if (!IsReady)
                throw new DistoException("Connection is not ready or device not connected.");
        }
        #endregion

        #region GoOffline/GoOnline
        /// <summary>
		/// Places the device in offline mode.
		/// </summary>
		public void GoOffline()
		{
            // Does nothing when already offline. The flag is cleared only if the reply is RT_Ready
            // or RT_PowerOn_Ready, so a data or text reply leaves the device counted as online.
            ThrowOnUnready();
			if(m_Connection.DistoConnection != System.IntPtr.Zero && m_OnlineMode == true)
			{
				DistoResponse commandResponse = SendCommand(DistoAPI.OnlineCommands.ONLINE_QUIT_ONLINE_MODE);
                if (commandResponse.Type == ResponseTypes.RT_NoResponse)
                {
                    // The empty reply is released before it is replaced, so only the delayed reply
                    // reaches the Dispose at the end.
                    commandResponse.Dispose();
                    commandResponse = DelayedResponse(200);
                }
				if(DistoResponse.CheckReady(commandResponse))
					m_OnlineMode = false;

				commandResponse.Dispose();
			}
		}
		/// <summary>
		/// Places the device in online mode.
		/// </summary>
		public void GoOnline()
		{
            // Mirrors GoOffline: the flag is set only after a ready or power-on-ready reply, and
            // an already-online connection sends nothing.
            ThrowOnUnready();
			if(m_Connection.DistoConnection != System.IntPtr.Zero && m_OnlineMode == false)
			{
				DistoResponse commandResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_ONLINE);
                if (commandResponse.Type == ResponseTypes.RT_NoResponse)
                {
                    commandResponse.Dispose();
                    commandResponse = DelayedResponse(200);
                }
				if(DistoResponse.CheckReady(commandResponse))
					m_OnlineMode = true;

				commandResponse.Dispose();
			}
		}
		#endregion

		#region SendCommand and GetSoftwareVersion

        /// <summary>
        /// Blocks the calling thread for waitTime milliseconds, then reads the next queued reply
        /// directly instead of leaving it to the timer. The timer therefore never sees that reply
        /// or raises an event for it, and an error reply is thrown rather than returned.
        /// </summary>
        internal DistoResponse DelayedResponse(int waitTime)
        {
            System.Threading.Thread.Sleep(waitTime);
            Response nextResponse = new Response();
            DistoAPI.GetNextResponse(ref m_Connection, ref nextResponse);
            DistoResponse retval = new DistoResponse(nextResponse);
            DistoResponse.ThrowOnError(retval);
            return retval;
        }

		/// <summary>
		/// Sends a low-level command to the Disto device.
		/// </summary>
		/// <param name="Command">The command to send.</param>
		/// <returns>Up to 5 seconds of response message, possibly empty.</returns>
		internal DistoResponse SendCommand(string Command)
		{
			// The reply is filled in synchronously by DistoAPI.SendCommand and may be
			// RT_NoResponse when the device has not answered yet.
			Response response = new Response();
            DistoAPI.SendCommand(ref m_Connection, Command, ref response, false);
            // If the first reply is PowerOn_Ready instead of an answer, the command is sent a
            // second time after a 500 ms pause. The second reply is used whatever its type, and
            // DoEvents lets pending window messages, including timer ticks, run during the pause.
            if (response.Type == ResponseTypes.RT_PowerOn_Ready)
            {
                System.Threading.Thread.Sleep(500);
                Application.DoEvents();
                DistoAPI.SendCommand(ref m_Connection, Command, ref response, false);
            }
			DistoResponse commandResponse = new DistoResponse(response);
			// Error replies become exceptions, so callers never get an RT_Error response back;
			// RT_NoResponse is still returned normally.
			DistoResponse.ThrowOnError(commandResponse);
			return commandResponse;
		}

		/// <summary>
		/// Used to determine if a Plus or a DistoPRo4 is connected.
		/// </summary>
		/// <param name="DeviceType">Returns the type of disto this connection is attached to.</param>
		/// <returns>Throws an error on failure, otherwise returns the software version of the device.</returns>
		internal virtual int GetSoftwareVersion(out DistoDeviceType DeviceType)
		{
            // Unlike the inline probe in OpenConnection, this requires IsReady, so it only works
            // once a model is known. It returns 0 with DDT_None when the reply carries no version
            // element.
            ThrowOnUnready();
			int vers = 0;
			DeviceType = DistoDeviceType.DDT_None;
			DistoResponse distoResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_SOFTWARE_VERSION);
			ResponseData responseData = DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(distoResponse),
				ResponseDataTypes.RDT_IntrumentTypeAndSWVersion);
			if(responseData.Type == ResponseDataTypes.RDT_IntrumentTypeAndSWVersion)
			{
				int[] returnData = (int[])DistoResponse.GetData(responseData);
				if( returnData != null && returnData.Length > 0 )
				{
					DeviceType = (DistoDeviceType) returnData[0];
					// The second int of the pair is the software version, and the first is the
					// instrument type.
					vers = returnData[1];
				}
			}
			distoResponse.Dispose();
			return vers;
		}
		#endregion

		#region DistanceMeasurement/TrackDistance
		/// <summary>
		/// Fetches one range-finder measurement.
		/// </summary>
		/// <returns>Object encapsulating some or all of the response returned.</returns>
		public virtual DistoDistance DistanceMeasurement()
		{
            // The command letter follows the cached flag, uppercase when online and lowercase
            // otherwise. The device is not queried, so the flag reflects only what GoOnline or
            // GoOffline last confirmed.
            ThrowOnUnready();
			DistoResponse distoDistanceResponse;
			if(OnlineMode)
				distoDistanceResponse = SendCommand(DistoAPI.OnlineCommands.ONLINE_DISTANCE_MEASUREMENT);
			else
				distoDistanceResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_DISTANCE_MEASUREMENT);
			// Any non-error reply is wrapped, so a reply that is not data still yields a
			// DistoDistance object instead of null.
			return new DistoDistance(distoDistanceResponse);
		}
		/// <summary>
		/// Returns a single distance measurement.
		/// </summary>
		/// <returns>Object encapsulating some or all of the response returned.</returns>
		public virtual DistoDistance TrackDistance()
		{
            ThrowOnUnready();
			DistoResponse distoDistanceResponse;
			if(OnlineMode)
				distoDistanceResponse = SendCommand(DistoAPI.OnlineCommands.ONLINE_TRACKING);
			else
				distoDistanceResponse = SendCommand(DistoAPI.OfflineCommands.OFFLINE_TRACKING);
			// Unlike DistanceMeasurement, only a data reply is wrapped; any other non-error reply
			// yields null, so callers must check for it.
			if(distoDistanceResponse.Type == ResponseTypes.RT_Data)
				return new DistoDistance(distoDistanceResponse);
			else
				return null;
		}
		#endregion

		#region Async Message Retriever
		/// <summary>
		/// Queries the device for changes in state (messages.)
		/// </summary>
		private void m_Timer_Tick(object sender, System.EventArgs e)
		{
			// Polls only while a handle is held. Ticks arrive on the UI thread, so every event
			// below is raised on that thread.
			if(m_Connection.DistoConnection != System.IntPtr.Zero)
			{
				Response next = new Response();
				// A zero return means nothing was queued. Only one reply is taken per tick, so
				// later replies wait for later ticks.
				if(DistoAPI.GetNextResponse(ref m_Connection, ref next) != 0)
				{
					DistoResponse nextResponse = new DistoResponse(next);

					switch(next.Type)
					{
						case ResponseTypes.RT_Unknown_or_Plaintext:
							if(this.UnknownOrPlainText != null)
								this.UnknownOrPlainText(this, new DistoTextEventArgs(nextResponse.String));
							break;

						case ResponseTypes.RT_FormattedText:
							if(this.FormattedText != null)
							{
							    // The formatted text is decoded only when a handler is subscribed,
							    // and the event is raised only if that decode reports success.
							    ResponseFormattedText formattedText = new ResponseFormattedText();
							    if(DistoAPI.GetResponseAsFormattedText(ref nextResponse.m_Response, ref formattedText) != 0)
									this.FormattedText(this, new DistoTextEventArgs(formattedText.Text));
							}

							break;

						case ResponseTypes.RT_Data:
							// One data reply can hold several elements, and each is dispatched
							// separately, so a reply containing both horizontal and slope elements
							// raises both events.
							ResponseData[] responseData = DistoResponse.GetResponseData(nextResponse);
							foreach(ResponseData dataElement in responseData)
							{
								// Element types other than the four handled here are ignored.
								switch(dataElement.Type)
								{
									case ResponseDataTypes.RDT_EnteredDistance:
										if(this.EnteredDistance != null)
											this.EnteredDistance(this, new DistoDistanceEventArgs(new DistoDistance(nextResponse)));
										break;
									case ResponseDataTypes.RDT_HorizontalDistance:
										if(this.HorizontalDistance != null)
											this.HorizontalDistance(this, new DistoDistanceEventArgs(new DistoDistance(nextResponse)));
										break;
									case ResponseDataTypes.RDT_KeyCodes:
										// If this is a Plus, we need to do some special handling, to avoid kick-off process.
										//	If we don't do this, plus's just go offline after the first button press.

										if(m_DeviceType == DistoDeviceType.DDT_DistoPlus5)
											this.SendCommand(DistoAPI.DistoPlusCommands.DPLUS_CONFIRM);

										// The element's value is unboxed as a single int, and the
										// model passed along is the one detected at open.
										if(this.KeyPress != null)
											this.KeyPress(this, new DistoKeyEventArgs( (int)(DistoResponse.GetData(dataElement)), m_DeviceType));
										break;

									case ResponseDataTypes.RDT_SlopeDistance:
										if(this.SlopeDistance != null)
											this.SlopeDistance(this, new DistoDistanceEventArgs(new DistoDistance(nextResponse)));
										break;
								}
							}
							break;

						case ResponseTypes.RT_Error:
							// Errors that arrive between commands are reported through the Error
							// event instead of being thrown, because the timer handler has no
							// caller to receive an exception.
							if(this.Error != null)
								this.Error(this, new DistoErrorEventArgs(
									DistoException.GenerateExceptionForDistoResponse(nextResponse) ));
							break;

						case ResponseTypes.RT_PowerOn_Ready:
							// Both ready events pass null instead of EventArgs.Empty, so handlers
							// must not dereference e.
							if(this.PowerOn_Ready != null)
								this.PowerOn_Ready(this, null);
							break;

						case ResponseTypes.RT_Ready:
							if(this.Ready_Success != null)
								this.Ready_Success(this, null);
							break;
					}
				}
				else
					next.Dispose();
			}
		}
        #endregion
    }
}
