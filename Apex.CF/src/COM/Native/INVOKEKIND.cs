/*
 * Tells IDispatch.Invoke and a FUNCDESC whether a member is called as a method, read as a property
 * or assigned (by value or by reference).
 */
namespace Apex.CF.COM.Native
{
    public enum INVOKEKIND
    {
        INVOKE_FUNC = 1,
        INVOKE_PROPERTYGET = 2,
        INVOKE_PROPERTYPUT = 4,
        INVOKE_PROPERTYPUTREF = 8
    }

}
