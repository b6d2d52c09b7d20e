namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Subject
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("367F8EF2-3422-44E5-AE5A-9722B9755717")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Subject {
        
        /// <summary>
        /// AppraisalAddress
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.String AppraisalAddress { get; set; }
        
        /// <summary>
        /// AppraisalName
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.String AppraisalName { get; set; }
        
        /// <summary>
        /// Borrower
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.String Borrower { get; set; }
        
        /// <summary>
        /// CaseNumber
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.String CaseNumber { get; set; }
        
        /// <summary>
        /// City
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        System.String City { get; set; }
        
        /// <summary>
        /// County
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.String County { get; set; }
        
        /// <summary>
        /// FileNumber
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.String FileNumber { get; set; }
        
        /// <summary>
        /// Lender
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.String Lender { get; set; }
        
        /// <summary>
        /// LenderAddress
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.String LenderAddress { get; set; }
        
        /// <summary>
        /// PropertyAddress
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.String PropertyAddress { get; set; }
        
        /// <summary>
        /// State
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.String State { get; set; }
        
        /// <summary>
        /// Zipcode
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.String Zipcode { get; set; }
    }
}
