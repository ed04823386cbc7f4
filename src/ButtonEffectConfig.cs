/*
 * Maps string keys (element names such as ButtonHome) to a setting that picks a sound effect and
 * an animation for each of four moments: scene entry, first display, tap and after tap. EffectDTO
 * holds one such setting, and the enums name the possible sounds, moments and animations.
 * getInstance builds the table on its first call, stores it in the shared static dict, and returns
 * that same object on every later call. Lookups use the exact, case-sensitive key, so a caller
 * must pass a name spelled exactly as a key here and must handle names that have no entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no instance members; all of its data lives in the static dict, and callers reach it through
/// getInstance.
/// </summary>
public class ButtonEffectConfig
{
	//ボタンのエフェクト設定
	public class EffectDTO
	{
		/// <summary>
		/// SE_TYPE.NONE is 0 and therefore the default, so an EffectDTO created without setting
		/// this property holds NONE.
		/// </summary>
		public SE_TYPE se { get; set; } //!< se.
		/// <summary>
		/// Goes with EFFECT_TIMING.VIEW_START; in the table, seven entries set SLIDE_IN_TOP here
		/// and all the others set NONE.
		/// </summary>
		public EFFECT_TYPE viewStart { get; set; }//!< シーン移動時の演出
		public EFFECT_TYPE play { get; set; } //!< 初期表示の演出

		/// <summary>
		/// Goes with EFFECT_TIMING.TAP; most entries in the table set EXPAND here.
		/// </summary>
		public EFFECT_TYPE tap { get; set; } //！＜ on state 
		/// <summary>
		/// Goes with EFFECT_TIMING.TAP_AFTER; every entry built in getInstance sets this to NONE.
		/// </summary>
		public EFFECT_TYPE tapAfter { get; set; } //！＜ off state 
	}

	//ボタンの演出タイミング
	public enum EFFECT_TIMING{
		/// <summary>
		/// The four timings are numbered 0 to 3 in the same order as the viewStart, play, tap and
		/// tapAfter properties of EffectDTO. No code in this file converts between a timing and a
		/// property, so they are paired only by meaning and order.
		/// </summary>
		VIEW_START = 0,	//!< シーン移動時
		PLAY = 1,		//!< 初期表示時
		TAP = 2,		//!< タップ時
		TAP_AFTER = 3,	//!< タップ後
	}

	//ボタンの演出種類
	public enum EFFECT_TYPE{
		/// <summary>
		/// NONE is 0, the default value of the enum, so any EFFECT_TYPE property left unset reads
		/// as NONE.
		/// </summary>
		NONE = 0,			//!< 該当なし
		POP_UP = 1,			//!< ポップアップ
		/// <summary>
		/// Each member has an explicit number, so a stored or cast integer keeps its meaning
		/// however the members are ordered; for example, (EFFECT_TYPE)2 is EXPAND.
		/// </summary>
		EXPAND = 2,			//!< 拡大
		SLIDE_IN_LEFT = 3,	//!< 左からスライド移動
		SLIDE_IN_RIGHT = 4,	//!< 右からスライド移動
		SLIDE_IN_TOP = 5,	//!< 上からスライド移動
		SLIDE_IN_BOTTOM = 6	//!< 下からスライド移動
	}

	//se種類
	public enum SE_TYPE{
		/// <summary>
		/// With NONE, an entry can keep its tap animation and choose no sound, as the TextureBana
		/// entries do.
		/// </summary>
		NONE = 0,//!< 該当なし

		/// <summary>
		/// SE_01 is the usual choice in the table. SE_02 goes to ButtonHome, ButtonReturn,
		/// ButtonReturnStory, ZoneClosePopUp, ZoneCloseTips and ButtonReplayClose.
		/// </summary>
		SE_01 = 1,//!< SE01
		SE_02 = 2,//!< SE02
		SE_03 = 3 //!< SE03
	}

    //ボタン情報
    public static Dictionary<string, EffectDTO> dict;

    //GETボタン情報
    public static Dictionary<string, EffectDTO> getInstance()
    {
        // The table is built only while dict is null, so the first caller pays the cost of
        // building it and each later caller gets the same instance. Because dict is public and
        // static, code that assigns another non-null dictionary makes this method return that
        // dictionary untouched. Setting dict back to null makes the next call rebuild the
        // defaults.
        if (dict == null)
        {
            // dict is assigned before any Add runs. If an Add throws (Dictionary.Add raises
            // ArgumentException for a key that is already present), dict stays non-null with only
            // the entries added so far, and later calls return that partial table without
            // retrying. So every key below must be distinct under case-sensitive comparison.
            dict = new Dictionary<string, EffectDTO>();

			// Skip is the only entry with a first-display animation: it pops up on play and
			// expands on tap, with SE_01.
			dict.Add(
				"Skip",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.POP_UP,
					tap = EFFECT_TYPE.EXPAND,
					tapAfter = EFFECT_TYPE.NONE
				});
            // ButtonHome uses SE_02 instead of SE_01; otherwise it follows the common pattern of
            // no entry animation and EXPAND on tap.
            dict.Add(
                "ButtonHome",
                new EffectDTO
                {
                    se = SE_TYPE.SE_02,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // From here through ButtonWebContents, each entry uses the common pattern: SE_01,
            // EXPAND on tap, and NONE for the other three timings. Keys match character for
            // character, so ButtonProlorgu and ButtonContinu must be passed exactly as written
            // here.
            dict.Add(
                "ButtonProlorgu",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonStory",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonContinu",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonStorySelect",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                }); 
            dict.Add(
                   "ButtonHelp",
                   new EffectDTO
                   {
                       se = SE_TYPE.SE_01,
                       viewStart = EFFECT_TYPE.NONE,
                       play = EFFECT_TYPE.NONE,
                       tap = EFFECT_TYPE.EXPAND,
                       tapAfter = EFFECT_TYPE.NONE
                   });
            dict.Add(
                   "ButtonSubStory",
                   new EffectDTO
                   {
                       se = SE_TYPE.SE_01,
                       viewStart = EFFECT_TYPE.NONE,
                       play = EFFECT_TYPE.NONE,
                       tap = EFFECT_TYPE.EXPAND,
                       tapAfter = EFFECT_TYPE.NONE
                   });
            dict.Add(
                   "ButtonNews",
                   new EffectDTO
                   {
                       se = SE_TYPE.SE_01,
                       viewStart = EFFECT_TYPE.NONE,
                       play = EFFECT_TYPE.NONE,
                       tap = EFFECT_TYPE.EXPAND,
                       tapAfter = EFFECT_TYPE.NONE
                   });
            dict.Add(
                   "ButtonInvite",
                   new EffectDTO
                   {
                       se = SE_TYPE.SE_01,
                       viewStart = EFFECT_TYPE.NONE,
                       play = EFFECT_TYPE.NONE,
                       tap = EFFECT_TYPE.EXPAND,
                       tapAfter = EFFECT_TYPE.NONE
                   });
            dict.Add(
                  "ButtonWebContents",
                  new EffectDTO
                  {
                      se = SE_TYPE.SE_01,
                      viewStart = EFFECT_TYPE.NONE,
                      play = EFFECT_TYPE.NONE,
                      tap = EFFECT_TYPE.EXPAND,
                      tapAfter = EFFECT_TYPE.NONE
                  });
            // TextureBanaLeft and TextureBanaRight keep EXPAND on tap but set se to NONE, so only
            // the animation is configured for them.
            dict.Add(
                      "TextureBanaLeft",
                      new EffectDTO
                      {
                          se = SE_TYPE.NONE,
                          viewStart = EFFECT_TYPE.NONE,
                          play = EFFECT_TYPE.NONE,
                          tap = EFFECT_TYPE.EXPAND,
                          tapAfter = EFFECT_TYPE.NONE
                      });
            dict.Add(
                   "TextureBanaRight",
                   new EffectDTO
                   {
                       se = SE_TYPE.NONE,
                       viewStart = EFFECT_TYPE.NONE,
                       play = EFFECT_TYPE.NONE,
                       tap = EFFECT_TYPE.EXPAND,
                       tapAfter = EFFECT_TYPE.NONE
                   });
            // ButtonReturn pairs SE_02 with EXPAND on tap, the same as ButtonHome.
            dict.Add(
                  "ButtonReturn",
                  new EffectDTO
                  {
                      se = SE_TYPE.SE_02,
                      viewStart = EFFECT_TYPE.NONE,
                      play = EFFECT_TYPE.NONE,
                      tap = EFFECT_TYPE.EXPAND,
                      tapAfter = EFFECT_TYPE.NONE
                  });
            // ButtonGenre0 to ButtonGenre6 are seven keys with identical settings, numbered from
            // 0. A key built from an index, such as "ButtonGenre" + 3, finds an entry only for
            // indexes 0 to 6.
            dict.Add(
                 "ButtonGenre0",
                 new EffectDTO
                 {
                     se = SE_TYPE.SE_01,
                     viewStart = EFFECT_TYPE.NONE,
                     play = EFFECT_TYPE.NONE,
                     tap = EFFECT_TYPE.EXPAND,
                     tapAfter = EFFECT_TYPE.NONE
                 });
            dict.Add(
                "ButtonGenre1",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonGenre2",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonGenre3",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonGenre4",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonGenre5",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonGenre6",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // ButtonCharaPrice0 to ButtonCharaPrice2 follow the same numbered pattern with three
            // entries, covering indexes 0 to 2.
            dict.Add(
                "ButtonCharaPrice0",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonCharaPrice1",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonCharaPrice2",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // From here through buttonOk, each entry sets se to SE_01 and every animation to NONE,
            // so the sound is the only setting that is not NONE.
            dict.Add(
                "ButtonCheckBox",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonCharaCheckBox",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonSendMail",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                 "ButtonPrivacy",
                 new EffectDTO
                 {
                     se = SE_TYPE.SE_01,
                     viewStart = EFFECT_TYPE.NONE,
                     play = EFFECT_TYPE.NONE,
                     tap = EFFECT_TYPE.NONE,
                     tapAfter = EFFECT_TYPE.NONE
                 });
            // ButtonSkip is a different key from Skip at the top of the table, and its settings
            // differ: it has no pop-up and no tap animation.
            dict.Add(
                "ButtonSkip",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // The default string comparer is case-sensitive, so a lookup of "ButtonOk" with a
            // capital B does not find this entry.
            dict.Add(
                "buttonOk",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // From ButtonBgm through ButtonName, seven entries animate only on scene entry,
            // sliding in from the top, with SE_01 and no tap animation.
            dict.Add(
                "ButtonBgm",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE

                });
            dict.Add(
                "ButtonData",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE

                });
            dict.Add(
                "ButtonFaq",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE

                });
            dict.Add(
                "ButtonHowTo",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE

                });
            dict.Add(
                "ButtonInq",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonMail",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            dict.Add(
                "ButtonName",
                new EffectDTO
                {
                    se = SE_TYPE.SE_01,
                    viewStart = EFFECT_TYPE.SLIDE_IN_TOP,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.NONE,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // ButtonAlbum through ButtonMain4 go back to the common pattern of SE_01 with EXPAND
            // on tap.
            dict.Add(
               "ButtonAlbum",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE

               });
            dict.Add(
               "ButtonCharaIntro",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonEnd",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonSecret",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonRestore",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            // ButtonMain1 to ButtonMain4 are numbered from 1, while the Genre and CharaPrice keys
            // start at 0.
            dict.Add(
               "ButtonMain1",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonMain2",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonMain3",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonMain4",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            // buttonCharaSelect begins with a lowercase b, like buttonOk. It sets se to NONE and
            // keeps EXPAND on tap.
            dict.Add(
               "buttonCharaSelect",
               new EffectDTO
               {
                   se = SE_TYPE.NONE,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            dict.Add(
               "ButtonBundleSelect",
               new EffectDTO
               {
                   se = SE_TYPE.SE_01,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            // ButtonSeasonSelect has no sound but expands on tap, while ButtonBundleSelect just
            // above has SE_01.
            dict.Add(
               "ButtonSeasonSelect",
               new EffectDTO
               {
                   se = SE_TYPE.NONE,
                   viewStart = EFFECT_TYPE.NONE,
                   play = EFFECT_TYPE.NONE,
                   tap = EFFECT_TYPE.EXPAND,
                   tapAfter = EFFECT_TYPE.NONE
               });
            // ButtonReturnStory uses SE_02 with EXPAND on tap, like ButtonReturn.
            dict.Add(
                "ButtonReturnStory",
                new EffectDTO
                {
                    se = SE_TYPE.SE_02,
                    viewStart = EFFECT_TYPE.NONE,
                    play = EFFECT_TYPE.NONE,
                    tap = EFFECT_TYPE.EXPAND,
                    tapAfter = EFFECT_TYPE.NONE
                });
            // From SpriteStart to the end of the table, no entry sets any animation except
            // ButtonPopOk, which expands on tap.
            dict.Add(
				"SpriteStart",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			// ZoneClosePopUp and ZoneCloseTips use SE_02 and set every animation to NONE.
			dict.Add(
				"ZoneClosePopUp",
				new EffectDTO{
					se = SE_TYPE.SE_02,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			dict.Add(
				"ZoneCloseTips",
				new EffectDTO{
					se = SE_TYPE.SE_02,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			dict.Add(
				"ButtonPopOk",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.EXPAND,
					tapAfter = EFFECT_TYPE.NONE
				});
			dict.Add(
				"ButtonEndMovieBannerTexture",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			dict.Add(
				"ButtonEndLinkSkip",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			dict.Add(
				"ButtonReplayStart",
				new EffectDTO{
					se = SE_TYPE.SE_01,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
			// ButtonReplayClose is the last entry; like the two Zone entries, it has SE_02 and no
			// animation.
			dict.Add(
				"ButtonReplayClose",
				new EffectDTO{
					se = SE_TYPE.SE_02,
					viewStart = EFFECT_TYPE.NONE,
					play = EFFECT_TYPE.NONE,
					tap = EFFECT_TYPE.NONE,
					tapAfter = EFFECT_TYPE.NONE
				});
        }
        // Returns the shared dictionary itself, not a copy, so any Add, Remove or replaced value
        // from a caller is seen by every later caller. EffectDTO has public setters, so editing a
        // looked-up entry also changes it for everyone.
        return dict;
    }
}
