using System.Collections.Generic;
using System.IO;

/// <summary>
/// Finds a file by name in its sources, asked in the order they were added.
/// </summary>
public class ResourceManager
{
	/// <summary>
	/// A source that holds the files of one folder.
	/// </summary>
	public class StandardDirectory
	{
		string _Dir;

		public StandardDirectory(string dir)
		{
			_Dir = dir;
		}

		/// <summary>
		/// The file's path, or null when the folder has no such file.
		/// </summary>
		public string Find(string name)
		{
			string path = Path.Combine(_Dir, name);
			return File.Exists(path) ? path : null;
		}
	}

	List<StandardDirectory> _Sources = new List<StandardDirectory>();

	public void AddResource(StandardDirectory source)
	{
		_Sources.Add(source);
	}

	/// <summary>
	/// The path from the first source that has the file, or null.
	/// </summary>
	public string Find(string name)
	{
		foreach( StandardDirectory source in _Sources ) {
			string path = source.Find(name);
			if( path != null ) { return path; }
		}
		return null;
	}
}
