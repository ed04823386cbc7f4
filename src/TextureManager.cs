using System.Collections.Generic;
using UnityEngine;
using Calbezo4b;

/// <summary>
/// Textures by name: those registered once for the whole scene, and the current story's pictures,
/// made from their bytes on first use and kept until Clear.
/// </summary>
public class TextureManager
{
	static TextureManager _Instance;
	Dictionary<string, Texture2D> _Statics = new Dictionary<string, Texture2D>();
	Dictionary<string, byte[]> _Sources = new Dictionary<string, byte[]>();
	Dictionary<string, Texture2D> _Textures = new Dictionary<string, Texture2D>();

	TextureManager()
	{
	}

	public static TextureManager Singleton()
	{
		if( _Instance == null ) {
			_Instance = new TextureManager();
		}
		return _Instance;
	}

	/// <summary>
	/// Kept through Clear and Build.
	/// </summary>
	public void StaticRegister(Texture2D texture, string name)
	{
		_Statics[name] = texture;
	}

	/// <summary>
	/// The story's pictures replace the last story's; textures made from those are dropped.
	/// </summary>
	public void Build(VStory4 story)
	{
		_Sources = story.Resources;
		_Textures.Clear();
	}

	/// <summary>
	/// Null when no registration or picture has this name.
	/// </summary>
	public Texture2D Get(string name)
	{
		if( name == null ) { return null; }
		Texture2D texture;
		if( _Statics.TryGetValue(name, out texture) ) { return texture; }
		if( _Textures.TryGetValue(name, out texture) ) { return texture; }
		byte[] bytes;
		if( !_Sources.TryGetValue(name, out bytes) ) { return null; }
		texture = new Texture2D(2, 2);
		texture.LoadImage(bytes);
		texture.name = name;
		_Textures[name] = texture;
		return texture;
	}

	/// <summary>
	/// The pictures stay as sources, so Get makes them again when asked.
	/// </summary>
	public void Clear()
	{
		_Textures.Clear();
	}
}
