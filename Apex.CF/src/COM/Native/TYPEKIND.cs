/*
 * Tells what kind of type a type library entry describes.
 */
namespace Apex.CF.COM.Native
{
    public enum TYPEKIND
    {
        TKIND_ENUM,
        TKIND_RECORD,
        TKIND_MODULE,
        TKIND_INTERFACE,
        TKIND_DISPATCH,
        TKIND_COCLASS,
        TKIND_ALIAS,
        TKIND_UNION,
        TKIND_MAX
    }

}
