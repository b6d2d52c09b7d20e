using System;
using System.Runtime.InteropServices;
using Apex.CF;
using Win32API = Apex.CF.Win32API;

namespace Apex.Disto
{
    namespace DistoSDK
    {
        public class DistoAPI
        {
            // These are the "raw" functions that you should pass strings into.
            // You should have limited need to use these routines directly.

            [DllImport("DistoSDK.dll", EntryPoint = "OpenConnectionW", CharSet = CharSet.Unicode)]
            public static extern int OpenConnection([MarshalAs(UnmanagedType.LPWStr)] string devicename, ref Connection connection);

            [DllImport("DistoSDK.dll", EntryPoint = "OpenSplitConnectionW", CharSet = CharSet.Unicode)]
            public static extern int OpenSplitConnection([MarshalAs(UnmanagedType.LPWStr)] string inboundDeviceName, [MarshalAs(UnmanagedType.LPWStr)] string outboundDeviceName, ref Connection connection);

            [DllImport("DistoSDK.dll", EntryPoint = "CloseConnection", CharSet = CharSet.Unicode)]
            public static extern int CloseConnection(ref Connection connection);

            [DllImport("DistoSDK.dll", EntryPoint = "BlockForResponse", CharSet = CharSet.Unicode)]
            public static extern int BlockForResponse(ref Connection connection);

            [DllImport("DistoSDK.dll", EntryPoint = "ResponseCapacityW", CharSet = CharSet.Unicode)]
            public static extern void ResponseCapacity(uint size, ref Response response);

            [DllImport("DistoSDK.dll", EntryPoint = "FreeResponseW", CharSet = CharSet.Unicode)]
            public static extern void FreeResponse(ref Response response);

            [DllImport("DistoSDK.dll", EntryPoint = "GetNextResponseW", CharSet = CharSet.Unicode)]
            public static extern int GetNextResponse(ref Connection connection, ref Response response);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseAsErrorW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseAsError(ref Response response, ref int code, ref IntPtr pperror);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseAsFormattedTextW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseAsFormattedText(ref Response response, ref ResponseFormattedText Text);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataCountW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataCount(ref Response response, ref uint count);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseData(ref Response response, [In, Out, MarshalAs(UnmanagedType.LPArray)] ResponseData[] data, uint length, ref uint numused);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataIndexW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataIndex(ref Response response, uint index, ref ResponseData data);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataAsFloatW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataAsFloat(ref ResponseData data, ref float number);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataAs2FloatsW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataAs2Floats(ref ResponseData data, ref float number1, ref float number2);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataAsLongW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataAsInt(ref ResponseData data, ref int number);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataAs2LongsW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataAs2Ints(ref ResponseData data, ref int number1, ref int number2);

            [DllImport("DistoSDK.dll", EntryPoint = "GetResponseDataAsTextW", CharSet = CharSet.Unicode)]
            public static extern int GetResponseDataAsText(ref ResponseData data, [In, Out] char[] text);

            [DllImport("DistoSDK.dll", EntryPoint = "SendCommandW", CharSet = CharSet.Unicode)]
            public static extern int SendCommand(ref Connection connection, [MarshalAs(UnmanagedType.LPWStr)] string command, ref Response response, bool waitresponse);

            public class OfflineCommands
            {
                public const string OFFLINE_ON = "a";
                public const string OFFLINE_ONLINE = "A";
                public const string OFFLINE_OFF = "b";
                public const string OFFLINE_STOP_CLEAR = "c";
                public const string OFFLINE_DISTANCE_MEASUREMENT = "g";
                public const string OFFLINE_TRACKING = "h";
                public const string OFFLINE_SIGNAL_MEASUREMENTS = "k";
                public const string OFFLINE_LASER_ON = "o";
                public const string OFFLINE_LASER_OFF = "p";
                public const string OFFLINE_SOFTWARE_VERSION = "N00N";
                public const string OFFLINE_HARDWARE_VERSION = "N01N";
                public const string OFFLINE_SERIAL_NUMBER = "N02N";
                public const string OFFLINE_DATE_OF_PRODUCTION = "N03N";
                public const string OFFLINE_CHECK_BATTERY_CHARGE = "v";
                public const string OFFLINE_CHECK_TEMPERATURE = "t";
            }

            
            public class OnlineCommands
            {
                // These constants are the raw commands to be passed into the SendCommand() function.
                // Useful to also query the API functions available in DistoSDK.dll containing the keyword "ONLINE_".
                // Other than with the offline commands, the device must be put into online mode before sending these
                // commands, and it must be put back offline before responding to keypad hits.

                public const string ONLINE_QUIT_ONLINE_MODE = "B";
                public const string ONLINE_DISTANCE_MEASUREMENT = "G";
                public const string ONLINE_TRACKING = "H";
                public const string ONLINE_SET_BAUD_RATE_600 = "N70N1N";
                public const string ONLINE_SET_BAUD_RATE_1200 = "N70N2N";
                public const string ONLINE_SET_BAUD_RATE_2400 = "N70N3N";
                public const string ONLINE_SET_BAUD_RATE_4800 = "N70N4N";
                public const string ONLINE_SET_BAUD_RATE_9600 = "N70N5N";
                public const string ONLINE_SET_BAUD_RATE_19200 = "N70N6N";
                public const string ONLINE_BACK_LIGHT_ON = "LIGHT 1";
                public const string ONLINE_BACK_LIGHT_OFF = "LIGHT 0";
                public const string ONLINE_DELETE_DISPLAY = "CDISP";
                public const string ONLINE_READ_KEYPAD_WAIT = "KEY 0";
                public const string ONLINE_END_COVER_OUTPUT = "ENDCOVER";
                public const string ONLINE_DELETE_ALL_DATA = "DELALLDATA";
                public const string ONLINE_READ_ENTIRE_DATA_MEMORY = "GETALLDATA";

                // Assorted Online Commands that require you to prepare them

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_DISPLAY_SMALLW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_DISPLAY_SMALL(uint x, uint y, [MarshalAs(UnmanagedType.LPWStr)] string str);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_DISPLAY_MEDIUMW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_DISPLAY_MEDIUM(uint x, uint y, [MarshalAs(UnmanagedType.LPWStr)] string str);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_DISPLAY_LARGEW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_DISPLAY_LARGE(uint x, uint y, [MarshalAs(UnmanagedType.LPWStr)] string str);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_TEST_DISPLAYW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_TEST_DISPLAY(TEST_DISPLAYS testdisplay);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_READ_KEYPADW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_READ_KEYPAD(uint timeout);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_OUTPUT_BEEP_SOUNDW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_OUTPUT_BEEP_SOUND(uint length);

                [DllImport("DistoSDK.dll", EntryPoint = "ONLINE_READ_MEMORYW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr ONLINE_READ_MEMORY(uint start, uint end);

                // below commands assume that the atrribute for the char* is LPArray, and so it will try to free the memory.
                // since these are constants, we're not allocating memory, so we must work around this.
                private const string PREFIX_ONLINE_DISPLAY_SMALL = "DISPS ";
                private const string PREFIX_ONLINE_DISPLAY_MEDIUM = "DISPM ";
                private const string PREFIX_ONLINE_DISPLAY_LARGE = "DISPL ";
                private const string PREFIX_ONLINE_TEST_DISPLAY = "DISPTEST ";
                private const string PREFIX_ONLINE_READ_KEYPAD = "KEY ";
                private const string PREFIX_ONLINE_OUTPUT_BEEP_SOUND = "BEEP ";
                private const string PREFIX_ONLINE_READ_MEMORY = "GETDATA ";
            }

            public class DistoPlusCommands
            {
                // below commands assume that the atrribute for the char* is LPArray, and so it will try to free the memory.
                // since these are constants, we're not allocating memory, so we must work around this.
                private const string PREFIX_DPLUS_SELECT_MAP = "sm ";
                public const string DPLUS_GET_MAP = "gm";
                private const string PREFIX_DPLUS_SETKEYCONFIGFLAG = "sk ";
                public const string DPLUS_STOREKEYCONFIG = "sto";
                public const string DPLUS_CONFIRM = "cfm";
                public const string DPLUS_BEEPOFF = "cfb 0";
                public const string DPLUS_BEEPON = "cfb 1";
                public const string DPLUS_BEEPDOUBLE = "cfb 2";
                public const string DPLUS_GETSTATE = "sta";
                private const string PREFIX_DPLUS_SETDEVICENAME = "dn ";

                [DllImport("DistoSDK.dll", EntryPoint = "DPLUS_SELECT_MAPW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr DPLUS_SELECT_MAP(MapMode mode);

                [DllImport("DistoSDK.dll", EntryPoint = "DPLUS_SETKEYCONFIGFLAGW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr DPLUS_SETKEYCONFIGFLAG(DistoPlus5KeyCodes key, KeyConfigFlag flags);

                [DllImport("DistoSDK.dll", EntryPoint = "DPLUS_SETDEVICENAMEW", CharSet = CharSet.Unicode)]
                public static extern Win32API.StringPtr DPLUS_SETDEVICENAME([MarshalAs(UnmanagedType.LPWStr)] string deviceName);
            }
        }

        /// <summary>
        /// API definition of a raw Disto Response data type
        /// Note that some applications will not need to use these constructs if their API wrapper
        /// is careful about marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Response : IDisposable
        {
            public ResponseTypes Type;
            public Win32API.StringPtr String;
            public uint StringSize;
            public void Dispose() { DistoAPI.FreeResponse(ref this); }
        }
        /// <summary>
        /// API definition of the two different actual physical devices - DistoPro4 and DistoPlus5.
        /// </summary>
        public enum DistoDeviceType { DDT_None, DDT_DistoPro4 = 'G', DDT_DistoPlus5 = 'I', DistoPro4 = DDT_DistoPro4, DistoPlus5 = DDT_DistoPlus5, DistoPlus = DDT_DistoPlus5 };

        /// <summary>
        /// API definition for a DistoPlus response that contains formatted text and alot of spaces.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ResponseFormattedText
        {
            public char Exclamation;
            private Win32API.String16Chars Text1;
            private Win32API.String8Chars Text2;
            private Win32API.String4Chars Text3;
            private Win32API.String2Chars Text4;
            public char Space;

            /// <summary>
            /// Access to the true text of this response (not including unnecessary spaces)
            /// </summary>
            public string Text
            {
                get { return (string)Text1 + (string)Text2 + (string)Text3 + (string)Text4; }
                set
                {
                    Text1 = "";
                    Text2 = "";
                    Text3 = "";
                    Text4 = "";
                    Text1 = value;
                    if (value.Length > 16)
                        Text2 = value.Substring(16);
                    if (value.Length > 24)
                        Text3 = value.Substring(24);
                    if (value.Length > 28)
                        Text4 = value.Substring(28);
                }
            }
        }

        /// <summary>
        /// API definition for a response containing data fields (i.e. measured or problem data)
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ResponseData
        {
            public ResponseDataTypes Type;
            public ResponseDataFormat Format;
            public ResponseDataAttributes Attribute;
            public ResponseDataUnitsDimensionsLengths UnitsDimensionsLengths;
            public ResponseDataUnitsDimensionsAngle UnitsDimensionsAngle;
            private Win32API.String8Chars Data1;
            private char Data2;
            public char Space;

            /// <summary>
            /// Access to the true text of this response (not including unnecessary spaces)
            /// </summary>
            public string Data
            {
                get { return Data2 == '\0' ? (string)Data1 : (string)Data1 + Data2; }
                set
                {
                    Data1 = "";
                    Data2 = '\0';
                    Data1 = value;
                    if (value.Length > 8)
                        Data2 = value.Substring(8, 1)[0];
                }
            }
        }

        /// <summary>
        /// API description of a connection.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Connection
        {
            public IntPtr DistoConnection;
            public IntPtr DistoOutboundConenction;
        }

        /// <summary>
        /// API definition of key codes for default Disto_Plus5 buttons.
        /// </summary>
        public enum DistoPlus5KeyCodes
        {
            DPl5KC_On_Off = 0x01,
            DPl5KC_Mult_Timer = 2,
            DPl5KC_Menu = 3,
            DPl5KC_Plus = 4,
            DPl5KC_Distance = 5,
            DPl5KC_Equal_Enter = 6,
            DPl5KC_Clear = 7,
            DPl5KC_Minus = 8,
            DPl5KC_Single_TrackingMode = 9,
            DPl5KC_Light = 0x0A,
            DPl5KC_Max_Min_Tracking = 0x0B,
            DPl5KC_Area_Volume = 0x0C,
            DPl5KC_Reference = 0x0D,
            DPl5KC_Pythagoras = 0x0E,
            DPl5KC_Store_Recall_Stack = 0x0F,
            DPl5KC_Bluetooth = 0x25,
            DistanceMeter5 = DPl5KC_Distance,
            KEY_DISTANCE = DPl5KC_Distance,
            KEY_OFF = DPl5KC_On_Off,
            KEY_MEMORY = DPl5KC_Store_Recall_Stack,
            // Keys of another keypad that no code above names; their numbers are not the SDK's.
            KEY_DISPLAY_2D = 0x100,
            KEY_DISPLAY_3D,
            KEY_LEVEL_TARGET,
            KEY_CHECK,
            KEY_EDIT,
            KEY_SIZE,
            KEY_HEIGHT_AREA,
            KEY_VOLUME_MARK,
            KEY_COVER_MEASURE,
            KEY_FACTOR,
            KEY_ADD_MARK,
            KEY_MEASURE,
        }

        /// <summary>
        /// API definition of key codes for deafult Disto Pro 4 buttons.
        /// </summary>
        public enum DistoPro4KeyCodes
        {
            DP4KC_None = 0x00,
            DP4KC_On_Distance = 0x01,
            DP4KC_Menu = 0x02,
            DP4KC_Multiplication = 0x03,
            DP4KC_Addition_MenuUp = 0x04,
            DP4KC_Subtraction_MenuDown = 0x05,
            DP4KC_Equals_Execute = 0x06,
            DP4KC_Clear_Delete_Undo = 0x07,
            DP4KC_Undefined = 0x14,
            DP4KC_Off = 0x15,
            DP4KC_Zero = '0',
            DP4KC_One = '1',
            DP4KC_Two = '2',
            DP4KC_Three = '3',
            DP4KC_Four = '4',
            DP4KC_Five = '5',
            DP4KC_Six = '6',
            DP4KC_Seven = '7',
            DP4KC_Eight = '8',
            DP4KC_Nine = '9',
            KEY_ON = DP4KC_On_Distance,
            KEY_1 = DP4KC_One,
            KEY_2 = DP4KC_Two,
            KEY_3 = DP4KC_Three,
            KEY_4 = DP4KC_Four,
            KEY_6 = DP4KC_Six,
            KEY_7 = DP4KC_Seven,
            KEY_8 = DP4KC_Eight,
            KEY_9 = DP4KC_Nine,
            KEY_INCH = 0x100,	// no code above names it; the number is not the SDK's
        }

        /// <summary>
        /// API definition of the raw format of responses.
        /// </summary>
        public enum ResponseTypes
        {
            RT_Unknown_or_Plaintext = 0,
            RT_PowerOn_Ready = 1,
            RT_Ready = 2,
            RT_Error = 3,
            RT_FormattedText = 4,
            RT_Data = 5,
            RT_NoResponse = -1,	// SendCommand returned before the device answered
        }

        /// <summary>
        /// API definition of what a ResponseData will contain.
        /// </summary>
        public enum ResponseDataTypes
        {
            RDT_UnknownOrNotData = 0,
            RDT_Pointnumber = 11,
            RDT_DeviceNumber = 12,
            RDT_ModuleNumber = 12,
            RDT_IntrumentTypeAndSWVersion = 13,
            RDT_HardwareVersion = 14,
            RDT_DateOfProduction = 15,
            RDT_Angle = 22,
            RDT_EnteredDistance = 30,
            RDT_SlopeDistance = 31,
            RDT_HorizontalDistance = 32,
            RDT_DifferenceInElevation = 33,
            RDT_Temperature = 40,
            RDT_DistanceAccuracy = 51,
            RDT_MeasuringSignalTest = 53,
            RDT_CodingTheMeasurement1 = 71,
            RDT_CodingTheMeasurement2 = 72,
            RDT_CodingTheMeasurement3 = 73,
            RDT_CodingTheEndCover = 202,
            RDT_AreaOutput = 314,
            RDT_VolumeOutput = 315,
            RDT_PrintSerialNumber = 940,
            RDT_BatteryCharge = 996,
            RDT_BlueTooth_ActualPowerMode = 4001,
            RDT_BlueTooth_PowerModeSettings = 4001,
            RDT_KeyCodes = 5000,
            RDT_KeyFunction_2ndLayer = 5001,
        }

        public enum EndCoverCodes { ECC_Two, ECC_OneOnRight, ECC_OneOnLeft, ECC_None };

        /// <summary>
        /// API definition of the way in which measured data is represented by a ResponseData() structure.
        /// </summary>
        public enum ResponseDataFormat
        {
            RDF_Unknown = 0,
            RDF_Float = 1,
            RDF_2Floats = 2,
            RDF_Int = 3,
            RDF_2Ints = 4,
            RDF_Text = 5,
        }

        /// <summary>
        /// API definition of the way in which a Disto may declare attributes related to entered data.
        /// </summary>
        public enum ResponseDataAttributes
        {
            RDA_Unknown = 0,
            RDA_NoAttribue = 0x2E,
            RDA_Measured = 0x30,
            RDA_ManuallyEntered = 0x31
        }

        /// <summary>
        /// API definiton of the way in which a Disto may represent data with units of lengths.
        /// </summary>
        public enum ResponseDataUnitsDimensionsLengths
        {
            RDUDL_Unknown = 0,
            RDUL_NoUnits = 0x2E,
            RDUL_mm = 0x30,
            RDUL_ft = 0x31,
            RDUL_1div10_inches = 0x32,
            RDUL_1div32_inches = 0x33,
            RDUL_1div10_mm = 0x36,
            RDUL_ft_in_1div16_in = 0x38,
            RDUL_ft_in_1div32_in = 0x39,
            MillimeterMode = RDUL_mm,
            DecimalFeetMeterSystemMode = RDUL_ft,
            DecimalInchMode = RDUL_1div10_inches,
            FractionalInchMode = RDUL_1div32_inches,
            FeetFractionalInchMode = RDUL_ft_in_1div16_in,
            DecimalFeetFeetInchMode = RDUL_ft_in_1div32_in,
            // Modes that no units code above names; their numbers are not the SDK's.
            FractionalFeetMeterSystemMode = 0x100,
        }

        /// <summary>
        /// API definiton of the way in which a Disto represents data with units of angle.
        /// </summary>
        public enum ResponseDataUnitsDimensionsAngle
        {
            RDUA_NoUnits = 0x2E,
            RDUA_1div10decimals360deg = 0x30,
        }

        /// <summary>
        /// Built-in map selection
        /// </summary>
        public enum MapMode
        {
            MpMd_Standard,
            MpMd_Undefined,
        }

        /// <summary>
        /// Key config flags
        /// </summary>
        public enum KeyConfigFlag
        {
            NoFunction = 0x00,
            OriginalFunction = 0x01,
            SendMeasurement = 0x02,
            SendKey = 0x04,
            Stay2nd = 0x08,
            Confirm = 0x10,
            DefaultKeyConfig = OriginalFunction | SendMeasurement,
            Key2onlyConfig = SendKey,
        };

        /// <summary>
        /// Provides some basic API definitions for the test displays (Online functions)
        /// </summary>
        public enum TEST_DISPLAYS
        {
            TD_VerticalLines,
            TD_VerticalLinesDisplaced,
            TD_HorizontalLines,
            TD_HorizontalLinesDisplaced,
            TD_CheckerboardPattern,
            TD_CheckerboardPatternDisplaced,
            TD_WritesOnlineDisto,
        }
    }
}
