using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Apex.Disto;
using Apex.Disto.DistoSDK;
using Xunit;

namespace PlusDraw.Tests.Disto
{
    // What comes back from the device: the reply layout, the names of its codes, and (through the
    // DistoSDK.dll stand-in, a file playing the device) the events DistoConnection raises.
    public class DistoTests
    {
        // One data element as DistoSDK.dll writes it into GetResponseDataW's array under Mono x64:
        // five ints, then Data1 as 8 UTF-16 units at 24, Data2 and Space one byte each at 40, 41.
        [Fact]
        public void ReplyElementDecodesTypeAttributeUnitsAndData()
        {
            Assert.Equal(48, Marshal.SizeOf(typeof(ResponseData)));
            IntPtr p = Marshal.AllocHGlobal(48);
            try
            {
                for (int i = 0; i < 48; i++) Marshal.WriteByte(p, i, 0);
                Marshal.WriteInt32(p, 0, 32);                       // horizontal distance
                Marshal.WriteInt32(p, 4, (int)ResponseDataFormat.RDF_Float);
                Marshal.WriteInt32(p, 8, '0');                      // measured
                Marshal.WriteInt32(p, 12, '1');                     // feet
                Marshal.WriteInt32(p, 16, '.');
                string word = "+00001234";
                for (int i = 0; i < 8; i++) Marshal.WriteInt16(p, 24 + 2 * i, word[i]);
                Marshal.WriteByte(p, 40, (byte)word[8]);
                Marshal.WriteByte(p, 41, (byte)' ');

                ResponseData d = (ResponseData)Marshal.PtrToStructure(p, typeof(ResponseData));
                Assert.Equal(ResponseDataTypes.RDT_HorizontalDistance, d.Type);
                Assert.Equal(ResponseDataAttributes.RDA_Measured, d.Attribute);
                Assert.Equal(ResponseDataUnitsDimensionsLengths.DecimalFeetMeterSystemMode, d.UnitsDimensionsLengths);
                Assert.Equal(word, d.Data);
                Assert.Equal(' ', d.Space);
            }
            finally { Marshal.FreeHGlobal(p); }
        }

        // The names the sketch window switches on (Form_Document KeyPress, DistoConverter) for the
        // codes the device sends: instrument type of "N00N", key codes (word 5000), units chars.
        [Fact]
        public void DeviceCodesReadAsTheNamesTheSketchWindowUses()
        {
            Assert.Equal(DistoDeviceType.DistoPlus5, (DistoDeviceType)'I');
            Assert.Equal(DistoDeviceType.DistoPro4, (DistoDeviceType)'G');
            Assert.Equal(DistoDeviceType.DistoPlus, (DistoDeviceType)'I');

            var plus = new DistoConnection.DistoKeyEventArgs(5, DistoDeviceType.DDT_DistoPlus5);
            Assert.Equal(DistoPlus5KeyCodes.KEY_DISTANCE, plus.DistoPlus5Key);
            Assert.Equal(DistoPlus5KeyCodes.KEY_OFF, new DistoConnection.DistoKeyEventArgs(1, DistoDeviceType.DDT_DistoPlus5).DistoPlus5Key);
            int[] pro4 = { '1', '2', '3', '4', '6', '7', '8', '9', 1 };
            DistoPro4KeyCodes[] keys = { DistoPro4KeyCodes.KEY_1, DistoPro4KeyCodes.KEY_2, DistoPro4KeyCodes.KEY_3,
                DistoPro4KeyCodes.KEY_4, DistoPro4KeyCodes.KEY_6, DistoPro4KeyCodes.KEY_7, DistoPro4KeyCodes.KEY_8,
                DistoPro4KeyCodes.KEY_9, DistoPro4KeyCodes.KEY_ON };
            for (int i = 0; i < pro4.Length; i++)
                Assert.Equal(keys[i], new DistoConnection.DistoKeyEventArgs(pro4[i], DistoDeviceType.DDT_DistoPro4).DistoPro4Key);

            Assert.Equal(ResponseDataUnitsDimensionsLengths.MillimeterMode, (ResponseDataUnitsDimensionsLengths)'0');
            Assert.Equal(ResponseDataUnitsDimensionsLengths.DecimalInchMode, (ResponseDataUnitsDimensionsLengths)'2');
            Assert.Equal(ResponseDataUnitsDimensionsLengths.FractionalInchMode, (ResponseDataUnitsDimensionsLengths)'3');
            Assert.Equal(ResponseDataUnitsDimensionsLengths.FeetFractionalInchMode, (ResponseDataUnitsDimensionsLengths)'8');
        }

        // The device, played by lines appended to the file the port is mapped to, is probed as a
        // DistoPlus5; each measured, slope, entered or plain distance arrives as its event with its
        // value in the sketch's unit (metres for mm, inches for 1/10 in), and a key word as its key.
        [Fact]
        public void DeviceLinesArriveAsDistanceAndKeyEvents()
        {
            string device = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("PLUSDRAW_DISTO_COM71", device);
            var seen = new List<string>();
            using (var disto = new DistoConnection("COM71:"))
            {
                Assert.True(disto.IsReady);
                Assert.Equal(DistoDeviceType.DistoPlus5, disto.DeviceType);
                DistoConnection.DistoDistanceEventHandler record = (o, e) => seen.Add(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                    e.Distance.CalculationMethod, e.Distance.Distance, e.Distance.Units, e.Distance.InputMethod));
                disto.HorizontalDistance += record;
                disto.SlopeDistance += record;
                disto.EnteredDistance += record;
                disto.KeyPress += (o, e) => seen.Add("key " + (int)e.DistoPlus5Key);

                string[,] cases = {
                    { "32..00+00003456", "HorizontalDistance 3.456 MillimeterMode RDA_Measured" },
                    { "31..00+00001500 51....+0000+002", "SlopeDistance 1.5 MillimeterMode RDA_Measured" },
                    { "30..12+00001205", "EnteredDistance 120.5 DecimalInchMode RDA_ManuallyEntered" },
                    { "2.75", "HorizontalDistance 2.75 MillimeterMode RDA_Measured" },
                    { "5000..00+00000005", "key " + (int)DistoPlus5KeyCodes.KEY_DISTANCE },
                };
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    File.AppendAllText(device, cases[i, 0] + "\r\n");
                    DateTime end = DateTime.Now.AddSeconds(5);
                    while (seen.Count <= i && DateTime.Now < end)
                        Application.DoEvents();
                    Assert.Equal(cases[i, 1], seen.Count > i ? seen[i] : "nothing");
                }
                Assert.True(disto.CloseConnection());
            }
            File.Delete(device);
        }

        // A port that no setting maps, or that maps to no file, does not open; the constructor
        // (PlusDraw's start) carries on.
        [Fact]
        public void PortWithoutDeviceFileStaysClosed()
        {
            Environment.SetEnvironmentVariable("PLUSDRAW_DISTO_COM72", Path.Combine(Path.GetTempPath(), "no-such-disto"));
            foreach (string port in new[] { "COM72:", "COM73:" })
            {
                var disto = new DistoConnection(port);
                Assert.False(disto.IsOpen);
                Assert.False(disto.IsReady);
            }
        }
    }
}
