/*
 * Tells which kind of result ITypeComp.Bind placed in BINDPTR.
 */
namespace Apex.CF.COM.Native
{
    public enum DESCKIND
    {

        DESCKIND_NONE = 0,
        DESCKIND_FUNCDESC = 1,
        DESCKIND_VARDESC = 2,
        DESCKIND_TYPECOMP = 3,
        DESCKIND_IMPLICITAPPOBJ = 4,
        DESCKIND_MAX = 5
    }

}
