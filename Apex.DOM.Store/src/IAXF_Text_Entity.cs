namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Text_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("F01CAB48-D13A-4BE3-9F6E-718011DD4482")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Text_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// Height
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Double Height { get; set; }
        
        /// <summary>
        /// InsertionPoint
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        Apex.DOM.IAXF_DPOINT2D InsertionPoint { get; set; }
        
        /// <summary>
        /// ObliqueAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        System.Double ObliqueAngle { get; set; }
        
        /// <summary>
        /// RotationAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Double RotationAngle { get; set; }
        
        /// <summary>
        /// ScaleX
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.Double ScaleX { get; set; }
        
        /// <summary>
        /// Text
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.String Text { get; set; }
        
        /// <summary>
        /// TextName
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        System.String TextName { get; set; }
    }
}
