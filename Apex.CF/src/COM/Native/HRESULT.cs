namespace Apex.CF.COM.Native
{
    /// <summary>
    /// Lists COM status codes as unsigned values, so failure codes with the high bit set need no
    /// unchecked cast. To compare an int result, convert it first, for example
    /// (HRESULT)unchecked((uint)hr). A set high bit means failure. S_FALSE is a success code that
    /// signals a negative answer rather than an error.
    /// </summary>
    public enum HRESULT : uint

    {
        S_OK = 0x00000000,
        S_FALSE = 0x00000001, 

        /// <summary>
        /// Generic failures follow, with their facility encoded in the upper word.
        /// </summary>
        E_UNEXPECTED = 0x8000FFFF, 
        E_NOTIMPL = 0x80004001, 
        E_OUTOFMEMORY = 0x8007000E, 
        E_INVALIDARG = 0x80070057, 
        E_NOINTERFACE = 0x80004002, 
        E_POINTER = 0x80004003, 
        E_HANDLE = 0x80070006, 
        E_ABORT = 0x80004004, 
        E_FAIL = 0x80004005, 
        E_ACCESSDENIED = 0x80070005, 

        
        /// <summary>
        /// The failures below come from IDispatch.Invoke and dispatch argument handling.
        /// </summary>
        DISP_E_UNKNOWNINTERFACE = 0x80020001,
        DISP_E_MEMBERNOTFOUND = 0x80020003,
        DISP_E_PARAMNOTFOUND = 0x80020004,
        DISP_E_TYPEMISMATCH = 0x80020005,
        DISP_E_UNKNOWNNAME = 0x80020006,
        DISP_E_NONAMEDARGS = 0x80020007,
        DISP_E_BADVARTYPE = 0x80020008,
        DISP_E_EXCEPTION = 0x80020009,
        DISP_E_OVERFLOW = 0x8002000A,
        DISP_E_BADINDEX = 0x8002000B,
        DISP_E_UNKNOWNLCID = 0x8002000C,
        DISP_E_ARRAYISLOCKED = 0x8002000D,
        DISP_E_BADPARAMCOUNT = 0x8002000E,
        DISP_E_PARAMNOTOPTIONAL = 0x8002000F,
        DISP_E_BADCALLEE = 0x80020010,
        DISP_E_NOTACOLLECTION = 0x80020011,
        
        DISP_E_DIVBYZERO = 0x80020012,
        DISP_E_BUFFERTOOSMALL = 0x80020013

    }
}
