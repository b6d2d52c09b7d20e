/*
 * Declares COM-visible wrapper classes whose properties and methods all forward to an
 * Apex.CF.COM.DispatchImpl object by numeric dispatch id, plus one imported dual interface for arc
 * entities. Each class holds one DispatchImpl in m_Dispatch, built by one of two constructors: the
 * parameterless one seeds it with a GUID derived from the object's runtime type, and the other
 * builds it from an existing DispatchImpl. Getters call Prop_get with the member's DispId and cast
 * the returned object to the declared type, and setters pass the value to Prop_set under the same
 * id. The store's two methods go through Invoke instead. The entity classes inherit their
 * dispatcher field from AXF_EntityClass and number their own members from 9, while the standalone
 * classes declare a private field and start at 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.DOM {

    /// <summary>
    /// ComImport makes the runtime bind to an existing COM interface with this GUID instead of
    /// implementing it here. Because the interface is dual, early-bound callers reach its members
    /// by vtable slot in declaration order. Late-bound callers use the DispIds, which here run 9,
    /// 12, 10, 11, so neither order can stand in for the other.
    /// </summary>
    [ComImport, Guid ("03A19EB7-B5A4-4EBE-8AB5-A39A952116D2"), TypeLibType (TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Arc_Entity : IAXF_Entity {
        [DispId (9)]
        IAXF_DPOINT2D Center { get; set; }
        /// <summary>
        /// EndAngle is second in declaration order but has DispId 12. Moving it would change its
        /// vtable slot without changing its dispatch id.
        /// </summary>
        [DispId (12)]
        Double EndAngle { get; set; }
        [DispId (10)]
        Double Radius { get; set; }
        [DispId (11)]
        Double StartAngle { get; set; }
    }
     /// <summary>
     /// Polyline entity adding a flag, two default widths and a vertex collection to what
     /// AXF_EntityClass supplies. ClassInterfaceType.None means no class interface is generated, so
     /// COM clients reach it only through the interfaces listed after the base class.
     /// </summary>
     [ClassInterface (ClassInterfaceType.None), Guid ("1CC13BB4-F953-484F-8CC5-E14FA3AAF0B2"),
      TypeLibType (TypeLibTypeFlags.FCanCreate)]
     public class AXF_Polyline_EntityClass : AXF_EntityClass, AXF_Polyline_Entity, IAXF_Polyline_Entity, IAXF_Entity {
         /// <summary>
         /// base.GetType() still returns the runtime type, so a subclass would pass its own type,
         /// not AXF_Polyline_EntityClass, to GenerateGuidForType.
         /// </summary>
         public AXF_Polyline_EntityClass() {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType (base.GetType()));
         }
         /// <summary>
         /// Skips the type-GUID step. The field receives a newly constructed DispatchImpl built
         /// from DispObj, not DispObj itself, and it is assigned to the m_Dispatch field the base
         /// class provides.
         /// </summary>
         public AXF_Polyline_EntityClass (Apex.CF.COM.DispatchImpl DispObj) {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (DispObj);
         }
         // interface AXF_Polyline_Entity
         [DispId (9)]
         public Int32 PolylineFlag {
             // This is an unboxing cast. If Prop_get(9) returns null it throws
             // NullReferenceException. If it returns a boxed value of another numeric type, say a
             // boxed Int16 of 1, the cast throws InvalidCastException instead of widening.
             get { return (Int32) m_Dispatch.Prop_get (9); }
             set { m_Dispatch.Prop_set (9, value); }
         }

         [DispId (10)]
         public Double DefaultStartWidth {
             get { return (Double) m_Dispatch.Prop_get (10); }
             set { m_Dispatch.Prop_set (10, value); }
         }

         [DispId (11)]
         public Double DefaultEndWidth {
             get { return (Double) m_Dispatch.Prop_get (11); }
             set { m_Dispatch.Prop_set (11, value); }
         }

         [DispId (12)]
         public AXF_Collection Vertices {
             // This is a reference cast, so a null from Prop_get(12) reads back as null without
             // throwing. The setter hands a whole collection to Prop_set under id 12.
             get { return (AXF_Collection) m_Dispatch.Prop_get (12); }
             set { m_Dispatch.Prop_set (12, value); }
         }
     }
     /// <summary>
     /// Point entity with three Double coordinates, a Double xaxis and an Int32 symbol under ids 9
     /// to 13. Its constructors follow the same two paths as the polyline class.
     /// </summary>
     [ClassInterface (ClassInterfaceType.None), Guid ("D5143B09-AD32-4315-A4DD-A0CFF94DDCCE"),
      TypeLibType (TypeLibTypeFlags.FCanCreate)]
     public class AXF_Point_EntityClass : AXF_EntityClass, AXF_Point_Entity, IAXF_Point_Entity, IAXF_Entity {
         public AXF_Point_EntityClass() {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType (base.GetType()));
         }
         public AXF_Point_EntityClass (Apex.CF.COM.DispatchImpl DispObj) {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (DispObj);
         }
         // interface AXF_Point_Entity
         [DispId (9)]
         public Double x {
             get { return (Double) m_Dispatch.Prop_get (9); }
             set { m_Dispatch.Prop_set (9, value); }
         }

         [DispId (10)]
         public Double y {
             get { return (Double) m_Dispatch.Prop_get (10); }
             set { m_Dispatch.Prop_set (10, value); }
         }

         [DispId (11)]
         public Double z {
             get { return (Double) m_Dispatch.Prop_get (11); }
             set { m_Dispatch.Prop_set (11, value); }
         }

         [DispId (12)]
         public Double xaxis {
             get { return (Double) m_Dispatch.Prop_get (12); }
             set { m_Dispatch.Prop_set (12, value); }
         }

         [DispId (13)]
         public Int32 symbol {
             // symbol is the only integer member here. Unboxing needs the exact type, so its
             // getter throws on a boxed Double just as the Double getters throw on a boxed Int32.
             get { return (Int32) m_Dispatch.Prop_get (13); }
             set { m_Dispatch.Prop_set (13, value); }
         }
     }
     /// <summary>
     /// Unlike AXF_TextClass below, this text wrapper derives from AXF_EntityClass and numbers
     /// members from 9. The two are therefore not interchangeable by id: Text is id 11 here but id
     /// 2 there.
     /// </summary>
     [ClassInterface (ClassInterfaceType.None), Guid ("2F90A87B-956A-4946-9E91-54FD4CCD7BC9"),
      TypeLibType (TypeLibTypeFlags.FCanCreate)]
     public class AXF_Text_EntityClass : AXF_EntityClass, AXF_Text_Entity, IAXF_Text_Entity, IAXF_Entity {
         public AXF_Text_EntityClass() {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType (base.GetType()));
         }
         public AXF_Text_EntityClass (Apex.CF.COM.DispatchImpl DispObj) {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (DispObj);
         }
         // interface AXF_Text_Entity
         [DispId (9)]
         public IAXF_DPOINT2D InsertionPoint {
             // The cast succeeds only if the returned object implements IAXF_DPOINT2D. A null
             // passes through as null.
             get { return (IAXF_DPOINT2D) m_Dispatch.Prop_get (9); }
             set { m_Dispatch.Prop_set (9, value); }
         }

         [DispId (10)]
         public Double Height {
             get { return (Double) m_Dispatch.Prop_get (10); }
             set { m_Dispatch.Prop_set (10, value); }
         }

         [DispId (11)]
         public String Text {
             // A null passes through this string cast as null, while any non-string object makes
             // it throw InvalidCastException.
             get { return (String) m_Dispatch.Prop_get (11); }
             set { m_Dispatch.Prop_set (11, value); }
         }

         [DispId (12)]
         public Double RotationAngle {
             get { return (Double) m_Dispatch.Prop_get (12); }
             set { m_Dispatch.Prop_set (12, value); }
         }

         [DispId (13)]
         public Double ScaleX {
             get { return (Double) m_Dispatch.Prop_get (13); }
             set { m_Dispatch.Prop_set (13, value); }
         }

         [DispId (14)]
         public Double ObliqueAngle {
             get { return (Double) m_Dispatch.Prop_get (14); }
             set { m_Dispatch.Prop_set (14, value); }
         }

         [DispId (15)]
         public String TextName {
             get { return (String) m_Dispatch.Prop_get (15); }
             set { m_Dispatch.Prop_set (15, value); }
         }
     }
     /// <summary>
     /// Vertex entity holding a point, two widths and a bulge under ids 9 to 12, built the same two
     /// ways as the other entity classes.
     /// </summary>
     [ClassInterface (ClassInterfaceType.None), Guid ("9039FF38-6A80-40EC-85CC-6E76ECC73CC4"),
      TypeLibType (TypeLibTypeFlags.FCanCreate)]
     public class AXF_Vertex_EntityClass : AXF_EntityClass, AXF_Vertex_Entity, IAXF_Vertex_Entity, IAXF_Entity {
         public AXF_Vertex_EntityClass() {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType (base.GetType()));
         }
         public AXF_Vertex_EntityClass (Apex.CF.COM.DispatchImpl DispObj) {
             m_Dispatch = new Apex.CF.COM.DispatchImpl (DispObj);
         }
         // interface AXF_Vertex_Entity
         [DispId (9)]
         public AXF_DPOINT3D Point {
             // Point uses AXF_DPOINT3D, a different type from the IAXF_DPOINT2D used by
             // InsertionPoint and Center. The cast fails if the dispatcher returns an object of
             // the other kind.
             get { return (AXF_DPOINT3D) m_Dispatch.Prop_get (9); }
             set { m_Dispatch.Prop_set (9, value); }
         }

         [DispId (10)]
         public Double StartWidth {
             get { return (Double) m_Dispatch.Prop_get (10); }
             set { m_Dispatch.Prop_set (10, value); }
         }

         [DispId (11)]
         public Double EndWidth {
             get { return (Double) m_Dispatch.Prop_get (11); }
             set { m_Dispatch.Prop_set (11, value); }
         }

         [DispId (12)]
         public Double Bulge {
             get { return (Double) m_Dispatch.Prop_get (12); }
             set { m_Dispatch.Prop_set (12, value); }
         }
     }
} // Apex{Apex.DOM}

namespace Apex.DOM {

    /// <summary>
    /// Font description whose members match the fields of the Win32 LOGFONT structure. Unlike the
    /// entity classes, it has no base class, declares its own dispatcher field and numbers ids 1 to
    /// 14.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("74925E5C-0776-4BB7-8DC7-DD3A95ED8DCB"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_LOGFONTClass : AXF_LOGFONT, IAXF_LOGFONT
    {
        /// <summary>
        /// This field is set only by the two constructors and is read by every accessor. Nothing in
        /// this class reassigns it afterwards.
        /// </summary>
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_LOGFONTClass()
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_LOGFONTClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }

        /// <summary>
        /// Height and the other int members unbox to Int32, so a boxed Int16 or Byte from
        /// Prop_get(1) throws InvalidCastException.
        /// </summary>
        [DispId(1)]
        public int Height { get { return (int) m_Dispatch.Prop_get(1);} set { m_Dispatch.Prop_set(1, value);} }
        [DispId(2)]
        public int Width { get { return (int) m_Dispatch.Prop_get(2);} set { m_Dispatch.Prop_set(2, value);} }
        [DispId(3)]
        public int Escapement { get { return (int) m_Dispatch.Prop_get(3);} set { m_Dispatch.Prop_set(3, value);} }
        [DispId(4)]
        public int Orientation { get { return (int) m_Dispatch.Prop_get(4);} set { m_Dispatch.Prop_set(4, value);} }
        [DispId(5)]
        public int Weight { get { return (int) m_Dispatch.Prop_get(5);} set { m_Dispatch.Prop_set(5, value);} }
        /// <summary>
        /// Italic, Underline and StrikeOut are bytes rather than bools. The getter's unboxing needs
        /// a boxed Byte, so a boxed Boolean or Int32 from Prop_get makes it throw
        /// InvalidCastException.
        /// </summary>
        [DispId(6)]
        public byte Italic { get { return (byte) m_Dispatch.Prop_get(6);} set { m_Dispatch.Prop_set(6, value);} }
        [DispId(7)]
        public byte Underline { get { return (byte) m_Dispatch.Prop_get(7);} set { m_Dispatch.Prop_set(7, value);} }
        [DispId(8)]
        public byte StrikeOut { get { return (byte) m_Dispatch.Prop_get(8);} set { m_Dispatch.Prop_set(8, value);} }
        [DispId(9)]
        public byte CharSet { get { return (byte) m_Dispatch.Prop_get(9);} set { m_Dispatch.Prop_set(9, value);} }
        [DispId(10)]
        public byte OutPrecision { get { return (byte) m_Dispatch.Prop_get(10);} set { m_Dispatch.Prop_set(10, value);} }
        [DispId(11)]
        public byte ClipPrecision { get { return (byte) m_Dispatch.Prop_get(11);} set { m_Dispatch.Prop_set(11, value);} }
        [DispId(12)]
        public byte Quality { get { return (byte) m_Dispatch.Prop_get(12);} set { m_Dispatch.Prop_set(12, value);} }
        [DispId(13)]
        public byte PitchAndFamily { get { return (byte) m_Dispatch.Prop_get(13);} set { m_Dispatch.Prop_set(13, value);} }
        /// <summary>
        /// FaceName is the only reference-typed member, so it alone can read back as null without
        /// throwing.
        /// </summary>
        [DispId(14)]
        public string FaceName { get { return (string) m_Dispatch.Prop_get(14);} set { m_Dispatch.Prop_set(14, value);} }
    }

    /// <summary>
    /// Page wrapper holding four collections (Areas, Text, Blocks, Entities), a scale, a print
    /// width and height, and four integer filters, under ids 1 to 11. Entities sits at id 11 after
    /// the filters, so id order does not group the collections together.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("FC009083-C8B8-4814-9B32-81409C162E7D"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_PageClass : AXF_Page, IAXF_Page
    {
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_PageClass()
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_PageClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }

        /// <summary>
        /// The collection members are reference casts to AXF_Collection, and each setter hands a
        /// whole collection to Prop_set under its id.
        /// </summary>
        [DispId(1)]
        public AXF_Collection Areas { get { return (AXF_Collection) m_Dispatch.Prop_get(1);} set { m_Dispatch.Prop_set(1, value);} }
        [DispId(2)]
        public AXF_Collection Text { get { return (AXF_Collection) m_Dispatch.Prop_get(2);} set { m_Dispatch.Prop_set(2, value);} }
        [DispId(3)]
        public AXF_Collection Blocks { get { return (AXF_Collection) m_Dispatch.Prop_get(3);} set { m_Dispatch.Prop_set(3, value);} }
        /// <summary>
        /// Scale and the print sizes are doubles, so the getter throws if the dispatcher hands back
        /// a boxed Single or Int32, such as an integer 1.
        /// </summary>
        [DispId(4)]
        public double Scale { get { return (double) m_Dispatch.Prop_get(4);} set { m_Dispatch.Prop_set(4, value);} }
        [DispId(5)]
        public double PrintWidth { get { return (double) m_Dispatch.Prop_get(5);} set { m_Dispatch.Prop_set(5, value);} }
        [DispId(6)]
        public double PrintHeight { get { return (double) m_Dispatch.Prop_get(6);} set { m_Dispatch.Prop_set(6, value);} }
        [DispId(7)]
        public int FilterText { get { return (int) m_Dispatch.Prop_get(7);} set { m_Dispatch.Prop_set(7, value);} }
        [DispId(8)]
        public int FilterDimensions { get { return (int) m_Dispatch.Prop_get(8);} set { m_Dispatch.Prop_set(8, value);} }
        [DispId(9)]
        public int FilterIcons { get { return (int) m_Dispatch.Prop_get(9);} set { m_Dispatch.Prop_set(9, value);} }
        [DispId(10)]
        public int FilterFreeForm { get { return (int) m_Dispatch.Prop_get(10);} set { m_Dispatch.Prop_set(10, value);} }
        [DispId(11)]
        public AXF_Collection Entities { get { return (AXF_Collection) m_Dispatch.Prop_get(11);} set { m_Dispatch.Prop_set(11, value);} }
    }

    /// <summary>
    /// Text annotation with class, string, colour, origin, font, world size, justification,
    /// rotation and dimension type under ids 1 to 10. It has no base class and keeps its own
    /// dispatcher.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("6D9C43D8-871E-4BA2-B186-721BF3A68DAD"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_TextClass : AXF_Text, IAXF_Text
    {
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_TextClass()
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_TextClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }

        [DispId(1)]
        public byte TextClass { get { return (byte) m_Dispatch.Prop_get(1);} set { m_Dispatch.Prop_set(1, value);} }
        [DispId(2)]
        public string Text { get { return (string) m_Dispatch.Prop_get(2);} set { m_Dispatch.Prop_set(2, value);} }
        [DispId(3)]
        public int Color { get { return (int) m_Dispatch.Prop_get(3);} set { m_Dispatch.Prop_set(3, value);} }
        [DispId(4)]
        public IAXF_DPOINT2D Origin { get { return (IAXF_DPOINT2D) m_Dispatch.Prop_get(4);} set { m_Dispatch.Prop_set(4, value);} }
        /// <summary>
        /// LogFont is returned as the AXF_LOGFONT interface, which AXF_LOGFONTClass above
        /// implements. A null font reads back as null.
        /// </summary>
        [DispId(5)]
        public AXF_LOGFONT LogFont { get { return (AXF_LOGFONT) m_Dispatch.Prop_get(5);} set { m_Dispatch.Prop_set(5, value);} }
        [DispId(6)]
        public double WorldHeight { get { return (double) m_Dispatch.Prop_get(6);} set { m_Dispatch.Prop_set(6, value);} }
        [DispId(7)]
        public double WorldWidth { get { return (double) m_Dispatch.Prop_get(7);} set { m_Dispatch.Prop_set(7, value);} }
        [DispId(8)]
        public byte Justification { get { return (byte) m_Dispatch.Prop_get(8);} set { m_Dispatch.Prop_set(8, value);} }
        [DispId(9)]
        public double RotationAngle { get { return (double) m_Dispatch.Prop_get(9);} set { m_Dispatch.Prop_set(9, value);} }
        [DispId(10)]
        public byte DimensionType { get { return (byte) m_Dispatch.Prop_get(10);} set { m_Dispatch.Prop_set(10, value);} }
    }

    /// <summary>
    /// Top-level store combining file load and save with a header, subject info, comment
    /// collections, a page collection and scalar settings. It is the only class here with methods,
    /// and those go through Invoke rather than Prop_get and Prop_set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("FBC44DCD-5790-4ED6-8FF4-C52963D01524"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXS_StoreClass : AXS_Store, IAXS_Store
    {
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXS_StoreClass()
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXS_StoreClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }

        /// <summary>
        /// Passes FileName as the single argument to Invoke under id 1 and unboxes the result as
        /// int. A null or non-Int32 result throws rather than returning a value.
        /// </summary>
        [DispId(1)]
        public int LoadFromFile(string FileName) { return (int) m_Dispatch.Invoke(1, FileName);}
        /// <summary>
        /// Mirrors LoadFromFile under id 2. The class keeps no file name, so each call must supply
        /// one.
        /// </summary>
        [DispId(2)]
        public int SaveToFile(string FileName) { return (int) m_Dispatch.Invoke(2, FileName);}
        /// <summary>
        /// Header and SubjectInfo are single objects, while Comments, CommentTable and Pages are
        /// collections. All five are reference casts that pass null through.
        /// </summary>
        [DispId(3)]
        public AXF_Header Header { get { return (AXF_Header) m_Dispatch.Prop_get(3);} set { m_Dispatch.Prop_set(3, value);} }
        [DispId(4)]
        public AXF_Subject SubjectInfo { get { return (AXF_Subject) m_Dispatch.Prop_get(4);} set { m_Dispatch.Prop_set(4, value);} }
        [DispId(5)]
        public AXF_Collection Comments { get { return (AXF_Collection) m_Dispatch.Prop_get(5);} set { m_Dispatch.Prop_set(5, value);} }
        [DispId(6)]
        public AXF_Collection CommentTable { get { return (AXF_Collection) m_Dispatch.Prop_get(6);} set { m_Dispatch.Prop_set(6, value);} }
        [DispId(7)]
        public int AXFormIdentifier { get { return (int) m_Dispatch.Prop_get(7);} set { m_Dispatch.Prop_set(7, value);} }
        [DispId(8)]
        public byte Measurement { get { return (byte) m_Dispatch.Prop_get(8);} set { m_Dispatch.Prop_set(8, value);} }
        [DispId(9)]
        public byte WholePage { get { return (byte) m_Dispatch.Prop_get(9);} set { m_Dispatch.Prop_set(9, value);} }
        [DispId(10)]
        public int NextArea { get { return (int) m_Dispatch.Prop_get(10);} set { m_Dispatch.Prop_set(10, value);} }
        [DispId(11)]
        public AXF_Collection Pages { get { return (AXF_Collection) m_Dispatch.Prop_get(11);} set { m_Dispatch.Prop_set(11, value);} }
    }

    /// <summary>
    /// Subject record of twelve string members under ids 1 to 12, with no other logic. Every getter
    /// is a reference cast, so a null from the dispatcher reads back as null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("55C8C6D6-B2B0-48DB-8CFD-E646AA67D501"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_SubjectClass : AXF_Subject, IAXF_Subject
    {
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_SubjectClass()
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_SubjectClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            // Ctor
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }

        [DispId(1)]
        public string AppraisalAddress { get { return (string) m_Dispatch.Prop_get(1);} set { m_Dispatch.Prop_set(1, value);} }
        [DispId(2)]
        public string AppraisalName { get { return (string) m_Dispatch.Prop_get(2);} set { m_Dispatch.Prop_set(2, value);} }
        [DispId(3)]
        public string Borrower { get { return (string) m_Dispatch.Prop_get(3);} set { m_Dispatch.Prop_set(3, value);} }
        [DispId(4)]
        public string CaseNumber { get { return (string) m_Dispatch.Prop_get(4);} set { m_Dispatch.Prop_set(4, value);} }
        [DispId(5)]
        public string City { get { return (string) m_Dispatch.Prop_get(5);} set { m_Dispatch.Prop_set(5, value);} }
        [DispId(6)]
        public string County { get { return (string) m_Dispatch.Prop_get(6);} set { m_Dispatch.Prop_set(6, value);} }
        [DispId(7)]
        public string FileNumber { get { return (string) m_Dispatch.Prop_get(7);} set { m_Dispatch.Prop_set(7, value);} }
        [DispId(8)]
        public string Lender { get { return (string) m_Dispatch.Prop_get(8);} set { m_Dispatch.Prop_set(8, value);} }
        [DispId(9)]
        public string LenderAddress { get { return (string) m_Dispatch.Prop_get(9);} set { m_Dispatch.Prop_set(9, value);} }
        [DispId(10)]
        public string PropertyAddress { get { return (string) m_Dispatch.Prop_get(10);} set { m_Dispatch.Prop_set(10, value);} }
        [DispId(11)]
        public string State { get { return (string) m_Dispatch.Prop_get(11);} set { m_Dispatch.Prop_set(11, value);} }
        [DispId(12)]
        public string Zipcode { get { return (string) m_Dispatch.Prop_get(12);} set { m_Dispatch.Prop_set(12, value);} }
    }
} // Namespace Apex{Apex.DOM}
