using System;
using UnityEngine;

/// <summary>
/// The messages the dialogs send to StoryHandler.OnReceiveMessage, and the play options they carry.
/// </summary>
public static class GuiCommunicator{
	
	//
	// property
	//
	public enum Speed{
		Manual, AutoLow, AutoNormal, AutoHigh, Skip, Backward
	};
	
	/// <summary>
	/// Member names are stored lower-cased in the config's return view id and parsed back by
	/// EnumParse.
	/// </summary>
	public enum FinishDestination{
		HOME, SELECT, STORY_SELECT, EXTRA_SELECT
	};
	
	public interface IMessage{
	}
	
	public class OptionMessage : IMessage{
		
		// Text speeds in characters a second: slow, normal, fast.
		private static readonly float[] TEXT_SPEEDS = { 15f, 30f, 60f };
		
		private int _TextSpeed = 1;
		
		public Speed CurrentSpeed = Speed.Manual;
		public Color BackBoardColor = new Color( 0, 0, 0, 0.5f );
		public bool EnableVibrate = true;
		
		/// <summary>
		/// Characters a second the text streams at.
		/// </summary>
		public float CurrentSpeedValue{ get{
				return TEXT_SPEEDS[_TextSpeed];
			}
		}
		
		/// <summary>
		/// Seconds the whole text stays before auto play moves on: the faster the auto speed, the
		/// shorter; no wait outside auto play.
		/// </summary>
		public float CurrentWaitValue{ get{
				switch( CurrentSpeed ){
				case Speed.AutoLow:		return 3f;
				case Speed.AutoNormal:	return 2f;
				case Speed.AutoHigh:	return 1f;
				default:				return 0f;
				}
			}
		}
		
		public bool IsSkip(){
			return CurrentSpeed == Speed.Skip;
		}
		
		public bool IsAutoForward(){
			return CurrentSpeed == Speed.AutoLow || CurrentSpeed == Speed.AutoNormal || CurrentSpeed == Speed.AutoHigh;
		}
		
		public bool IsAutoBackward(){
			return CurrentSpeed == Speed.Backward;
		}
		
		public void ChangeAuto2Manual(){
			CurrentSpeed = Speed.Manual;
		}
		
		/// <summary>
		/// Low, normal and high follow each other in a ring; any other speed starts at low.
		/// </summary>
		public void ChangeNextAuto(){
			if( CurrentSpeed == Speed.AutoLow ){
				CurrentSpeed = Speed.AutoNormal;
			}else if( CurrentSpeed == Speed.AutoNormal ){
				CurrentSpeed = Speed.AutoHigh;
			}else{
				CurrentSpeed = Speed.AutoLow;
			}
		}
		
		/// <summary>
		/// Slow, normal and fast follow each other in a ring.
		/// </summary>
		public void ChangeNextTextSpeed(){
			_TextSpeed = (_TextSpeed + 1) % TEXT_SPEEDS.Length;
		}
	}
	
	public class SelectMessage : IMessage{
		public int SelectedIndex;
	}
	
	public class MenuMessage : IMessage{
		public bool IsShown;
	}
	
	public class ErrorMessage : IMessage{
		public bool IsFinishing;
	}
	
	public class FinishMessage : IMessage{
		public FinishDestination Destination;
	}
	
	/// <summary>
	/// The member whose name matches the value, case ignored; default(T) for any other value,
	/// numbers and null included.
	/// </summary>
	public static T EnumParse<T>( string value ) where T : struct, Enum{
		foreach( string name in Enum.GetNames( typeof(T) ) ){
			if( string.Equals( name, value, StringComparison.OrdinalIgnoreCase ) ){
				return (T)Enum.Parse( typeof(T), name );
			}
		}
		return default(T);
	}
}
