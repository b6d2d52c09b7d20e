namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Insert_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("18C186FB-891B-4102-A106-9548464B7FB9")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Insert_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// InsertionPoint
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        Apex.DOM.IAXF_DPOINT2D InsertionPoint { get; set; }
        
        /// <summary>
        /// Name
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.String Name { get; set; }
        
        /// <summary>
        /// RotationAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Double RotationAngle { get; set; }
        
        /// <summary>
        /// Scale
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        Apex.DOM.IAXF_DPOINT2D Scale { get; set; }
    }
}
