using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for popups that act on a selected object; common labels and buttons are addressed by index
/// into the Inspector lists.
/// </summary>
public class BasePopup : WindowUI
{
    public List<UILabel> listLbCommon;
    public List<UIButton> listBtCommon;

    [HideInInspector]
    public GameObject selectedObject = null;   // 현재 선택된 대상

    public virtual void OnPurchase()
    {
    }

    public virtual void OnUse()
    {
    }

    public virtual void Refresh()
    {

    }
    
    public void SetSelectedObj(GameObject obj)  // 각 팝업 마다 선택된 대상이 다름.
    {
        selectedObject = obj;
    }

    // 각 팝업마다 제목 설정 다름.
    public void SetStringCommon(int idx, string strContent)
    {
        // An index past the end of the list is ignored, so popups with fewer labels can share the
        // same calls.
        if(listLbCommon.Count > idx)
        {
            listLbCommon[idx].text = strContent;
        }
    }

    // 각 팝업마다 버튼의 형태가 다름. 쓰고있는 아이템은 쓰기 버튼에 비활성화 설정
    public void SetButtonEnable(int idx, bool bEnable)
    {
        // Same rule as the labels: an out-of-range index does nothing.
        if(listBtCommon.Count > idx)
        {
            listBtCommon[idx].isEnabled = bEnable;
        }
    }
}
