/*
 * Plays a downloaded movie full screen on a handheld, only when its resolved path differs from the
 * last one.
 */
using UnityEngine;

using Calbezo4b;

internal class MoviePlayer{
	
	//
	// member
	//
	public MovieDownload Download;
	private string _Path;
	
	public void Play( ArticleMovie movie ){
		if( Download == null )
			return;
		
		// A null movie clears the remembered path, so the same movie plays again on the next call.
		if( movie == null ){
			_Path = null;
			return;
		}
		
		string path = Download.GetPath( movie.Name );
		// A call with the same path as before does nothing; an empty path is remembered but not
		// played.
		if( path == _Path )
			return;
		
		_Path = path;
		if( !string.IsNullOrEmpty( _Path ) ){
			Melvemex.Log.Singleton().Info = "MovieDownload.Play(): " + _Path;
			Handheld.PlayFullScreenMovie( _Path, Color.black, FullScreenMovieControlMode.CancelOnInput );
		}
	}
}
