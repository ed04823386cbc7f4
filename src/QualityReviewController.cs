/*
 * Builds a loading indicator under the quality review panel, then opens one of two web views and
 * hides two close-popup objects. When SendWebViewStatus is told the view has closed, it shows the
 * indicator again and either reopens the read-more popup (when PopupDialogFlag is set) or moves to
 * the scene named by VLScenePrefs.Next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QualityReviewController : AbstractVLSceneController
{
    private const string QualityReviewControllerName = "QualityReviewController";
    private const string prefabLoadingName = "Prefabs/LoadingAnimation";
    private const string LoadingDlQualityReviewName = "LoadingDlQualityReview";
    private const string PanelBgName = "QualityReviewPanel";

    private GameObject LoadingAnimation;
    private GameObject panelBg;

    private GameObject UniWebViewbgClose;
    private GameObject UniWebViewzoneClose;

    private bool isNoticeLinkWebViewOpen = true;

    protected override void OnAwake()
    {
        // panelBg must be found before InitLoadingAnimation runs, because the indicator is
        // parented to panelBg.transform.
        panelBg = VLGameObjectUtil.GetComponentGameObject(panelBg, PanelBgName);
        InitLoadingAnimation();
    }

    protected override void OnStart()
    {
        // GameObject.Find only returns active objects, so both are looked up here before they are
        // deactivated at the end of OnStart. If either is missing, the later SetActive call
        // throws.
        UniWebViewbgClose = GameObject.Find("BgClosePopUp");
        UniWebViewzoneClose = GameObject.Find("ZoneClosePopUp");

        // The quality review page opens only when quality checking is on and the current story
        // type's review flag is 0. Every other case opens the read-more popup.
        if (VLScriptPrefs.IsCheckQualityFlag && VLScriptPrefs.GetQualityReviewFlag(VLScriptPrefs.NowGStoryTypeId) == 0)
        {
            OpenWebViewTypeDefault(VLCgi.ViewQualityReview.UrlWithParams);
            LoadingAnimation.SetActive(false);
        }
        else
        {
            OpenWebViewTypeStoryPopup(VLCgi.ViewReadMore.UrlWithParams);
            LoadingAnimation.SetActive(false);
        }

        UniWebViewbgClose.SetActive(false);
        UniWebViewzoneClose.SetActive(false);
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Only a false argument does anything. Every branch reopens the popup while PopupDialogFlag is
    /// set. Otherwise "story_select" goes to StorySelect, "extra" goes to ExtraSelect, and any
    /// other value goes to Home.
    /// </summary>
    private void SendWebViewStatus(bool isOpen)
    {
        if (isOpen == false)
        {
            // The indicator stays visible during the scene move and is hidden again only when the
            // popup reopens.
            LoadingAnimation.SetActive(true);

            if (VLScenePrefs.Next == "story_select")
            {
                if (VLScriptPrefs.PopupDialogFlag)
                {
                    OpenWebViewTypeStoryPopup(VLCgi.ViewReadMore.UrlWithParams);
                    LoadingAnimation.SetActive(false);
                }
                else
                {
                    MoveScene(VLScene.StorySelect);
                }
            }
            else if (VLScenePrefs.Next == "extra")
            {
                if (VLScriptPrefs.PopupDialogFlag)
                {
                    OpenWebViewTypeStoryPopup(VLCgi.ViewReadMore.UrlWithParams);
                    LoadingAnimation.SetActive(false);
                }
                else
                {
                    MoveScene(VLScene.ExtraSelect);
                }
            }
            else
            {
                if (VLScriptPrefs.PopupDialogFlag)
                {
                    OpenWebViewTypeStoryPopup(VLCgi.ViewReadMore.UrlWithParams);
                    LoadingAnimation.SetActive(false);
                }
                else
                {
                    MoveScene(VLScene.Home);
                }
            }
        }
        else
        {
            // 特に動作なし
        }
    }

    private void InitLoadingAnimation()
    {
        LoadingAnimation = Instantiate(Resources.Load(prefabLoadingName)) as GameObject;
        LoadingAnimation.name = LoadingDlQualityReviewName;
        LoadingAnimation.transform.parent = panelBg.transform;
        // Sets the position relative to the panel and resets the scale after reparenting.
        LoadingAnimation.transform.localPosition = new Vector3(320, -180, 0);
        LoadingAnimation.transform.localScale = new Vector3(1, 1, 1);
        LoadingAnimation.SetActive(true);
    }
}
