/*
 * Wraps one DistoConnection so that each offline device command is a single method call. Every
 * public method first calls ThrowOnUnready and then GoOffline on the shared connection, and then
 * sends one command from DistoAPI.OfflineCommands. The reply is handled in one of three ways. It
 * is passed to CheckReady for a bool, wrapped in a DistoDistance, or unpacked into an int through
 * GetResponseData, GetResponseDataType and GetData and then disposed. The connection comes from a
 * constructor and is exposed through Connection.
 */
using System;
using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
    /// <summary>
    /// Allows support for the offline commands which are used by many of the Disto devices.
    /// This class wraps up the raw API functions to make it easier to use.
    /// </summary>
    public class OfflineDisto
    {
        /// <summary>
        /// The one connection that every command goes through; a constructor sets it and nothing in
        /// this class replaces it.
        /// </summary>
        private DistoConnection m_Connection = null;
        public DistoConnection Connection { get { return m_Connection; } }
        /// <summary>
        /// No mode switch happens here, because every command method calls GoOffline itself before
        /// sending.
        /// </summary>
        public OfflineDisto() { m_Connection = new DistoConnection(); }
        public OfflineDisto(string connectionName)
        {
            m_Connection = new DistoConnection(connectionName);
            // The switch to offline is made only when the connection reports IsReady; an unready
            // connection is left alone, and later calls hit ThrowOnUnready first.
            if (m_Connection.IsReady)
                m_Connection.GoOffline();
        }
        /// <summary>
        /// Lets code in this assembly wrap an existing connection instead of opening a new one.
        /// </summary>
        internal OfflineDisto(DistoConnection connection) { m_Connection = connection; }

        public bool PowerOn_Reset()
        {
            m_Connection.ThrowOnUnready();
            // GoOffline runs before every command, so the command is sent in offline mode even if
            // the public Connection was used in another mode in between.
            m_Connection.GoOffline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_ON));
        }
        public void PowerOff()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            // The reply is not inspected, so PowerOff gives the caller no success result.
            m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_OFF);
        }
        public bool Stop_Clear()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_STOP_CLEAR));
        }
        public DistoDistance DistanceMeasurement()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            // The reply is wrapped whatever its type, unlike TrackDistance, which checks for
            // RT_Data first.
            return new DistoDistance(m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_DISTANCE_MEASUREMENT));
        }
        public DistoDistance TrackDistance()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_TRACKING);
            // Only an RT_Data reply becomes a DistoDistance. Any other reply type gives null, and
            // that response is disposed here because nothing else receives it.
            if (r.Type == ResponseTypes.RT_Data)
                return new DistoDistance(r);
            else
            {
                r.Dispose();
                return null;
            }
        }
        public bool LaserOn()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_LASER_ON));
        }
        public bool LaserOff()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_LASER_OFF));
        }
        public int GetSoftwareVersion(out DistoDeviceType DeviceType)
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            // No command is sent here; the connection's own GetSoftwareVersion supplies both the
            // version and DeviceType.
            return m_Connection.GetSoftwareVersion(out DeviceType);
        }
        public int GetHardwareVersion()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_HARDWARE_VERSION);
            // Nested calls take the reply's data, select the entry typed RDT_HardwareVersion, read
            // its value and cast it to int.
            int ret = (int)DistoResponse.GetData(DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(r), ResponseDataTypes.RDT_HardwareVersion));
            // The response is disposed only after its value has been copied into ret.
            r.Dispose();
            return ret;
        }
        public int GetSerialNumber()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_SERIAL_NUMBER);
            // Same unpacking as GetHardwareVersion, selecting the RDT_PrintSerialNumber entry.
            int ret = (int)DistoResponse.GetData(DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(r), ResponseDataTypes.RDT_PrintSerialNumber));
            r.Dispose();
            return ret;
        }
        public int GetDateOfProduction()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_DATE_OF_PRODUCTION);
            // Same unpacking, selecting the RDT_DateOfProduction entry; the raw int is returned
            // undecoded.
            int ret = (int)DistoResponse.GetData(DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(r), ResponseDataTypes.RDT_DateOfProduction));
            r.Dispose();
            return ret;
        }
        public int CheckBatteryCharge()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOffline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OfflineCommands.OFFLINE_CHECK_BATTERY_CHARGE);
            // Same unpacking, selecting the RDT_BatteryCharge entry.
            int ret = (int)DistoResponse.GetData(DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(r), ResponseDataTypes.RDT_BatteryCharge));
            r.Dispose();
            return ret;
        }
    }
}
