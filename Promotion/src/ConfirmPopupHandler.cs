/*
 * Shows a confirmation dialog whose title, text and visible buttons depend on a request kind
 * passed when the popup opens, and reports the choice through Scene.ClosePopup as true for OK and
 * false for close or back. OnEnterPopup resets a one-shot guard and fills the labels, and the OK,
 * close and escape handlers each check and set that guard, so only the first of them closes the
 * popup per opening.
 */
using UnityEngine;

/// <summary>
/// Confirm 팝업 핸들러
/// </summary> 
public class ConfirmPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private Camera cam = null; //카메라
    [SerializeField] private GameObject curtain = null; //휘장 오브젝트
     

    public TextMesh titleLabel                  = null;
    public TextMesh descriptionLabel            = null;
    public GameObject[] buttonMode              = null;

    private bool didClickClose = false;

    private enum BUTTON_TYPE
    {
        ONE,
        TWO,
    }

    void Awake()
    { 
        CheckInspectorMember();
    }

    public void DoDataExchange(){} 

    /// <summary>
    /// 팝업이 열릴 때 호출됩니다.
    /// </summary>
    /// <param name="param">매개변수</param>
    public void OnEnterPopup(object param)
    {
        // Reset on every opening, or a reused popup would ignore all clicks after its first
        // answer.
        didClickClose = false;
        UpdateLabels(param);
    } 

    /// <summary>
    /// 팝업이 닫힐 때 호출됩니다.
    /// </summary>
    public void OnLeavePopup()
    {
    } 


    #region Event Media Handler
    /// <summary>
    ///  Ok 버튼 이벤트 처리
    /// </summary> 
    private void OnClickOk()
    {
        if(didClickClose) return;
        didClickClose = true;

        BMSoundHelper.Play("button", false, 1f);
        Scene.ClosePopup("ConfirmPopup", true); 
    }

    /// <summary>
    ///  닫기 버튼 이벤트 처리
    /// </summary> 
    private void OnClickClose()
    {
        if(didClickClose) return;
        didClickClose = true;

        BMSoundHelper.Play("button", false, 1f);
        Scene.ClosePopup("ConfirmPopup", false);
    }
    #endregion

    private void UpdateLabels(object param)
    {
        // The param must be an object array with a string kind at index 0, and for "STORE" an
        // ItemInfo at index 1. Any other kind leaves the labels and buttons as they were.
        object[] buf = (object[])param;

        if(string.Equals((string)buf[0], "STORE"))
        {
            ItemInfo item = (ItemInfo)buf[1];

            // Every item type other than YUMYUM is shown as "Undo".
            string type = item.itemType == ItemType.YUMYUM ? "Yum Yum" : "Undo";
            // "N0" adds group separators and drops decimals, so a reward of 1500 shows as "x1,500"
            // in an English culture.
            titleLabel.text = string.Format("{0} x{1}", type, item.reward.ToString("N0"));
            descriptionLabel.text = "Are you sure you want to buy it?";

            UpdateButtonMode(BUTTON_TYPE.TWO);
        }
        else if(string.Equals((string)buf[0], "UNDO"))
        {
            titleLabel.text = "Undo Item";
            descriptionLabel.text = "Do you want to undo it?";

            UpdateButtonMode(BUTTON_TYPE.ONE);
        }
    }

    //------------------------------------------------------------
    // Check inspector members.
    //------------------------------------------------------------
    private void CheckInspectorMember()
    {
        PriveLio.Diagnostics.Debugger.Assert(cam != null, "Inspector member cam is null");
        PriveLio.Diagnostics.Debugger.Assert(curtain != null, "Inspector member curtain is null");
        PriveLio.Diagnostics.Debugger.Assert(titleLabel != null, "Inspector member titleLabel is null");
        PriveLio.Diagnostics.Debugger.Assert(descriptionLabel != null, "Inspector member descriptionLabel is null");
    }

    //---------------------------------------------
    // Called when "back" hardware event is occured.
    //---------------------------------------------
    private void OnEscape()
    {
        if(didClickClose) return;
        didClickClose = true;

        Scene.ClosePopup("ConfirmPopup", false);
    }

    private void UpdateButtonMode(BUTTON_TYPE mode)
    {
        for (int i = 0; i < buttonMode.Length; i++)
        {
            // Each entry is active only when its index equals the mode's value: ONE is 0 and TWO
            // is 1, so any entries past index 1 stay hidden.
            buttonMode[i].SetActive(mode == (BUTTON_TYPE)i);
        }
    }
}
