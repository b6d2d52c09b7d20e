/*
 * Reserved member IDs used with IDispatch.Invoke; for example, DISPID_NEWENUM returns an
 * IEnumVARIANT.
 */
namespace Apex.CF.COM.Native
{
    public enum DISPID
    {
        DISPID_VALUE = 0,
        DISPID_UNKNOWN = -1,
        DISPID_PROPERTYPUT = -3,
        DISPID_NEWENUM = -4,
        DISPID_EVALUATE = -5,
        DISPID_CONSTRUCTOR = -6,
        DISPID_DESTRUCTOR = -7,
        DISPID_COLLECT = -8
    }

}
