namespace Apex.CF.COM.Native
{
    /// <summary>
    /// Tells how a described function is reached: virtually, statically or through dispatch.
    /// </summary>
    public enum FUNCKIND
    {
        FUNC_VIRTUAL,
        FUNC_PUREVIRTUAL,
        FUNC_NONVIRTUAL,
        FUNC_STATIC,
        FUNC_DISPATCH
    }

}
