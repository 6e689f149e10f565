using UnityEngine;

/// <summary>
/// About 팝업 핸들러
/// </summary> 
public class AboutPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam = null; //카메라
    [SerializeField] private GameObject curtain = null; //휘장 오브젝트

    void Awake()
    { 
        // Missing scene references are reported as soon as the popup loads rather than on first
        // use.
        CheckInspectorMember();
    }

    public void DoDataExchange(){} 

    /// <summary>
    /// 팝업이 열릴 때 호출됩니다.
    /// </summary>
    /// <param name="param">매개변수</param>
    public void OnEnterPopup(object param){} 

    /// <summary>
    /// 팝업이 닫힐 때 호출됩니다.
    /// </summary>
    public void OnLeavePopup(){} 


    #region Event Media Handler
    /// <summary>
    ///  Tutorial 버튼 이벤트 처리
    /// </summary> 
    private void OnClickTutorials()
    {
        BMSoundHelper.Play("button", false, 1f);
        // The string passed on close is the result the opener acts on; each button maps to one
        // tag.
        Scene.ClosePopup("AboutPopup", "TUTORIAL"); 
    }

    private void OnClickRate()
    {
        BMSoundHelper.Play("button", false, 1f);
        Scene.ClosePopup("AboutPopup", "HAVING_FUN");
    }

    private void OnClickSendFeedBack()
    {
        BMSoundHelper.Play("button", false, 1f);
        Scene.ClosePopup("AboutPopup", "SEND_FEED_BACK");
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button", false, 1f);
        // A null result means the panel was closed with no choice made.
        Scene.ClosePopup("AboutPopup", null);
    }

    //---------------------------------------------
    // Called when "back" hardware event is occured.
    //---------------------------------------------
    private void OnEscape()
    {
        // The back key closes with the same null result as the close button, but plays no click
        // sound.
        Scene.ClosePopup("AboutPopup", null);
    }
    #endregion


    //------------------------------------------------------------
    // Check inspector members.
    //------------------------------------------------------------
    private void CheckInspectorMember()
    {
        PriveLio.Diagnostics.Debugger.Assert(cam != null, "Inspector member cam is null");
        PriveLio.Diagnostics.Debugger.Assert(curtain != null, "Inspector member curtain is null");
    } 
}
