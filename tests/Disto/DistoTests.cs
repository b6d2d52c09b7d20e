using System;
using System.Runtime.InteropServices;
using Apex.Disto;
using Apex.Disto.DistoSDK;
using Xunit;

namespace PlusDraw.Tests.Disto
{
    // What comes back from the device before any native DistoSDK call decodes it. The distance value
    // itself (GetResponseDataAsFloatW) and the open/probe path need DistoSDK.dll: left for [B9].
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
    }
}
