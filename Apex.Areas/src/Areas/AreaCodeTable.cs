/*
 * Holds the top-level area codes of a table and loads or saves them together with a header of file
 * metadata. Load reads either an XML file or a binary store. For XML, it splits off the header
 * elements and deserializes the rest with XmlSerializer. For a binary store, it reads through
 * IACT_Store and converts each definition recursively with MakeV3AreaCode. Add and the string
 * indexer search every tree depth-first, so a key stays unique across the whole table.
 * GetDataTable flattens the trees into rows, with one column for each public AreaCode field or
 * property.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TelleZo;
using Apex.Collections;
using Apex.SceneGraph;

namespace Apex.Areas
{
	public class AreaCodeTable : AreaCodeCollection, IList
	{
		#region IList Members

		/// <summary>
		/// Routes the non-generic Add through the overriding Add, so IList callers also get the
		/// table-wide duplicate check.
		/// </summary>
		int IList.Add(object value)
		{
			return Add((AreaCode) value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (AreaCode) value);
		}

		void IList.Remove(object value)
		{
			Remove((AreaCode) value);
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			// Assignment through this indexer goes straight to the base collection and does no
			// duplicate-key check.
			set { base[index] = (AreaCode) value; }
		}

		#endregion
		#region AreaCodesHeader structure
		/// <summary>
		/// File metadata kept beside the codes. In XML it is written as its own element before the
		/// table; from a binary store it is copied out of the store header.
		/// </summary>
		public struct AreaCodesHeader
		{
			public byte ApexVersion;
			public string CreatedBy;
			public string CreatedByVersion;
			public DateTime CreationTime;
			public byte FileVersion;
			public uint Flags;
			public string LastModifiedBy;
			public string ModifiedByVersion;
			public DateTime ModifiedTime;
			public string ProgramVersionSignature;
			public string Signature;
			public byte Type;
		}
		#endregion

		private AreaCodesHeader m_Header;

		public AreaCodesHeader Header
		{
			get { return m_Header; }
		}

		/// <summary>
		/// Returns the code with this key at any depth, or null if no tree holds it. Every
		/// top-level entry must be an AreaCodeHierarchy, since the foreach casts to that type.
		/// </summary>
		public AreaCode this[string Key]
		{
			get
			{
				AreaCode AreaCode;
				foreach (AreaCodeHierarchy code in this)
				{
					AreaCode = Search(code, Key);
					if (AreaCode != null && AreaCode.AreaCodeKey == Key)
						return AreaCode;
				}
				return null;
			}
		}

		/// <summary>
		/// Throws DuplicateAreaCodeException if the new code's key already exists at any depth;
		/// otherwise it appends at top level. Only the added code's own key is checked, not the
		/// keys in its SubAreaCodes.
		/// </summary>
		public override int Add(AreaCode ExistingAreaCode)
		{
			AreaCode AreaCode;
			foreach (AreaCodeHierarchy code in this)
			{
				AreaCode = Search(code, ExistingAreaCode.AreaCodeKey);
				if (AreaCode != null && AreaCode.AreaCodeKey == ExistingAreaCode.AreaCodeKey)
					throw new DuplicateAreaCodeException(ExistingAreaCode.AreaCodeKey + " already exists in AreaCodeTable.");
			}
			return base.Add(ExistingAreaCode);
		}

		/// <summary>
		/// Depth-first pre-order search: it tests the node itself, then each child subtree in turn,
		/// and returns the first match or null. Children must also be AreaCodeHierarchy instances
		/// because of the cast.
		/// </summary>
		private AreaCode Search(AreaCodeHierarchy code, string key)
		{
			if (code.AreaCodeKey == key)
				return code;

			if (code.SubAreaCodes.Count > 0)
			{
				foreach (AreaCodeHierarchy child in code.SubAreaCodes)
				{
					AreaCode found = Search(child, key);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Picks the reader by extension. A case-insensitive .xml goes to the XmlReader overload,
		/// and any other extension is read as a binary store. A path that does not exist throws
		/// FileNotFoundException first.
		/// </summary>
		public static AreaCodeTable Load(string Filename)
		{
			FileInfo finfo = new FileInfo(Filename);
			if(!finfo.Exists)
				throw new FileNotFoundException("File does not exist." + Filename);

			AreaCodeTable AreaCodes;

			if(finfo.Extension.ToLower() == ".xml")
			{
				XmlTextReader reader = new XmlTextReader(Filename);
				// A null XmlResolver stops the reader from resolving external DTDs or entities.
				reader.XmlResolver = null;
				return Load(reader);
			}

			AreaCodes = new AreaCodeTable();
			IACT_Store store = new ACT_StoreClass();
			store.LoadFromFile(Filename);
			IAXF_Header StoreHeader = store.Header;

			AreaCodes.m_Header.ApexVersion = StoreHeader.ApexVersion;
			AreaCodes.m_Header.CreatedBy = StoreHeader.CreatedBy;
			AreaCodes.m_Header.CreatedByVersion = StoreHeader.CreatedByVersion;
			// The store keeps date and time as separate values; DateTimeConversion joins each pair
			// into one DateTime.
			AreaCodes.m_Header.CreationTime = DateTimeConversion.ToDateTime(StoreHeader.CreationDate, StoreHeader.CreationTime);
			AreaCodes.m_Header.FileVersion = StoreHeader.FileVersion;
			AreaCodes.m_Header.Flags = StoreHeader.Flags;
			AreaCodes.m_Header.LastModifiedBy = StoreHeader.LastModifiedBy;
			AreaCodes.m_Header.ModifiedByVersion = StoreHeader.ModifiedByVersion;
			AreaCodes.m_Header.ModifiedTime = DateTimeConversion.ToDateTime(StoreHeader.ModifiedDate, StoreHeader.ModifiedTime);
			AreaCodes.m_Header.ProgramVersionSignature = StoreHeader.ProgramVersionSignature;
			AreaCodes.m_Header.Signature = StoreHeader.Signature;
			AreaCodes.m_Header.Type = StoreHeader.Type;

			IAXF_Collection AXF_AreaCodes = store.Definitions;
			for(int area = 0; area < AXF_AreaCodes.Count; area ++)
			{
				// The definition's index is passed on because MakeV3AreaCode uses it to set
				// BreakdownType and IncludeSubTotal, so store order matters. A repeated key makes
				// Add throw and aborts the load.
				AreaCode AreaCode = MakeV3AreaCode(AXF_AreaCodes.Item(area), area);
				AreaCodes.Add(AreaCode);
			}

			return AreaCodes;
		}

		/// <summary>
		/// Expects a root element whose first child is the header, holding only simple text
		/// elements, followed by the serialized AreaCodeTable. Save writes this same layout.
		/// </summary>
		public static AreaCodeTable Load(XmlReader XmlAreaCodesReader)
		{
			XmlAreaCodesReader.MoveToContent();

			// The header is copied into a memory stream as a separate document, so it can be
			// deserialized after the main reader has been consumed and closed.
			MemoryStream xmlstream = new MemoryStream();
			XmlWriter headerWriter = new XmlTextWriter(xmlstream, null);

			headerWriter.WriteStartDocument();
			XmlAreaCodesReader.ReadStartElement();
			headerWriter.WriteStartElement(XmlAreaCodesReader.Name);
			// Each pass copies one child element's name and text. The loop ends when the reader
			// stops on an end tag, which is taken to be the header's close.
			do
			{
				XmlAreaCodesReader.ReadStartElement();
				string value = XmlAreaCodesReader.ReadString();
				headerWriter.WriteElementString(XmlAreaCodesReader.Name, value);
				XmlAreaCodesReader.ReadEndElement();
			} while (XmlAreaCodesReader.NodeType != XmlNodeType.EndElement);
			headerWriter.WriteEndElement();
			headerWriter.WriteEndDocument();
			headerWriter.Flush();

			// Moves past the header's end tag so the serializer starts at the table element.
			XmlAreaCodesReader.Read();
			XmlSerializer serializer = new XmlSerializer(typeof(AreaCodeTable));
			AreaCodeTable AreaCodes;

			AreaCodes = (AreaCodeTable) serializer.Deserialize(XmlAreaCodesReader);
			// This closes the caller's reader; from here on the header is read only from the
			// in-memory copy.
			XmlAreaCodesReader.Close();

			// Rewinds the buffer before reading it back as an AreaCodesHeader.
			xmlstream.Position = 0;
			XmlReader headerReader = new XmlTextReader(xmlstream);
			serializer = new XmlSerializer(typeof (AreaCodesHeader));
			AreaCodes.m_Header = (AreaCodesHeader) serializer.Deserialize(headerReader);
			headerReader.Close();

			return AreaCodes;
		}

		/// <summary>
		/// Stamps the header with this assembly's name and version and the current time. It then
		/// writes an AreaCodes element holding the header followed by the table, and closes the
		/// writer. Any failure is rethrown wrapped in a plain Exception.
		/// </summary>
		public void Save(XmlWriter XmlWriter)
		{
			Assembly app = Assembly.GetExecutingAssembly();
			AssemblyName appName = app.GetName();

			// Convert.ToByte throws OverflowException if the assembly's major version is above
			// 255.
			m_Header.ApexVersion = Convert.ToByte(appName.Version.Major);
			m_Header.FileVersion = 5;
			m_Header.LastModifiedBy = appName.Name;
			m_Header.ModifiedByVersion = appName.Version.ToString();
			m_Header.ModifiedTime = DateTime.Now;
			m_Header.Signature = "ApexXP";

			XmlSerializer serializer = null;
			try
			{
				XmlWriter.WriteStartElement("AreaCodes");

				serializer = new XmlSerializer(typeof (AreaCodesHeader));
				serializer.Serialize(XmlWriter, m_Header);

				serializer = new XmlSerializer(typeof (AreaCodeTable));
				serializer.Serialize(XmlWriter, this);

				XmlWriter.WriteEndElement();
				XmlWriter.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Failed to serialize AreaCodes collection", e);
			}
		}

		/// <summary>
		/// Builds one column per public instance field and property of AreaCode. It then adds a row
		/// for each code at every depth, in pre-order, and finally renames the columns for display.
		/// </summary>
		public DataTable GetDataTable()
		{
			DataTable dt = new DataTable();
			foreach (MemberInfo mem in typeof(AreaCode).GetMembers(BindingFlags.Instance | BindingFlags.Public))
			{
				switch (mem.MemberType)
				{
					case MemberTypes.Field:
						FieldInfo fld = mem as FieldInfo;
						dt.Columns.Add(fld.Name, fld.FieldType);
						break;

					case MemberTypes.Property:
						PropertyInfo prop = mem as PropertyInfo;
						dt.Columns.Add(prop.Name, prop.PropertyType);
						break;
				}
			}
			foreach (AreaCode ac in this)
			{
				MakeTableRow((AreaCodeHierarchy) ac, dt);
			}

			// Renaming must come after the rows are filled, because MakeTableRow finds each
			// column's member by the column's original name.
			foreach (DataColumn col in dt.Columns)
			{
				if (col.ColumnName == "AreaCodeKey")
				{
					// Setting the primary key after rows exist makes DataTable check the existing
					// keys for uniqueness and nulls.
					dt.PrimaryKey = new DataColumn[] {col};
					col.ColumnName = "Area Code";
				}
				else
				{
					// Inserts a space before each upper-case letter after the first, so
					// IncludeSubTotal becomes "Include Sub Total" and LineColor becomes "Line
					// Color".
					char[] chars = col.ColumnName.ToCharArray();
					StringBuilder name = new StringBuilder((chars[0]).ToString());
					for (int i = 1; i < chars.Length; i++)
					{
						if (Char.IsUpper(chars[i]))
							name.Append(' ');
						name.Append(chars[i]);
					}
					col.ColumnName = name.ToString();
				}
			}
			return dt;
		}

		/// <summary>
		/// Fills a row by looking up the AreaCode member named like each column. Null values are
		/// skipped, so those cells stay DBNull. It then recurses into the children, so each parent
		/// row comes right before its subtree.
		/// </summary>
		private void MakeTableRow(AreaCodeHierarchy areacode, DataTable datatable)
		{
			DataRow row = datatable.NewRow();
			object obj;
			foreach (DataColumn col in datatable.Columns)
			{
				MemberInfo[] mem = typeof(AreaCode).GetMember(col.ColumnName);
				switch (mem[0].MemberType)
				{
					case MemberTypes.Field:
						FieldInfo fieldInfo = mem[0] as FieldInfo;
						if ((obj = fieldInfo.GetValue(areacode)) != null)
						{
							row[col] = obj;
						}
						break;

					case MemberTypes.Property:
						PropertyInfo propertyInfo = mem[0] as PropertyInfo;
						if ((obj = propertyInfo.GetValue(areacode, null)) != null)
						{
							row[col] = obj;
						}
						break;
				}
			}
			datatable.Rows.Add(row);
			foreach (AreaCode ac in areacode.SubAreaCodes)
			{
				this.MakeTableRow((AreaCodeHierarchy) ac, datatable);
			}
		}

		/// <summary>
		/// Converts one store definition and its nested members into an AreaCodeHierarchy, with
		/// units fixed to square feet and feet. AreaNumber is the top-level index and is passed
		/// unchanged to the children. The whole tree therefore shares one BreakdownType and one
		/// IncludeSubTotal value, and only indices 0 and 1 get a subtotal.
		/// </summary>
		private static AreaCode MakeV3AreaCode(object IAXF_CollectionMember, int AreaNumber)
		{

			IAXF_Definition Member;

			if (IAXF_CollectionMember is IAXF_Definition)
				Member = IAXF_CollectionMember as IAXF_Definition;
			else
				throw new Exception("Non-IAXF_Definition object found in IACT_Store.Definitions collection.");

			AreaCodeHierarchy AreaCode = new AreaCodeHierarchy(Member.AreaCode);
			AreaCode.AreaDescription = Member.AreaDescription;
			AreaCode.AreaName = Member.AreaName;
			AreaCode.AreaType = AreaUnits.SquareFeet;
			AreaCode.Multiplier = Member.Multiplier;
			AreaCode.AutoPostArea = Member.PostArea == 0 ? false : true;
			AreaCode.AutoPostName = Member.PostDescription == 0 ? false : true;

			switch(AreaNumber)
			{
				case 6:
					AreaCode.BreakdownType = BreakdownType.Site;
					break;
				case 8:
					AreaCode.BreakdownType = BreakdownType.NCA;
					break;
				default:
					AreaCode.BreakdownType = BreakdownType.Standard;
					break;
			}

			switch(Member.CalcType)
			{
				case 0:
					AreaCode.CalcType = AreaCalcType.Negative;
					break;
				case 1:
					AreaCode.CalcType = AreaCalcType.Positive;
					break;
				case 2:
					AreaCode.CalcType = AreaCalcType.AutoSubtract;
					break;
				default:
					AreaCode.CalcType = AreaCalcType.Positive;
					break;
			}

			AreaCode.SubtractAreaCodeKey = Member.SubtractAreaCode;
			AreaCode.DimensionType = LinearUnits.Feet;

			if(AreaNumber > 1)
				AreaCode.IncludeSubTotal = false;
			else
				AreaCode.IncludeSubTotal = true;

			StyleClass style = new StyleClass(AreaCode.AreaCodeKey);
			style.Add(ApexV2.ToStrokeColor((int) Member.LineColor));

			// Snaps the wall width to whole inches when it lies within 0.1 inch. For example, 5.95
			// in rounds to 6, differs by 0.05, and is stored as 0.5 ft. A width of 5.7 in differs
			// by 0.3 and keeps the store's original feet value.
			float wall = ConvertUnit.ToInch((float) Member.WallWidth, LinearUnits.Feet);
			float inches = (float) Math.Round(wall, 0);

			double width = Math.Abs(wall - inches) <= .1F ?
				ConvertUnit.ToFeet(inches, LinearUnits.Inches) : Member.WallWidth;

			style.Add(ApexV2.ToStrokeWidth(width));
			style.Add(ApexV2.ToStrokePattern(Member.SegmentStyle));
			AreaCode.Style = style;
			AreaCode.Height = Member.WallHeight;

			foreach (object member in Member.Members)
			{
				AreaCode.SubAreaCodes.Add(MakeV3AreaCode(member, AreaNumber));
			}

			return AreaCode;
		}
	}

	/// <summary>
	/// Thrown by AreaCodeTable.Add when the key already exists anywhere in the table.
	/// </summary>
	public class DuplicateAreaCodeException : ApplicationException
	{
		public DuplicateAreaCodeException()
		{

		}

		public DuplicateAreaCodeException(string message) : base(message)
		{

		}

		public DuplicateAreaCodeException(string message, Exception inner) : base(message, inner)
		{

		}
	}
}
