/*
 * Wraps one DistoConnection so that online device commands, such as display, keypad, backlight,
 * beep and measurement, are single method calls. Each method calls GoOnline on the shared
 * connection before sending, and most call ThrowOnUnready first. Some commands are fixed
 * constants. Others are built by DistoAPI.OnlineCommands functions from the caller's arguments:
 * wait time, coordinates with text, a test pattern or a beep interval. Replies become a bool
 * through CheckReady, a DistoDistance, or an EndCoverCodes value unpacked from the reply data.
 */
using System;
using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
    /// <summary>
    /// Allows support for the online commands which are used by many of the Disto devices.
    /// This class wraps up the raw API functions to make it easier to use.
    /// </summary>
    public class OnlineDisto
    {
        /// <summary>
        /// The one connection that every command goes through; a constructor sets it and nothing in
        /// this class replaces it.
        /// </summary>
        private DistoConnection m_Connection = null;
        public DistoConnection Connection { get { return m_Connection; } }
        public OnlineDisto() { m_Connection = new DistoConnection(); }
        public OnlineDisto(string connectionName)
        {
            m_Connection = new DistoConnection(connectionName);
            // The switch to online is made only when the connection reports IsReady, so
            // constructing with an unready connection does not fail here.
            if (m_Connection.IsReady)
                m_Connection.GoOnline();
        }
        /// <summary>
        /// Lets code in this assembly wrap an existing connection instead of opening a new one.
        /// </summary>
        internal OnlineDisto(DistoConnection connection) { m_Connection = connection; }

        public DistoDistance DistanceMeasurement()
        {
            // These two measurement methods call GoOnline without calling ThrowOnUnready first.
            m_Connection.GoOnline();
            return new DistoDistance(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DISTANCE_MEASUREMENT));
        }
        public DistoDistance TrackDistance()
        {
            m_Connection.GoOnline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_TRACKING);
            // Only an RT_Data reply becomes a DistoDistance; any other reply type gives null.
            if (r.Type == ResponseTypes.RT_Data)
                return new DistoDistance(r);
            else
                return null;
        }
        public bool TurnBackLightOn()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_BACK_LIGHT_ON));
        }
        public bool TurnBackLightOff()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_BACK_LIGHT_OFF));
        }
        public bool DeleteDisplay()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DELETE_DISPLAY));
        }
        public bool ReadKey()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            // Only CheckReady's verdict on the reply is returned; no key value is read from it.
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_READ_KEYPAD_WAIT));
        }
        public bool ReadKey(uint waitTime)
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            // The caller's wait time goes unchanged into the command builder.
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_READ_KEYPAD(waitTime)));
        }
        public EndCoverCodes GetEndCoverType()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            DistoResponse r = m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_END_COVER_OUTPUT);
            // The reply value is cast to int and then to EndCoverCodes; a C# enum cast accepts any
            // int, so a code with no named member still comes back without error.
            EndCoverCodes ret = (EndCoverCodes)(int)DistoResponse.GetData(DistoResponse.GetResponseDataType(DistoResponse.GetResponseData(r), ResponseDataTypes.RDT_CodingTheEndCover));
            r.Dispose();
            return ret;
        }
        public bool DeleteAllData()
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DELETE_ALL_DATA));
        }
        /// <summary>
        /// Chooses which of the three display command builders DisplayText uses.
        /// </summary>
        public enum TextSize { Small, Medium, Large };
        public bool DisplayText(string text, TextSize displaySize, uint x, uint y)
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            // Each size maps to its own builder. For example, Medium with x 10 and y 20 sends
            // ONLINE_DISPLAY_MEDIUM(10, 20, text).
            if (displaySize == TextSize.Small)
                return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DISPLAY_SMALL(x, y, text)));
            else if (displaySize == TextSize.Medium)
                return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DISPLAY_MEDIUM(x, y, text)));
            else if (displaySize == TextSize.Large)
                return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_DISPLAY_LARGE(x, y, text)));
            // This is reached only for a TextSize value outside the three named ones, such as a
            // cast integer. Nothing is sent then, although ThrowOnUnready and GoOnline have
            // already run.
            return false;
        }
        /// <summary>
        /// Fills the screen with one of the patterns specified.
        /// </summary>
        /// <param name="pattern">Pattern to display on screen</param>
        /// <returns>True if success</returns>
        public bool FillScreen(TEST_DISPLAYS pattern)
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            // The chosen TEST_DISPLAYS value goes straight into the command builder.
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_TEST_DISPLAY(pattern)));
        }
        public bool BeepSound(uint interval)
        {
            m_Connection.ThrowOnUnready();
            m_Connection.GoOnline();
            // The interval goes unchanged into the beep command builder, and the result is only
            // whether the reply was ready.
            return DistoResponse.CheckReady(m_Connection.SendCommand(DistoAPI.OnlineCommands.ONLINE_OUTPUT_BEEP_SOUND(interval)));
        }
    }
}
