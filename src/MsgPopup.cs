/*
 * Runs one reusable message window that holds several preset layouts, each a MsgPopResource keyed
 * by its popup type, with only one layout visible at a time. Each public open method picks a
 * layout through GetTypePop, fills its labels and icons, records an optional target object and
 * then calls Open. OnYes later sends a method-name message to that target. OnClose hides the
 * active layout, clears the target and tells the current scene to go on. A left click outside the
 * window's box collider also closes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the widgets of one layout. Title and warning labels are null-checked before use, so a
/// layout may leave them empty.
/// </summary>
public class MsgPopResource : MonoBehaviour
{
    public Defines.MSG_POP_TYPE ePopType;
    public UILabel lbMsg;
    public UISprite spIcon;
    public UISprite spIconback;
    public UILabel lbTitle;
    public UILabel lbWarning;
    public UILabel lbPrice;
    public UILabel lbNumber;
}


public class MsgPopup : WindowUI {
    public List<MsgPopResource> listResources;

    /// <summary>
    /// Filled in Init from listResources. Dictionary.Add throws if two resources share a type, and
    /// a second Init would throw on the first entry.
    /// </summary>
    Dictionary<Defines.MSG_POP_TYPE, MsgPopResource> dicPop = new Dictionary<Defines.MSG_POP_TYPE, MsgPopResource>();
    /// <summary>
    /// Tracks which layout is showing, so OnPress knows whether a tap should close the window. It
    /// is None when no valid layout is active.
    /// </summary>
    Defines.MSG_POP_TYPE ePopType = Defines.MSG_POP_TYPE.None;
    BoxCollider coll;

    BaseScene parentScene;
    GameObject targetObject;

    MsgPopResource curRes;

    /// <summary>
    /// These are background frame sprite names: strBox is used for the number layout and strItemBox
    /// behind item icons.
    /// </summary>
    string strBox = "event_numberexchange_popup_box";
    string strItemBox = "common_itempopup_itembox";
    /// <summary>
    /// strDefaultConfirm is sent when no custom name is pending. strOnConfirm holds the pending
    /// name and starts out equal to the default.
    /// </summary>
    string strDefaultConfirm = "OnConfirm";
    string strOnConfirm = "OnConfirm";

    /// <summary>
    /// Colours for the warning line: red when bWarning is true, cyan-green otherwise.
    /// </summary>
    Color cGoodColor = new Color(0f, 1.0f, 0.87f);
    Color cWarningColor = new Color(1.0f, 0f, 0f);

    public void Awake()
    {
        // The collider is fetched before Init. Update skips the outside-click check when the
        // object has no BoxCollider.
        coll = this.gameObject.GetComponent<BoxCollider>();
        Init();
    }

    public override void Init()
    {
        foreach(MsgPopResource res in listResources)
        {
            dicPop.Add(res.ePopType, res);
        }
    }

    /// <summary>
    /// Hides the previous layout first, so switching types never leaves two visible. If no resource
    /// is registered for eType, it returns null and sets ePopType to None, and callers then skip
    /// filling but still open the window.
    /// </summary>
    MsgPopResource GetTypePop(Defines.MSG_POP_TYPE eType)
    {
        if(curRes != null)
        {
            curRes.gameObject.SetActive(false);
            curRes = null;
        }

        MsgPopResource res = null;
        dicPop.TryGetValue(eType, out res);

        if(res != null)
        {
            res.gameObject.SetActive(true);
            ePopType = eType;
        }
        else
        {
            ePopType = Defines.MSG_POP_TYPE.None;
        }

        return res;
    }

    public void OpenNoButton(string strMsg, string strTitle = null)
    {
        // Any non-null title, even an empty string, selects the titled layout. Null selects the
        // plain one.
        if(strTitle != null)
            curRes = GetTypePop(Defines.MSG_POP_TYPE.NoButtonTitle);
        else
            curRes = GetTypePop(Defines.MSG_POP_TYPE.NoButton);

        if (curRes != null)
        {
            curRes.lbMsg.text = strMsg;

            // A layout without a title label ignores the title. Otherwise the label is shown only
            // when a title was passed.
            if (curRes.lbTitle != null && strTitle != null)
            {
                curRes.lbTitle.text = strTitle;
                curRes.lbTitle.gameObject.SetActive(true);
            }
            else if (curRes.lbTitle != null)
            {
                curRes.lbTitle.gameObject.SetActive(false);
            }
        }

        Open();
    }

    /// <summary>
    /// Shorthand for a button-less message with no title.
    /// </summary>
    public void Open(string strMsg)
    {
        OpenNoButton(strMsg, null);
    }

    /// <summary>
    /// A non-null warning selects the warning layout. The confirm method name is stored only
    /// together with a new target object. Without one, the current target and pending name are left
    /// unchanged.
    /// </summary>
    public void Confirm(Defines.MSG_POP_TYPE eType, string strMsg, string strWarning = null, GameObject newTargetObject = null, string strConfirmFunc = null, bool bWarning = true)
    {
        if(strWarning != null)
            curRes = GetTypePop(Defines.MSG_POP_TYPE.ConfirmBasicWarning);
        else
            curRes = GetTypePop(Defines.MSG_POP_TYPE.ConfirmBasic);

        if (curRes != null)
        {
            curRes.lbMsg.text = strMsg;

            if(curRes.lbWarning != null && strWarning != null)
            {
                curRes.lbWarning.text = strWarning;
                curRes.lbWarning.gameObject.SetActive(true);

                // bWarning picks red for a problem and the cyan-green colour for a positive note.
                if(bWarning)
                    curRes.lbWarning.color = cWarningColor;
                else
                    curRes.lbWarning.color = cGoodColor;
            } 
            else if (curRes.lbWarning != null)
            {
                curRes.lbWarning.gameObject.SetActive(false);
            }
        }

        // strConfirmFunc may be null here, in which case OnYes falls back to strDefaultConfirm.
        if (newTargetObject)
        {
            targetObject = newTargetObject;
            strOnConfirm = strConfirmFunc;
        }

        Open();
    }

    /// <summary>
    /// Shows a number inside the box frame and hides the price and item icon. It does not set a
    /// confirm name, so OnYes sends whatever name is pending.
    /// </summary>
    public void ConfirmNumber(int number, string strMsg, GameObject newTargetObject = null)
    {
        curRes = GetTypePop(Defines.MSG_POP_TYPE.ConfirmMulti);

        if (curRes != null)
        {
            curRes.lbMsg.text = strMsg;

            curRes.lbNumber.text = number.ToString();
            curRes.lbNumber.gameObject.SetActive(true);
            curRes.lbPrice.gameObject.SetActive(false);
            curRes.spIcon.gameObject.SetActive(false);
            // MakePixelPerfect resizes the frame to the native size of the newly assigned sprite.
            curRes.spIconback.spriteName = strBox;
            curRes.spIconback.MakePixelPerfect();
            curRes.spIconback.gameObject.SetActive(true);
        }

        if (newTargetObject)
            targetObject = newTargetObject;

        Open();
    }

    /// <summary>
    /// Formats count with gIdiom.strCount into the price label. The item frame is shown only when
    /// SetIcon succeeds.
    /// </summary>
    public void ConfirmUse(int count, string strMsg, string strAtlas = null, string strIconName = null, GameObject newTargetObject = null)
    {
        curRes = GetTypePop(Defines.MSG_POP_TYPE.ConfirmMulti);

        if (curRes != null)
        {
            curRes.lbMsg.text = strMsg;

            curRes.lbPrice.text = string.Format(Defines.GameData.gIdiom.strCount, count);
            curRes.lbPrice.gameObject.SetActive(true);

            if(SetIcon(curRes, strAtlas, strIconName))
            {
                curRes.spIconback.spriteName = strItemBox;
                curRes.spIconback.MakePixelPerfect();
                curRes.spIconback.gameObject.SetActive(true);
            }
            else
            {
                curRes.spIconback.gameObject.SetActive(false);
            }

            curRes.lbNumber.gameObject.SetActive(false);
        }

        if (newTargetObject)
            targetObject = newTargetObject;

        Open();
    }

    /// <summary>
    /// Uses the same layout as ConfirmUse, but writes the raw price number instead of a formatted
    /// count.
    /// </summary>
    public void ConfirmBuy(int price, string strMsg, string strAtlas = null, string strIconName = null, GameObject newTargetObject = null)
    {
        curRes = GetTypePop(Defines.MSG_POP_TYPE.ConfirmMulti);

        if (curRes != null)
        {
            curRes.lbMsg.text = strMsg;

            curRes.lbPrice.text = price.ToString();
            curRes.lbPrice.gameObject.SetActive(true);

            if (SetIcon(curRes, strAtlas, strIconName))
            {
                curRes.spIconback.spriteName = strItemBox;
                curRes.spIconback.MakePixelPerfect();
                curRes.spIconback.gameObject.SetActive(true);
            }
            else
            {
                curRes.spIconback.gameObject.SetActive(false);
            }

            curRes.lbNumber.gameObject.SetActive(false);
        }

        if (newTargetObject)
            targetObject = newTargetObject;

        Open();
    }

    /// <summary>
    /// Needs both an atlas and an icon name. Otherwise it hides the icon and its frame and returns
    /// false. The icon is scaled so its longer side becomes 100 while keeping its aspect ratio; for
    /// example, a native 200×50 icon gets scale 0.5 and ends at 100×25.
    /// </summary>
    bool SetIcon(MsgPopResource res, string strAtlas, string strIconName)
    {
        if (strIconName != null && strAtlas != null)
        {
            res.spIcon.atlas = Defines.GameData.g_curScene.GetAtlas(strAtlas);
            res.spIcon.spriteName = strIconName;
            res.spIcon.MakePixelPerfect();

            float scale = 1f;
            // A square icon takes the height branch, which gives the same result.
            if (res.spIcon.width > res.spIcon.height)
            {
                scale = 100f / res.spIcon.width;
            }
            else
            {
                scale = 100f / res.spIcon.height;
            }

            res.spIcon.width = (int)(res.spIcon.width * scale);
            res.spIcon.height = (int)(res.spIcon.height * scale);

            if (res.spIcon)
                res.spIcon.gameObject.SetActive(true);

            return true;
        }

        if (res.spIcon)
            res.spIcon.gameObject.SetActive(false);

        if (res.spIconback)
            res.spIconback.gameObject.SetActive(false);

        return false;
    }

    void Update()
    {
        // On any left-button press, converts the pointer through the scene's UI camera and closes
        // the window if the point lies outside the collider's bounds.
        if (coll && Input.GetMouseButtonDown(0))
        {
            if (Defines.GameData.g_curScene != null)
            {
                if (!coll.bounds.Contains(Defines.GameData.g_curScene.camUI.ScreenToWorldPoint(Input.mousePosition)))
                {
                    Close();
                }
            }
        }
        
    }

    /// <summary>
    /// Only button-less layouts close on a tap. Confirm layouts close through OnYes or OnNo.
    /// </summary>
    public void OnPress()
    {
        if(ePopType == Defines.MSG_POP_TYPE.NoButton || ePopType == Defines.MSG_POP_TYPE.NoButtonTitle)
        {
            Close();
        }
    }

    public void OnYes()
    {
        if(targetObject)
        {
            // A custom name is sent once and then cleared. The target is cleared in every case, so
            // the next confirm needs a new target.
            if(strOnConfirm != null)
            {
                targetObject.SendMessage(strOnConfirm);
                strOnConfirm = null;
            }
            else
            {
                targetObject.SendMessage(strDefaultConfirm);
            }
            targetObject = null;
        }
        Close();
    }

    public void OnNo()
    {
        Close();
    }

    public void SetManager(BaseScene scene)
    {
        parentScene = scene;
    }

    /// <summary>
    /// Clearing the target means a later OnYes sends nothing. The scene's OnCloseGoNext runs before
    /// the layout is hidden.
    /// </summary>
    public override void OnClose()
    {
        targetObject = null;

        if (Defines.GameData.g_curScene != null)
            Defines.GameData.g_curScene.OnCloseGoNext();

        if (curRes != null)
        {
            curRes.gameObject.SetActive(false);
            curRes = null;
            ePopType = Defines.MSG_POP_TYPE.None;
        }
    }
}
