/*
 * Declares interop for the aygshell dialog-initialisation call, along with the structures and
 * codes used with it and with new-menu notifications. A caller fills SHINITDLGINFO and passes it
 * by reference to SHInitDialog. NMNEWMENUW mirrors a notification layout that begins with an
 * NMHDR.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.Win32API
{
    public class AygshellAPI
    {
        [DllImport("aygshell.dll")]
        public static extern int SHInitDialog(ref SHINITDLGINFO pshidi);

        public const uint IDM_NEWMENUMAX = 3000;
        [StructLayout(LayoutKind.Sequential)]
        public struct NMNEWMENUW{
            public WindowsAPI.NMHDR hdr;
            private String16Chars szReg1, szReg2, szReg3, szReg4, szReg5;
            /// <summary>
            /// The text is held in five 16-char slots laid out in sequence, and the getter joins
            /// them in order. The setter first blanks all five slots, so a shorter value leaves
            /// nothing behind from an earlier one. Slot n then gets the value from offset 16·(n−1).
            /// For example, a 40-char value fills slots 1–3 from offsets 0, 16 and 32, and slots 4
            /// and 5 stay blank. Last, char 15 of slot 5 is forced to '\0'.
            /// </summary>
            public string szReg {
                get {
                    return (string)szReg1 + (string)szReg2 + (string)szReg3 + (string)szReg4 + (string)szReg5;
                }
                set {
                    szReg1 = szReg2 = szReg3 = szReg4 = szReg5 = (String16Chars)"";
                    szReg1 = (String16Chars)value;
                    if (value.Length > 16)
                        szReg2 = (String16Chars)value.Substring(16);
                    if (value.Length > 32)
                        szReg3 = (String16Chars)value.Substring(32);
                    if (value.Length > 48)
                        szReg4 = (String16Chars)value.Substring(48);
                    if (value.Length > 64)
                        szReg5 = (String16Chars)value.Substring(64);
                    szReg5[15] = '\0';
                } //StringPtr and String16Chars are masochistic stringlike types.
            }
            
            public IntPtr hMenu;
            public Guid clsid;
        }

        public enum NewMenuNotification
        {
            /// <summary>
            /// The following codes count up from 1101: NMN_NEWMENUDESTROY is 1102,
            /// NMN_INVOKECOMMAND is 1103 and NMN_NEWBUTTONUPDATED is 1104.
            /// </summary>
            NMN_GETAPPREGKEY = 1101,
            NMN_NEWMENUDESTROY,
            NMN_INVOKECOMMAND,
            NMN_NEWBUTTONUPDATED
        }
        [Flags]
        public enum SHIDIFlag : uint
        {
            SHIDIF_DONEBUTTON = 0x0001,
            SHIDIF_SIZEDLG = 0x0002,
            SHIDIF_SIZEDLGFULLSCREEN = 0x0004,
            SHIDIF_SIPDOWN = 0x0008,
            SHIDIF_FULLSCREENNOMENUBAR = 0x0010,
            SHIDIF_EMPTYMENU = 0x0020
        }
        public enum SHIDIMask : uint
        {
            SHIDIM_FLAGS = 0x0001
        }
        public struct SHINITDLGINFO
        {
            public SHIDIMask dwMask;
            public IntPtr hDlg;
            public SHIDIFlag dwFlags;
        }
    }
}
