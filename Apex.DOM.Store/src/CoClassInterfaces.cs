namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// AXS_Store
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("FDFB4F99-42B6-47CC-A14A-7939D5684D20")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXS_StoreClass))]
    public interface AXS_Store : Apex.DOM.IAXS_Store {
    }
    
    /// <summary>
    /// AXF_Collection
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("34DBEBF0-CB76-41E3-88AF-14948A2E59BB")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_CollectionClass))]
    public interface AXF_Collection : Apex.DOM.IAXF_Collection {
    }
    
    /// <summary>
    /// AXF_Header
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("839BF160-6841-41C4-941B-624743ACBD06")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_HeaderClass))]
    public interface AXF_Header : Apex.DOM.IAXF_Header {
    }
    
    /// <summary>
    /// AXF_Subject
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("367F8EF2-3422-44E5-AE5A-9722B9755717")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_SubjectClass))]
    public interface AXF_Subject : Apex.DOM.IAXF_Subject {
    }
    
    /// <summary>
    /// AXF_Page
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("4B6A3C4B-93A0-4057-A9B2-EA1B169EC5BF")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_PageClass))]
    public interface AXF_Page : Apex.DOM.IAXF_Page {
    }
    
    /// <summary>
    /// AXF_Text
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("EB103E4C-FC66-407D-8DCB-C730987F531A")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_TextClass))]
    public interface AXF_Text : Apex.DOM.IAXF_Text {
    }
    
    /// <summary>
    /// AXF_LOGFONT
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("92A06C51-CFB1-4CE3-AB49-8BFD68716195")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_LOGFONTClass))]
    public interface AXF_LOGFONT : Apex.DOM.IAXF_LOGFONT {
    }
    
    /// <summary>
    /// AXF_Area
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("1FCBF958-84BD-4F33-B073-04E4C907BD34")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_AreaClass))]
    public interface AXF_Area : Apex.DOM.IAXF_Area {
    }
    
    /// <summary>
    /// AXF_Block
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("2DBB673C-99FB-493D-AC17-21831DA747D5")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_BlockClass))]
    public interface AXF_Block : Apex.DOM.IAXF_Block {
    }
    
    /// <summary>
    /// AXF_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("E69C0FEC-3F0B-4297-85B6-F1BDAC24D22C")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_EntityClass))]
    public interface AXF_Entity : Apex.DOM.IAXF_Entity {
    }
    
    /// <summary>
    /// AXF_Arc_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("03A19EB7-B5A4-4EBE-8AB5-A39A952116D2")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Arc_EntityClass))]
    public interface AXF_Arc_Entity : Apex.DOM.IAXF_Arc_Entity {
    }
    
    /// <summary>
    /// AXF_Circle_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("39FFB1DE-3636-4813-9CD8-882783C7F691")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Circle_EntityClass))]
    public interface AXF_Circle_Entity : Apex.DOM.IAXF_Circle_Entity {
    }
    
    /// <summary>
    /// AXF_Ellipse_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("D881B03B-CB8C-41F2-A0A5-01CBCD9FEE59")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Ellipse_EntityClass))]
    public interface AXF_Ellipse_Entity : Apex.DOM.IAXF_Ellipse_Entity {
    }
    
    /// <summary>
    /// AXF_Line_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("6D9EFE25-58AA-42C0-82D8-BC577C8B299C")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Line_EntityClass))]
    public interface AXF_Line_Entity : Apex.DOM.IAXF_Line_Entity {
    }
    
    /// <summary>
    /// AXF_Polyline_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("977D578A-D480-45F1-82BC-99CFB3F2A65B")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Polyline_EntityClass))]
    public interface AXF_Polyline_Entity : Apex.DOM.IAXF_Polyline_Entity {
    }
    
    /// <summary>
    /// AXF_Insert_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("18C186FB-891B-4102-A106-9548464B7FB9")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Insert_EntityClass))]
    public interface AXF_Insert_Entity : Apex.DOM.IAXF_Insert_Entity {
    }
    
    /// <summary>
    /// AXF_Point_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("4A063AFC-93A0-4322-8387-F05F8EDDA675")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Point_EntityClass))]
    public interface AXF_Point_Entity : Apex.DOM.IAXF_Point_Entity {
    }
    
    /// <summary>
    /// AXF_Text_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("F01CAB48-D13A-4BE3-9F6E-718011DD4482")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Text_EntityClass))]
    public interface AXF_Text_Entity : Apex.DOM.IAXF_Text_Entity {
    }
    
    /// <summary>
    /// AXF_Vertex_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("B95AB44B-230A-4D5A-B07F-A66BCA057109")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_Vertex_EntityClass))]
    public interface AXF_Vertex_Entity : Apex.DOM.IAXF_Vertex_Entity {
    }
    
    /// <summary>
    /// AXF_DPOINT2D
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("619E1655-B101-4A00-99D5-8AEE078D29D6")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_DPOINT2DClass))]
    public interface AXF_DPOINT2D : Apex.DOM.IAXF_DPOINT2D {
    }
    
    /// <summary>
    /// AXF_DPOINT3D
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("274FFADB-64AA-4290-A31C-DD3E927E3A1C")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(Apex.DOM.AXF_DPOINT3DClass))]
    public interface AXF_DPOINT3D : Apex.DOM.IAXF_DPOINT3D {
    }
}
