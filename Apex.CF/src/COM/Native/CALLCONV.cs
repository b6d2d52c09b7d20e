/*
 * Lists the calling conventions recorded in a FUNCDESC, numbered from zero.
 */
namespace Apex.CF.COM.Native
{
    public enum CALLCONV
    {
        CC_FASTCALL,
        CC_CDECL,
        CC_MSCPASCAL,
        CC_PASCAL = CC_MSCPASCAL,
        /// <summary>
        /// CC_PASCAL is an alias, so CC_MACPASCAL follows CC_MSCPASCAL with the value 3.
        /// </summary>
        CC_MACPASCAL,
        CC_STDCALL,
        CC_FPFASTCALL,
        CC_SYSCALL,
        CC_MPWCDECL,
        CC_MPWPASCAL,
        CC_MAX
    }

}
