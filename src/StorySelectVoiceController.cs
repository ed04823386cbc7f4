/*
 * Plays a downloaded story voice clip while a loading animation shows, then returns to the story
 * select scene. OnAwake reads the voice path from script prefs, finds the panel and puts the
 * loading animation under it, so the panel must be found before InitLoadingAnimation runs. OnStart
 * starts the download coroutine. On success it lowers the BGM, clears the stored path, plays the
 * clip and schedules the return after the clip's length. On error it schedules the return at once,
 * and MoveScenevoicePlay then stops the voice, hides the loader, restores the BGM and changes
 * scene.
 */
using UnityEngine;
using System.Collections;

public class StorySelectVoiceController : AbstractVLSceneController
{
	private const string prefabLoadingName = "Prefabs/LoadingAnimation";
	private const string LoadingDlStorySelectVoiceName = "LoadingDlStorySelectVoice";
	private const string PanelBgName = "Panel";
    private const string voiceObj = "voiceObject";

	private GameObject  LoadingAnimation;			//ロード画面アニメーションを格納しておく
	private GameObject	panelBg;					//パネル.
	private string		voiceUrl;					//音声ファイルパス
	private AudioSource	voice;						//音声

	protected override void OnAwake()
	{
		//音声ファイルパスを取得.
		voiceUrl = VLScriptPrefs.VoiceStoryFileName;
		voice = null;

		//パネル
		panelBg = VLGameObjectUtil.GetComponentGameObject( panelBg, PanelBgName );

		//ロードアニメーションを表示する.
		InitLoadingAnimation();
	}

	protected override void OnStart()
	{
		//再生
		StartCoroutine( DownloadFile() );
	}

	private IEnumerator DownloadFile()
	{
		//音声のパスを取得する
		string resUrl = System.IO.Path.Combine( VLDirectory.SrcDl.Url, voiceUrl );

		//ファイル読み込み.
		WWW www = new WWW( resUrl );
		// Yielding the WWW pauses the coroutine until the request finishes, so error and clip are
		// only read after that.
		yield return www;

		// AudioSource は最低限必要なのでオブジェクトにアタッチする.
		if( voice == null )
		{
			// A GameObject named voiceObject must exist in the scene, or Find returns null and
			// this line throws.
			voice = GameObject.Find(voiceObj).AddComponent<AudioSource>();
			voice = GameObject.Find(voiceObj).GetComponent<AudioSource>();
		}
			
		//エラーの時cilpは空
		if( www.error == null )
		{ 
			//BGMの音量を下げる(ストーリートップ画面から来た時の対策)
			TinySoundPlayer.Singleton().GetComponent<AudioSource>().volume = 0.01f;

			//ローカルファイルパスを初期化
			VLScriptPrefs.VoiceStoryFileName = "";

			//音声再生
			voice.GetComponent<AudioSource>().clip = www.GetAudioClip( false );
			voice.GetComponent<AudioSource>().loop = false;
			voice.GetComponent<AudioSource>().Play();

			//再生が終わったら、ストーリー選択画面に戻す.
			Invoke( "MoveScenevoicePlay", voice.GetComponent<AudioSource>().clip.length );
		}
		else
		{
			//ローディング画面を消すトリガーになるので、clipは空をつめる.
			voice.GetComponent<AudioSource>().clip = null;

			//音声が無い場合その場で遷移する.
			Invoke( "MoveScenevoicePlay", 0f );
		}
		www.Dispose();
	}

	//ストーリー選択画面へ再度飛ばす
	private void MoveScenevoicePlay()
	{
		//音声を止める.
		voice.GetComponent<AudioSource>().Stop();

		//ロードアニメーションの非表示
		LoadingAnimation.SetActive( false );

		//BGMが有効なら音量を戻す
		if( EnableBgm && VLUserPrefs.IsBgmFlag )
		{
			// The volume goes back to 1 only when the scene allows BGM and the user pref is set;
			// otherwise it stays at 0.01.
			TinySoundPlayer.Singleton().GetComponent<AudioSource>().volume = 1f;
		}

		//音声ファイルを全部再生したらストーリー選択画面へ.
		MoveScene( VLScene.StorySelect );
	}

	//ロードアニメーションを作成
	private void InitLoadingAnimation()
	{
		//プレハブを読み込んで、名前とか設定
		LoadingAnimation = (GameObject)Instantiate( Resources.Load( prefabLoadingName ) );	//ロードを表示
		LoadingAnimation.name = LoadingDlStorySelectVoiceName;

		//パネルに表示
		LoadingAnimation.transform.parent = panelBg.transform;

		//座標設定
		LoadingAnimation.transform.localPosition = new Vector3( 320, -180, 0 );

		//大きさ設定
		LoadingAnimation.transform.localScale = new Vector3( 1, 1, 1 );

		//表示
		LoadingAnimation.SetActive( true );
	}
}
