/*
 * Drives the popup shown when a round ends. Entering the popup fills the labels from a parameter
 * array, shifts the best-score row, and starts two coroutines in parallel. One counts the current
 * score up from zero. The other keeps the retry button hidden for the same 1.4 seconds and then
 * reveals it with a wobble, so the button appears as the count finishes. The button handlers play
 * a click sound and then retry, share an image with a text invite, open another popup or open the
 * store, while escape closes the popup and returns to the main scene.
 */
using UnityEngine;
using System.Collections;


public class ResultAPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    Camera cam;

    [SerializeField]
    GameObject curtain;

    /// <summary>
    /// Shared by the score count-up and the retry-button delay, so changing it moves both together.
    /// </summary>
    const float COUNT_ANIMATION_SEC = 1.4f;

    public TextMesh currentScoreLabel;      //!< 이번 게임에서 획득한 점수
    public TextMesh highScoreLabel;         //!< 자신의 최고 점수
    public TextMesh titleLabel;             //!< 팝업의 제목(성공/실패)
    /// <summary>
    /// Each object here is active only when the round did not set a new record.
    /// </summary>
    public GameObject[] forNoNewHighScore;  //!< 새로운 점수를 획득하지 않는 경우 활성화
    public GameObject retryButton;          //!< 재도전 버튼
    public RenderTextureCamera renderTextureCamera;

    #region 핸들러
    
    void Awake()
    {
        CheckInspectorMember();
    }

    #endregion


    #region IPopupWnd 구현
    
    // IPopupWnd.DoDataExchange
    public void DoDataExchange()
    {
    }


    // IPopupWnd.OnEnterPopup
    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("score", false);
        // The param must be an object array laid out as [0] score, [1] best score, [2] new-record
        // flag, [3] end-game type and [4] gem count before the round; UpdateData reads indices 1
        // to 4 and the count coroutine reads index 0.
        UpdateData(param);
        // Runs after UpdateData so the bounds it measures belong to the new best-score text.
        AlignUI();
        StartCoroutine(coMakeADInterstitialTime());
        StartCoroutine(coShowCountAnimation(param));
    }


    // IPopupWnd.OnLeavePopup
    public void OnLeavePopup()
    {
    }

    #endregion


    #region 이벤트를 처리하는 함수

    void OnClickRetry()
    {
        BMSoundHelper.Play("button", false);
        Scene.ClosePopup("ResultAPopup", "RETRY");
    }


    void OnClickShare()
    {
        BMSoundHelper.Play("button", false);


        // The render-texture camera is switched on only while the image is built and is switched
        // off again at the end of the handler.
        renderTextureCamera.gameObject.SetActive(true);


        Texture2D resultImage = null;

        resultImage = renderTextureCamera.BuildTexture2D();
        if (null == resultImage)
        {
            Debug.Log("Fail to Build Texture2D");
        }


        BMCommon.BMTool.ConvertToNonTransparent(resultImage);

        string subject = "Block Jam!";
        string apkLink = string.Empty;
        
        // The store link in the invite depends on whether the store type is GoogleStore; every
        // other store type gets the second link.
        if (PriveLio.Context.UncleBill.storeType == PlatformContext.StoreType.GoogleStore)
        {
            apkLink = "https://play.google.com/store/apps/details?id=com.privelio.blockjam";
        }
        else
        {
            apkLink = "amzn://apps/android?p=com.privelio.blockjam";
        }

        // Relies on the "Best  " prefix written in UpdateData, so "Best  12,345" becomes "12,345";
        // changing one format means changing the other.
        string bestRecord = highScoreLabel.text.Replace("Best  ", string.Empty);
        string inviteBody = string.Format("Let’s play this awesome game! My best record is {0} points. Can you beat it? #BlockJam {1}", bestRecord, apkLink);

        PriveLio.NativeInterface.ShowShare(subject, inviteBody, null);

        renderTextureCamera.gameObject.SetActive(false);
    }


    void OnClickLeaderboard()
    {
        BMSoundHelper.Play("button", false);
        Scene.ShowPopup("WeeklyTournamentAPopup");
    }

    void OnClickRate()
    {
        BMSoundHelper.Play("button", false);
        PriveLio.Store.UncleBill.OpenStore();
    }

    #endregion


    #region 멤버함수들

    // 인자로 전달된 parameter에서 데이터를 뽑아 UI에 업데이트
    void UpdateData(object _param)
    {
        PriveLio.Diagnostics.Debugger.Assert(_param != null, "UpdateData : parameter _param is null");
        
        // The casts here throw if the param is not an object array or if an element has a
        // different type.
        object [] param = (object [])_param;

        //! 최고 기록 - param [1]
        highScoreLabel.text = string.Format("Best  {0}", ((int)param [1]).ToString("N0"));
        
        //! highscore - param [2]
        bool isNewRecord = (bool)param [2];

        //! 게임 종료로직
        BlockJam.ENDGAME_TYPE endGameType = (BlockJam.ENDGAME_TYPE)param [3];

        for(int i = 0; i < forNoNewHighScore.Length; i++)
        {
            forNoNewHighScore[i].SetActive(isNewRecord? false : true);
        }

        //! beforeGemCount - param[4]
        bool isDefaultEndGame = endGameType == BlockJam.ENDGAME_TYPE.DEFAULT;
        // Any end-game type other than DEFAULT gets the bomb title.
        titleLabel.text = (isDefaultEndGame)? "OUT OF MOVES!" : "Bomb Explodes!";
        
        int _curGemCount = PriveLio.Wallet.GetItemCount("gem");
        int _beforeGemCount = (int)param[4];
        int usedGemCount = Mathf.Max(0, _curGemCount - _beforeGemCount);

        if (isNewRecord)
        {
            BMSoundHelper.Play("confetti", false);
        }
    }


    //!  UI 정렬(중앙정렬을 위한 아이콘의 위치조정)
    void AlignUI()
    {
        //! highscoreLabel의 위치를 조정
        float highLabelTextWidth = Scene.GetBound(highScoreLabel.gameObject).extents.x;
        // extents.x is half the text width, so the parent moves left by that half; for example,
        // extents.x of 1.5 puts the parent at x = -1.5.
        highScoreLabel.transform.parent.localPosition = Vector3.left * highLabelTextWidth;
    }


    //! 광고 타임 코루틴
    IEnumerator coMakeADInterstitialTime()
    {
        retryButton.SetActive(false);

        // The button stays inactive for exactly the count duration, so retry cannot be pressed
        // while the score is still counting.
        yield return new WaitForSeconds(COUNT_ANIMATION_SEC);

        retryButton.SetActive(true);

        AnimateRetryButton();
    }
    
    void AnimateRetryButton()
    {
        // Resetting the rotation first makes every wobble start from upright.
        retryButton.transform.localRotation = Quaternion.identity;

        //! 시계방향으로 흔들리게 하는 트윈.
        Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms()
                .IntId(retryButton.transform.GetInstanceID()));

        // The sequence runs 0.3 s with ease-out toward (0,0,5), then 0.5 s elastic back to
        // identity, 0.8 s in total. Its id is the button transform's instance id.
        Holoville.HOTween.TweenParms mParms = new Holoville.HOTween.TweenParms();
        mParms = mParms.Prop("localRotation", Vector3.forward * 5f);
        mParms = mParms.Ease(Holoville.HOTween.EaseType.EaseOutQuad);

        seq.Append(Holoville.HOTween.HOTween.To(retryButton.transform, 0.30f, mParms));

        //! 원래대로 돌아오는 트윈
        mParms = new Holoville.HOTween.TweenParms();
        mParms = mParms.Prop("localRotation", Quaternion.identity);
        mParms = mParms.Ease(Holoville.HOTween.EaseType.EaseOutElastic);

        seq.Append(Holoville.HOTween.HOTween.To(retryButton.transform, 0.50f, mParms));

        seq.Play();
    }

    
    IEnumerator coShowCountAnimation(object _param)
    {
        //! 일단 currentScore를 0으로 핑~풍
        currentScoreLabel.text = "0";

        object [] param = (object [])_param;

        // The label is set to "0" and the counter is reset before it counts up to param[0] over
        // COUNT_ANIMATION_SEC.
        CountAnimation ca = currentScoreLabel.GetComponent<CountAnimation>();
        ca.Reset();
        // This coroutine finishes only when the count animation completes.
        yield return StartCoroutine(ca.Do((int)param [0], COUNT_ANIMATION_SEC, true).WaitForCompletion());
    }

    /// <summary>
    /// Returns the banner height in world units plus an offset given in millimetres, with both
    /// values converted through the camera that renders go.
    /// </summary>
    float GetBannerHeightInWorld(GameObject go, float _offsetMilli)
    {
        PriveLio.Diagnostics.Debugger.Assert(go != null, "GetBannerHeightInWorld : parameter go is null");
        Camera cam = Scene.FindCameraForObject(go);
        
        // If no camera renders go, the code looks up the main camera and asserts on it, but still
        // returns 0.
        if (cam == null)
        {
            Debug.Log("camera not found. use mainCamera");
            cam = Camera.main;
            PriveLio.Diagnostics.Debugger.Assert(cam != null, "mainCamera is null");
            return 0f;
        }
        else
        {
            float offset = BMCommon.BMTool.ConvertMillimeterToWorldLength(cam, _offsetMilli );
            int bannerHeight = AdManagerV3.GetBannerHeightInPixel();
            float height = BMCommon.BMTool.ConvertPixelToWorldLength(cam, bannerHeight) + offset;
            return height;
        }
    }


    void OnEscape()
    {
        // Closes with a null result, unlike retry which passes "RETRY", and then changes to the
        // main scene.
        Scene.ClosePopup("ResultAPopup", null);
        Scene.ChangeTo("MainScene", null);
    }

    #endregion


    #region InspectorMemberCheck

    /// <summary>
    /// Called from Awake, so missing inspector links are reported before the popup is first
    /// entered. This is the only place that reads cam and curtain.
    /// </summary>
    void CheckInspectorMember()
    {
        PriveLio.Diagnostics.Debugger.Assert(cam != null, "Inspector member cam is null");
        PriveLio.Diagnostics.Debugger.Assert(curtain != null, "Inspector member curtain is null");
        PriveLio.Diagnostics.Debugger.Assert(currentScoreLabel != null, "Inspector member currentScoreLabel is null");
        PriveLio.Diagnostics.Debugger.Assert(highScoreLabel != null, "Inspector member highScoreLabel is null");
        PriveLio.Diagnostics.Debugger.Assert(titleLabel != null, "Inspector member titleLabel is null");
        PriveLio.Diagnostics.Debugger.Assert(forNoNewHighScore != null, "Inspector member forNoNewHighScore is null");
        PriveLio.Diagnostics.Debugger.Assert(retryButton != null, "Inspector member retryButton is null");
        PriveLio.Diagnostics.Debugger.Assert(renderTextureCamera != null, "Inspector member renderTextureCamera is null");
    }

    #endregion
}
