namespace TelleZo
{
	using System;
	using System.IO;
	using Apex;
	using Apex.SceneGraph;
	
	/// <summary>
	/// A container of entities that can be saved to and loaded from a binary stream.
	/// </summary>
	[Serializable]
	public class EntityStream : Entity
	{
		/// <summary>
		/// Create a new EntityStream
		/// </summary>
		public EntityStream()
		{ 
		}
		
		/// <summary>
		/// Create a new EntityStream with the given name.
		/// </summary>
		/// <param name="name">The name of the new EntityStream</param>
		public EntityStream(string name): base(name)
		{ 
		}
		
		public static EntityStream Load(string Filename)
		{
			FileInfo file = new System.IO.FileInfo(Filename);
			
			if (!File.Exists(file.FullName)) throw new FileNotFoundException("File does not exist." + Filename);
			
			System.IO.Stream Stream = File.Open(Filename, FileMode.Open, FileAccess.Read);
			return Load(Stream);
		}
		
		public static EntityStream Load(System.IO.Stream Stream)
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			formatter.Binder = new EntityBinder();
			EntityStream es = formatter.Deserialize(Stream) as EntityStream;
			
			Stream.Close();
			
			return es;
		}
		
		public static void Create(Entity entity, System.IO.Stream Stream)
		{
			EntityStream es = new EntityStream("EntityStream for " + 
			                    (entity.Name == string.Empty ? "Unknown" : entity.Name));
			es.Add(entity);
			es.Save(Stream);
			Stream.Close();
		}
		
		public void Save(System.IO.Stream Stream)
		{
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(Stream, this);
		}

		/// <summary>
		/// Admits only the types an entity stream holds: the types of the assemblies of the entities
		/// (with their geometries, styles and units) and the framework types these contain. Any other
		/// type in the stream stops the load.
		/// </summary>
		private sealed class EntityBinder : System.Runtime.Serialization.SerializationBinder
		{
			private static readonly System.Reflection.Assembly[] EntityAssemblies = new System.Reflection.Assembly[] {
				typeof(Entity).Assembly, typeof(LinearUnits).Assembly, typeof(EntityStream).Assembly };
			private static readonly Type[] FrameworkTypes = new Type[] {
				typeof(System.Collections.ArrayList), typeof(System.Collections.Hashtable), typeof(System.Drawing.Color),
				typeof(System.Drawing.Drawing2D.HatchStyle), typeof(System.Drawing.Drawing2D.LineJoin) };

			public override Type BindToType(string assemblyName, string typeName)
			{
				string name = new System.Reflection.AssemblyName(assemblyName).Name;
				foreach (System.Reflection.Assembly assembly in EntityAssemblies)
				{
					if (assembly.GetName().Name == name && assembly.GetType(typeName) != null)
						return assembly.GetType(typeName);
				}
				foreach (Type type in FrameworkTypes)
				{
					if (type.FullName == typeName && type.Assembly.GetName().Name == name)
						return type;
				}
				throw new System.Runtime.Serialization.SerializationException("An entity stream holds no " + typeName + ".");
			}
		}
	}
}
