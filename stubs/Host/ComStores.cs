// Stand-in for the Pocket PC host: the maker's two COM servers the program creates, the AXS store of
// sketch files (header, subject, comments, pages with areas, text, blocks and entities) and the ACT
// store of area codes (header, definitions), with the classes of their parts, served by the COM
// runtime of Ole.cs. Each object keeps its properties in memory. A store writes and reads its own
// plain layout, an XML tree of its objects; the maker's binary .ax2 layout is not reproduced:
//   <AXS_Store><Measurement>5</Measurement><Pages><AXF_Collection><AXF_Page><Scale>48</Scale>...
// one element per object, named by its class; in it one element per property that was set or read,
// named by the member, holding the value or the object's element; then a collection's items in
// order: objects as their element, plain values as <String>, <Int32>, <Double>... elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace PlusDraw.Host
{
	// One COM object: the interface it answers to, and the data that interface works on.
	class ComObject
	{
		public Guid Iid;			// IDispatch (a store object), IEnumVARIANT or ITypeInfo
		public ComClass Class;		// of a store object, or the class a type info describes
		public Dictionary<int, object> Values = new Dictionary<int, object>();	// properties by DispId
		public List<object> Items = new List<object>();	// of a collection or an enumerator
		public int Position;		// of an enumerator
		public IntPtr Ptr;			// the native object while references are out (Ole32.Ref)
		public int Refs;

		public ComObject(Guid iid, ComClass c)
		{
			Iid = iid;
			Class = c;
		}
	}

	// A class of the two servers: CLSID, and member name and type by DispId.
	class ComClass
	{
		public string Name;
		public Guid Clsid;
		public List<ComClass> Group;	// the classes of the same server
		public Dictionary<int, string[]> Members = new Dictionary<int, string[]>();

		// "Class CLSID DispId:Member:type ..."; types: b byte, w ushort, i int, u uint, d double,
		// s string, load/save the store's methods, else the class of the object held; ":Class" takes
		// in that class's members. The value types are those the program's wrappers unbox.
		static readonly string[][] s_Schema = {
			new[] {
				"AXS_Store FBC44DCD-5790-4ED6-8FF4-C52963D01524 1:LoadFromFile:load 2:SaveToFile:save 3:Header:AXF_Header 4:SubjectInfo:AXF_Subject 5:Comments:AXF_Collection 6:CommentTable:AXF_Collection 7:AXFormIdentifier:i 8:Measurement:b 9:WholePage:b 10:NextArea:i 11:Pages:AXF_Collection",
				"AXF_Collection 96B9C481-2BCE-4F8E-9A11-5E2E4717A417 1:Count:i",
				"AXF_Header A1F78ECB-D7F0-4FE9-BA50-449BC4F10F05 1:ApexVersion:b 2:CreatedBy:s 3:CreatedByVersion:s 4:CreationDate:i 5:CreationTime:i 6:FileVersion:b 7:Flags:i 8:LastModifiedBy:s 9:ModifiedByVersion:s 10:ModifiedDate:i 11:ModifiedTime:i 12:ProgramVersionSignature:s 13:Signature:s 14:Type:b",
				"AXF_Subject 55C8C6D6-B2B0-48DB-8CFD-E646AA67D501 1:AppraisalAddress:s 2:AppraisalName:s 3:Borrower:s 4:CaseNumber:s 5:City:s 6:County:s 7:FileNumber:s 8:Lender:s 9:LenderAddress:s 10:PropertyAddress:s 11:State:s 12:Zipcode:s",
				"AXF_DPOINT2D 353CCA93-3668-4DFD-B6BF-12ED2484BA43 1:x:d 2:y:d",
				"AXF_DPOINT3D 69ED642A-4F99-44D2-9C8B-8EB7B7912A21 :AXF_DPOINT2D 3:z:d",
				"AXF_Page FC009083-C8B8-4814-9B32-81409C162E7D 1:Areas:AXF_Collection 2:Text:AXF_Collection 3:Blocks:AXF_Collection 4:Scale:d 5:PrintWidth:d 6:PrintHeight:d 7:FilterText:i 8:FilterDimensions:i 9:FilterIcons:i 10:FilterFreeForm:i 11:Entities:AXF_Collection",
				"AXF_LOGFONT 74925E5C-0776-4BB7-8DC7-DD3A95ED8DCB 1:Height:i 2:Width:i 3:Escapement:i 4:Orientation:i 5:Weight:i 6:Italic:b 7:Underline:b 8:StrikeOut:b 9:CharSet:b 10:OutPrecision:b 11:ClipPrecision:b 12:Quality:b 13:PitchAndFamily:b 14:FaceName:s",
				"AXF_Text 6D9C43D8-871E-4BA2-B186-721BF3A68DAD 1:TextClass:b 2:Text:s 3:Color:i 4:Origin:AXF_DPOINT2D 5:LogFont:AXF_LOGFONT 6:WorldHeight:d 7:WorldWidth:d 8:Justification:b 9:RotationAngle:d 10:DimensionType:b",
				"AXF_Area E9862F8C-E2E5-4C38-B40F-EED8132D407D 1:AreaType:s 2:AreaDescription:s 3:Closed:b 4:Multiplier:d 5:SquareFeet:d 6:Perimiter:d 7:AverageWallHeight:d 8:WallArea:d 9:FillPattern:w 10:FillColor:i 11:CalcType:b 12:PosNeg:b 13:LineStyle:b 14:AreaName:s 15:SubtractFrom:s 16:SubtractFromList:AXF_Collection 17:EntityIndex:w 18:FillIndex:w 19:PreEntityIndex:w 20:AreaNameIndex:i 21:AreaSquareFeetIndex:i 22:AreaIndex:i",
				"AXF_Block 77E3AEE3-1F42-44B5-A622-022B01BBF570 9:Blockname:s 10:Position:b 11:Block_Layer:s 12:BasePoint:AXF_DPOINT2D 13:Entities:AXF_Collection",
				"AXF_Entity 0C316218-E011-4CD3-8BBD-C3C18C01E897 1:LowerLeftCorner:AXF_DPOINT2D 2:UpperRightCorner:AXF_DPOINT2D 3:Thickness:d 4:Color:i 5:Extrusion:AXF_DPOINT2D 6:Layer:s 7:LineName:s 8:VertexTextIndex:w",
				"AXF_Arc_Entity 4D7188F4-D41E-40D5-AA21-249C4B51C67B :AXF_Entity 9:Center:AXF_DPOINT2D 10:Radius:d 11:StartAngle:d 12:EndAngle:d",
				"AXF_Circle_Entity B629D2B9-C316-4847-9DB2-8593D3EB7A0C :AXF_Entity 9:Center:AXF_DPOINT2D 10:Radius:d",
				"AXF_Ellipse_Entity E915B539-2109-41EA-AD6C-03939D30E004 :AXF_Entity 9:Center:AXF_DPOINT3D 10:MajorAxisVector:AXF_DPOINT2D 11:MinorAxisLength:d 12:StartAngle:d 13:EndAngle:d",
				"AXF_Line_Entity 7860C462-3B2C-47CA-BD70-047F766CC64F :AXF_Entity 9:Start:AXF_DPOINT2D 10:End:AXF_DPOINT2D",
				"AXF_Polyline_Entity 1CC13BB4-F953-484F-8CC5-E14FA3AAF0B2 :AXF_Entity 9:PolylineFlag:i 10:DefaultStartWidth:d 11:DefaultEndWidth:d 12:Vertices:AXF_Collection",
				"AXF_Insert_Entity 7628C021-D1A8-4355-9D38-787875400BD8 :AXF_Entity 9:Name:s 10:InsertionPoint:AXF_DPOINT2D 11:Scale:AXF_DPOINT2D 12:RotationAngle:d",
				"AXF_Point_Entity D5143B09-AD32-4315-A4DD-A0CFF94DDCCE :AXF_Entity 9:x:d 10:y:d 11:z:d 12:xaxis:d 13:symbol:i",
				"AXF_Text_Entity 2F90A87B-956A-4946-9E91-54FD4CCD7BC9 :AXF_Entity 9:InsertionPoint:AXF_DPOINT2D 10:Height:d 11:Text:s 12:RotationAngle:d 13:ScaleX:d 14:ObliqueAngle:d 15:TextName:s",
				"AXF_Vertex_Entity 9039FF38-6A80-40EC-85CC-6E76ECC73CC4 :AXF_Entity 9:Point:AXF_DPOINT3D 10:StartWidth:d 11:EndWidth:d 12:Bulge:d",
			},
			new[] {
				"ACT_Store B9F5262A-DE5B-4243-ABB0-521E093010F9 1:Header:AXF_Header 2:Definitions:AXF_Collection 3:LoadFromFile:load 4:SaveToFile:save 5:DefinitionType:b 6:Flags:i",
				"AXF_Collection 4B202739-F63D-481F-B1D6-23F758F9EA47 1:Count:u",
				"AXF_Header 0CE262A5-FE85-44F0-B405-0A4F7D156194 1:ApexVersion:b 2:CreatedBy:s 3:CreatedByVersion:s 4:CreationDate:u 5:CreationTime:u 6:FileVersion:b 7:Flags:u 8:LastModifiedBy:s 9:ModifiedByVersion:s 10:ModifiedDate:u 11:ModifiedTime:u 12:ProgramVersionSignature:s 13:Signature:s 14:Type:b",
				"AXF_Definition 97658F0B-CDEA-4A34-A2D4-E7126EB290AF 1:AreaCode:s 2:AreaDescription:s 3:AreaName:s 4:CalcType:b 5:DimensionType:b 6:FillColor:w 7:FillPattern:w 8:Hidden:b 9:LineColor:w 10:Members:AXF_Collection 11:Multiplier:d 12:PostArea:b 13:PostDescription:b 14:SegmentStyle:s 15:SubtractAreaCode:s 16:WallHeight:d 17:WallWidth:d",
			},
		};
		internal static readonly Dictionary<string, Type> Types = new Dictionary<string, Type> { { "b", typeof(byte) },
			{ "w", typeof(ushort) }, { "i", typeof(int) }, { "u", typeof(uint) }, { "d", typeof(double) }, { "s", typeof(string) } };
		static readonly List<ComClass> s_Classes = new List<ComClass>();

		static ComClass()
		{
			foreach (string[] rows in s_Schema)
			{
				List<ComClass> group = new List<ComClass>();
				foreach (string row in rows)
				{
					string[] w = row.Split(' ');
					ComClass c = new ComClass { Name = w[0], Clsid = new Guid(w[1]), Group = group };
					for (int i = 2; i < w.Length; i++)
						if (w[i][0] == ':')
							foreach (KeyValuePair<int, string[]> m in Find(group, w[i].Substring(1)).Members)
								c.Members.Add(m.Key, m.Value);
						else
						{
							string[] m = w[i].Split(':');
							c.Members.Add(int.Parse(m[0]), new[] { m[1], m[2] });
						}
					group.Add(c);
				}
				s_Classes.AddRange(group);
			}
		}

		internal static ComClass Find(Guid clsid)
		{
			return s_Classes.Find(c => c.Clsid == clsid);
		}

		internal static ComClass Find(List<ComClass> group, string name)
		{
			return group.Find(c => c.Name == name);
		}

		internal int IdOf(string member)
		{
			foreach (KeyValuePair<int, string[]> m in Members)
				if (m.Value[0] == member)
					return m.Key;
			throw new XmlException("No member " + member + " in " + Name);
		}
	}

	static class ComStores
	{
		const int DISPATCH_PROPERTYPUT = 4, DISPATCH_PROPERTYPUTREF = 8;
		static readonly CultureInfo s_Inv = CultureInfo.InvariantCulture;

		// IDispatch::Invoke on a store object. A collection answers _NewEnum(-4), Item(0, index from 0),
		// Count(1), Add(2), Remove(3, index or object) and Copy(4, the collection it becomes a copy of).
		// A property never set reads as zero, "" or a new object of its class.
		internal static object Invoke(ComObject o, int id, int flags, object[] args)
		{
			ComClass c = o.Class;
			string[] m;
			if (c.Name == "AXF_Collection")
				switch (id)
				{
					case -4: return new ComObject(Ole32.IID_IEnumVARIANT, null) { Items = new List<object>(o.Items) };
					case 0: return o.Items[Convert.ToInt32(args[0])];
					case 1: return Convert.ChangeType(o.Items.Count, ComClass.Types[c.Members[1][1]]);
					case 2: o.Items.Add(args[0]); return null;
					case 3:
						if (args[0] is ComObject)
							o.Items.Remove(args[0]);
						else
							o.Items.RemoveAt(Convert.ToInt32(args[0]));
						return null;
					case 4: o.Items = new List<object>(((ComObject)args[0]).Items); return null;
				}
			if (!c.Members.TryGetValue(id, out m))
				throw new MissingMemberException(c.Name, id.ToString());
			if (m[1] == "load")
				return Load(o, (string)args[0]);
			if (m[1] == "save")
				return Save(o, (string)args[0]);
			Type t;
			ComClass.Types.TryGetValue(m[1], out t);
			object v;
			if ((flags & (DISPATCH_PROPERTYPUT | DISPATCH_PROPERTYPUTREF)) != 0)
				o.Values[id] = v = t == null ? args[0] : Convert.ChangeType(args[0], t, s_Inv);
			else if (!o.Values.TryGetValue(id, out v))
				o.Values[id] = v = t == null ? new ComObject(Ole32.IID_IDispatch, ComClass.Find(c.Group, m[1]))
					: t == typeof(string) ? "" : Activator.CreateInstance(t);
			return v;
		}

		// 0, or 1 when the file is not of this store's layout.
		static int Load(ComObject store, string file)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(file);
				if (doc.DocumentElement.Name != store.Class.Name)
					return 1;
				store.Values = ((ComObject)Read(doc.DocumentElement, store.Class.Group)).Values;
			}
			catch (XmlException)
			{
				return 1;
			}
			return 0;
		}

		static object Read(XmlElement e, List<ComClass> group)
		{
			ComClass c = ComClass.Find(group, e.Name);
			if (c == null)
				return Convert.ChangeType(e.InnerText, Type.GetType("System." + e.Name, true), s_Inv);
			ComObject o = new ComObject(Ole32.IID_IDispatch, c);
			foreach (XmlNode n in e.ChildNodes)
				if (c.Name == "AXF_Collection")
					o.Items.Add(Read((XmlElement)n, group));
				else
				{
					int id = c.IdOf(n.Name);
					Type t;
					o.Values[id] = ComClass.Types.TryGetValue(c.Members[id][1], out t)
						? Convert.ChangeType(n.InnerText, t, s_Inv) : Read((XmlElement)n.FirstChild, group);
				}
			return o;
		}

		static int Save(ComObject store, string file)
		{
			using (XmlTextWriter w = new XmlTextWriter(file, Encoding.UTF8))
			{
				w.Formatting = Formatting.Indented;
				w.WriteStartDocument();
				Write(w, store);
			}
			return 0;
		}

		static void Write(XmlWriter w, object v)
		{
			ComObject o = v as ComObject;
			if (o == null)
			{
				w.WriteElementString(v.GetType().Name, Text(v));
				return;
			}
			w.WriteStartElement(o.Class.Name);
			foreach (KeyValuePair<int, object> p in o.Values)
				if (p.Value != null)
				{
					w.WriteStartElement(o.Class.Members[p.Key][0]);
					if (p.Value is ComObject)
						Write(w, p.Value);
					else
						w.WriteString(Text(p.Value));
					w.WriteEndElement();
				}
			foreach (object item in o.Items)
				Write(w, item);
			w.WriteEndElement();
		}

		static string Text(object v)
		{
			return v is double ? ((double)v).ToString("R", s_Inv) : Convert.ToString(v, s_Inv);
		}
	}
}
