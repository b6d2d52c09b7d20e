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
			FileInfo x = new System.IO.FileInfo(Filename);
			
			if (!File.Exists(x.FullName)) throw new FileNotFoundException("File does not exist." + Filename);
			
			System.IO.Stream Stream = File.Open(Filename, FileMode.Open, FileAccess.Read);
			EntityStream es = Load(Stream);
			
			return es;
		}
		
		public static EntityStream Load(System.IO.Stream Stream)
		{
			EntityStream es = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(Stream) as EntityStream;
			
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
	}
}
