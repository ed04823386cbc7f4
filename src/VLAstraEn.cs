using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

/// -----------------------------------------------------------------
/// 英語版アプリ
/// -----------------------------------------------------------------
public class VLAstraEn : VLSiteData
{
    /// --------------------------------------------------------------------
    /// 独自メソッド・変数(オーバーライド対象)
    /// --------------------------------------------------------------------
	// サイトドメインの取得
	protected override string SiteDomain { get { return "astra"; } }
	
    // 言語設定の取得
	public override IVLLanguage Language { get { return VLLanguage.English; } }

    //　OPメニューBGM名取得
    public override string MenuBgm { get { return "bgm01.mp3"; } }

    // ダウンロードURL取得
    public override string StoreURL { get { return "https://play.google.com/store/apps/details?id=" + Package; } }

    // エクストラシーズンID設定
    public override string ExtraSeasonId { get { return "6"; } }

    // 初期背景切り替え時間
    public int InitBgChangeTime { get { return 5; } }

    // ホームアニメーション再生時間
    public int HomeAnimPlayTime { get { return 0; } }

    // 説明文のフォントカラー取得
    public Color StoryTextColor { get { return new Color(255, 255, 255, 1); } }

    // 選択肢テキストフォントの色設定
    public Color SelectorTextColor { get { return new Color(128 / 255f, 0 / 255f, 0 / 255f, 1f); } }

    // ストーリー履歴文章のフォントカラー取得
    public Color HistoryTextColor { get { return new Color(1f, 1f, 1f, 1f); } }

    // キャラクター名テーブル見出し名文字のフォントカラー取得
    public Color NameTextColor { get { return new Color(0, 0, 0); } }

    // ネクストストーリー文章のフォントカラー取得
    public Color NextStoryTextColor { get { return new Color(148 / 255f, 80 / 255f, 80 / 255f); } }

    // スタートボタンの座標
    public Vector3 StartButtonPos { get { return new Vector3(-10, -45, 0); } }

    // バージョンフォント座標
    public Vector3 StartVersionPos { get { return new Vector3(-280, -200, 0); } }

    // バージョンフォントカラー
    public Color VersionTextColor { get { return new Color(1f, 1f, 1f, 1f); } }

    // ロード画面表示チェンジキャラの有無
    public bool LoadingCharaExist { get { return true; } }

    // ロードプログレス画面フォント色
    public Color LoadingProgressFontColor { get { return new Color(1f, 1f, 1f, 1f); } }

    // トップ画面のダウンロード画像切り替え回数
    public int TopDownloadBimgSwichCount { get { return 2; } }

    // ロード画面アイコン表示スワンプフラグ
    public bool isLoadingChangeIcon { get { return false; } }

    // シーズン選択ボタン、背景透明度
    public Color SeasonSelectBgColor { get { return new Color(255, 255, 255, 0.7f); } }
    
    // 対応機種のチェック判定
    public bool isCheckSupportModelsFlag { get { return true; } }

    // くるくるマーク表示
    public override bool isQualityReviewFlag { get { return false; } }

    // 課金金額テキストフォントカラー
    public Color PriceTextColor { get { return new Color(1f, 1f, 1f, 1f); } }
}
