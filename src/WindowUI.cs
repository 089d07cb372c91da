/*
 * Drives a popup window's show and hide animation with NGUI tweens and LeanTween. Open and Close
 * each build a fresh coroutine and run it on GameData.g_curScene; the open routine registers the
 * window with AddPopup, the close routine unregisters it with ClosePopup, and each stops the other
 * through the shared ieOpen and ieClose fields. The effect chosen in the inspector decides the
 * start pose, the tween and its target, with originX and originY as the resting position. Init
 * must run before any open or close, and subclasses act once an animation ends through OnOpen and
 * OnClose.
 */
using UnityEngine;
using System.Collections;
using Defines;

/// <summary>
///  Window UI 처리.
/// </summary>
/// 
 public class WindowUI : MonoBehaviour
{
    /// <summary>
    /// Selects which case ProcessOpen runs to place and animate the window.
    /// </summary>
    public Defines.UIEffect openEffect = Defines.UIEffect.None;			// 열기시 효과 타입.
    /// <summary>
    /// Selects which case ProcessClose runs; each handled case ends by unregistering the window
    /// with ClosePopup.
    /// </summary>
    public Defines.UIEffect closeEffect = Defines.UIEffect.None;		// 닫기시 효과 타입.
    /// <summary>
    /// Ease applied only to the LeanTween moves of Custom and the four slide effects; the scale and
    /// fade effects do not use it.
    /// </summary>
    public LeanTweenType tweenTypeOpen = LeanTweenType.easeInOutElastic;    // 열기시 tween 타입
    public LeanTweenType tweenTypeClose = LeanTweenType.easeInOutElastic;   // 닫기시 tween 타입.
    /// <summary>
    /// Seconds each tween lasts; ProcessOpen also waits this long before OnOpen, and ProcessClose
    /// waits this plus 0.01 before hiding.
    /// </summary>
    public float fTweenDuration = 0.5f;			// Tween Animation 시간.
    /// <summary>
    /// When true, Init hides an active window at wake time and the close routine deactivates it
    /// after its effect.
    /// </summary>
    public bool bInactiveWhenHide = true;

    public int curDepth = 0;			// UI depth value.
    /// <summary>
    /// Start point of the Custom open and end point of the Custom close, passed through
    /// GetScaledValue, so both x and y are multiplied by the same scaleX factor.
    /// </summary>
    public Vector3 vHidePos = new Vector3( 0f, 1000f, 0f);	// 사용자 tween 처리시 사용할 위치 값.
    public bool bUseBg = false;			// body 처리 유무..
    public bool bUseHalfBg = false;

	public bool bCloseOnTouch = false;	// 원도우 터치시 close 처리 여부.

    /// <summary>
    /// Scratch start position; this class writes only x and y, so z stays 0 when it is assigned to
    /// transform.position.
    /// </summary>
    protected Vector3 vPos;					// Position 처리용 변수.
    /// <summary>
    /// Scratch target position, zeroed in Init; as with vPos, only x and y are written here.
    /// </summary>
    protected Vector3 vTargetPos;			// Position 처리용 변수.
    /// <summary>
    /// Resting x that the moves return to; Init sets it to world x plus local x, and ChangeOrigin
    /// sets it to a value divided by the root scale.
    /// </summary>
    protected float originX;				// 원래 ui 가 있던 위치
    protected float originY;				// 원래 ui 가 있던 위치
    /// <summary>
    /// Root object's local scale, read once in Init and used only by ChangeOrigin.
    /// </summary>
    protected float scaleX;
    protected float scaleY;
    /// <summary>
    /// Set true at the start of an open and false at the start of a close, so it reports the
    /// requested state even while a tween still plays.
    /// </summary>
    protected bool bOpened;					// 열림 유무 값.
    /// <summary>
    /// Handles to the open and close routines last started; each routine stops the other through
    /// these, so they must hold the instances actually running.
    /// </summary>
    protected IEnumerator ieClose;			// Close 처리 루틴.
    protected IEnumerator ieOpen;			// Open 처리 루틴.
    /// <summary>
    /// UIWidget fetched by the FadeInOut cases to set alpha before the alpha tween.
    /// </summary>
    protected UIWidget baseWidget;

    /// <summary>
    /// Called once, when the window first wakes.
    /// </summary>
    void Awake()
    {
        // Init runs here so the routines, root scale and origin exist before anything calls Open
        // or Close.
        Init();
    }

    /// <summary>
    /// Method Init
    /// </summary>
    /// 
    public virtual void Init()
    {
        // Creating both routines up front gives the first StopCoroutine calls a handle even before
        // Open or Close has run.
        ieOpen 		= ProcessOpen();
        ieClose 	= ProcessClose();

        vTargetPos 	= Vector3.zero;

        GameObject root = NGUITools.GetRoot(gameObject);
        scaleX      = root.transform.localScale.x;
        scaleY      = root.transform.localScale.y;
        // The origin is read before the deactivation below, from where the object sits at wake
        // time.
        originX     = gameObject.transform.position.x + gameObject.transform.localPosition.x;
        originY     = gameObject.transform.position.y + gameObject.transform.localPosition.y;

        // Hides only when the object is active and bInactiveWhenHide is true; otherwise the active
        // state is left as it is.
        if (gameObject.activeInHierarchy == false || bInactiveWhenHide == false) return;
        gameObject.SetActive(false);
    }

    public void ChangeOrigin(float fX, float fY)
    {
        // Divides by the root scale captured in Init; for example fX 300 with scaleX 0.5 gives
        // originX 600. Before Init, scaleX is 0 and the float division yields infinity or NaN.
        originX = fX / scaleX;
        originY = fY / scaleY;
    }

    /// <summary>
    /// Method GetSclaedValue
    /// </summary>
    /// <param name="fValue">기준값</param>
    /// <returns> tween animation 처리시 필요한 스케일 적용 값</returns>
    /// 
    public float GetScaledValue(float fValue)
    {
        // Uses the global g_PlayData.scaleX, not this window's root scale; with a factor of 0.5,
        // -1000 becomes -500.
        return fValue * GameData.g_PlayData.scaleX;
    }

    /// <summary>
    /// Method Toggle
    /// </summary>
    /// <returns>on/off 값</returns>
    /// 
    public virtual bool Toggle()
    {
        // Decides from bOpened, which flips as soon as a routine starts, so toggling mid-animation
        // reverses it; the return value is the new state.
        if (bOpened)
        {
            Close();
            return false;
        }

        Open();
        return true;
    }

    /// <summary>
    /// Method Close
    /// </summary>
    /// 
    public virtual void Close()
    {

        // A fresh enumerator is built each time because a finished one cannot run again; storing
        // it lets ProcessOpen stop it.
        ieClose = ProcessClose();
        // The routine runs on g_curScene, so StopCoroutine must target that same object, as both
        // routines do; a coroutine started on this component would be halted by the
        // SetActive(false) calls inside the routines.
        GameData.g_curScene.StartCoroutine(ieClose);
    }


    /// <summary>
    /// Method Open
    /// </summary>
    /// 
    public virtual void Open()
    {
        // Activates the object before the routine starts; ProcessOpen then turns it off again
        // while the start pose is set.
        gameObject.SetActive(true);

        ieOpen = ProcessOpen();
        GameData.g_curScene.StartCoroutine(ieOpen);
    }

    /// <summary>
    /// Method IsOpen
    /// </summary>
    /// <returns>on/off 값</returns>
    public bool IsOpen()
    {
        return bOpened;
    }


    /// <summary>
    /// Method ProcessOpen
    /// UI Container
    /// </summary>
    /// 
    IEnumerator ProcessOpen()
    {
        // Registers with the scene's popups and marks the window open at once, then keeps the
        // object inactive for one short wait so the start pose is set while it is not shown.
        gameObject.SetActive(true);

        // popup container 에 인스턴스 판단위함 추가.
        GameData.g_curScene.AddPopup(this);

        bOpened = true;
		gameObject.SetActive(false);
        // After this first wait ieClose is stopped, so a close still running cannot later
        // deactivate the window or call ClosePopup.
        yield return new WaitForSeconds(0.01f);

        // process Close stop
        GameData.g_curScene.StopCoroutine(ieClose);

         // Ui type 처리.
        switch (openEffect)
        {
            // 기본 효과 처리.
            case Defines.UIEffect.None:
                {
                    // With no effect the window simply reappears after a second short wait, with
                    // no tween.
                    yield return new WaitForSeconds(0.01f);
                    gameObject.SetActive(true);
                }
                break;
            // 확대 효과 처리.
            case Defines.UIEffect.ScaleUp:
                {
                    // Starts from g_PlayData.v01, and TweenScale grows it to Vector3.one over
                    // fTweenDuration.
                    gameObject.transform.localScale = GameData.g_PlayData.v01;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    TweenScale.Begin(gameObject, fTweenDuration, Vector3.one);
                }
                break;
            // 사용자 지정 좌표로 이동 처리. 인스펙터에서 좌표 값을 지정 하면됨.
            case Defines.UIEffect.Custom:
                {
					// get real PositionValue
                    vPos.x = GetScaledValue(vHidePos.x);
                    vPos.y = GetScaledValue(vHidePos.y);

                    // Jumps to the scaled vHidePos while still inactive, then moves back to the
                    // origin with the open ease, ignoring time scale.
                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = originY;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeOpen).setIgnoreTimeScale(true);
                }
                break;
            case Defines.UIEffect.LToR:
                {
                    // Starts at scaled x -1000 on the origin's row; with a factor of 0.5 that is
                    // -500, then it moves to (originX, originY).
                    vPos.x = GetScaledValue(-1000);
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = originY;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeOpen).setIgnoreTimeScale(true);
                }
                break;

            case Defines.UIEffect.RToL:
                {
                    // Mirror of LToR: starts at scaled x +1000 and moves left to the origin.
                    vPos.x = GetScaledValue(1000);
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = originY;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeOpen).setIgnoreTimeScale(true);
                }
                break;

            case Defines.UIEffect.DownToUp:
                {
                    vPos.x = originX;
                    // Starts at scaled y -1400 in the origin's column and rises to the origin.
                    vPos.y = GetScaledValue(-1400f);

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = originY;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeOpen).setIgnoreTimeScale(true);
                }
                break;

            case Defines.UIEffect.UpToDown:
                {
                    vPos.x = originX;
                    // Starts at scaled y +1400 and moves down to the origin.
                    vPos.y = GetScaledValue(1400f);

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = originY;

                    yield return new WaitForSeconds(0.01f);

                    gameObject.SetActive(true);
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeOpen).setIgnoreTimeScale(true);
                }
                break;
            // 투명도 조절을 이용한 처리.
            case Defines.UIEffect.FadeInOut:
                {
                    gameObject.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    gameObject.SetActive(true);

                    // Needs a UIWidget on this object; without one GetComponent returns null and
                    // setting alpha throws.
                    baseWidget = gameObject.GetComponent<UIWidget>();
                    // Starts nearly transparent at 0.1, and TweenAlpha raises it to 1.
                    baseWidget.alpha = 0.1f;

                    TweenAlpha.Begin(gameObject, fTweenDuration, 1f, 0f );
                }
                break;
        }

        // This wait uses scaled time, unlike the LeanTween moves, so with Time.timeScale at 0 the
        // move still plays but OnOpen is not reached.
        yield return new WaitForSeconds(fTweenDuration);

		// Reached about fTweenDuration plus 0.02 seconds after the routine starts.
		OnOpen();
    }

    public void OpenInstantly()
    {
        // Skips all effects: stops a pending close, registers, marks the window open and places it
        // straight at its origin.
        GameData.g_curScene.StopCoroutine(ieClose);
        gameObject.SetActive(true);

        GameData.g_curScene.AddPopup(this);

        bOpened = true;

        vPos.x = GetScaledValue(vHidePos.x);
        vPos.y = GetScaledValue(vHidePos.y);

        vTargetPos.x = originX;
        vTargetPos.y = originY;

        // vTargetPos keeps z at 0 in this class, so the window lands at (originX, originY, 0).
        gameObject.transform.position = vTargetPos;

        OnOpen();
    }

    /// <summary>
    /// Method ProcessClose
    /// UI Container
    /// </summary>
    /// 
    IEnumerator ProcessClose()
    {
        // Stops the open routine first, so it cannot reactivate the window or call OnOpen after
        // this close.
        GameData.g_curScene.StopCoroutine(ieOpen);
		// Cleared before any effect so IsOpen and Toggle treat the window as closed at once.
		bOpened = false;

		switch (closeEffect)
        {
            // 기본 처리.
            case Defines.UIEffect.None:
                {
                    // With no effect the window hides at once when bInactiveWhenHide is true and
                    // unregisters without waiting.
                    if(bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            // 축소 처리.
            case Defines.UIEffect.ScaleDown:
                {
                    // Resets to full scale, then shrinks toward g_PlayData.v01; the extra 0.01
                    // seconds lets the tween end before hiding.
                    gameObject.transform.localScale = Vector3.one;

                    TweenScale.Begin(gameObject, fTweenDuration, GameData.g_PlayData.v01);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if(bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            // 사용자 지정 좌표로 이동 처리. 인스펙터에서 좌표 값을 지정 하면됨.
            case Defines.UIEffect.Custom:
                {
                    // Reverse of the Custom open: snaps to the origin and moves out to the scaled
                    // vHidePos with the close ease.
                    vPos.x = originX;
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = GetScaledValue(vHidePos.x);
                    vTargetPos.y = GetScaledValue(vHidePos.y);
 
                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeClose).setIgnoreTimeScale(true);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            case Defines.UIEffect.LToR:
                {
                    // The exit continues the open's direction, from the origin to scaled x +1000,
                    // opposite the -1000 side LToR enters from.
                    vPos.x = originX;
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = GetScaledValue(1000);
                    vTargetPos.y = originY;

                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeClose).setIgnoreTimeScale(true);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            case Defines.UIEffect.RToL:
                {
                    // Leaves toward scaled x -1000, the side opposite RToL's entry.
                    vPos.x = originX;
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = GetScaledValue(-1000);
                    vTargetPos.y = originY;

                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeClose).setIgnoreTimeScale(true);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            case Defines.UIEffect.DownToUp:
                {
                    // Rises from the origin to scaled y +1400, continuing upward as DownToUp
                    // entered from -1400.
                    vPos.x = originX;
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = GetScaledValue(1400f);

                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeClose).setIgnoreTimeScale(true);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            case Defines.UIEffect.UpToDown:
                {
                    // Drops from the origin to scaled y -1400, opposite UpToDown's entry.
                    vPos.x = originX;
                    vPos.y = originY;

                    gameObject.transform.position = vPos;

                    vTargetPos.x = originX;
                    vTargetPos.y = GetScaledValue(-1400f);

                    LeanTween.move(gameObject, vTargetPos, fTweenDuration).setEase(tweenTypeClose).setIgnoreTimeScale(true);

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

            case Defines.UIEffect.FadeInOut:
                {
                    // Same UIWidget requirement as the fade-in; alpha is forced to 1 before fading
                    // to 0.
                    baseWidget = gameObject.GetComponent<UIWidget>();
                    baseWidget.alpha = 1f;

                    TweenAlpha.Begin( gameObject, fTweenDuration, 0f, 0f );

                    yield return new WaitForSeconds(fTweenDuration + 0.01f);

                    if (bInactiveWhenHide == true)
                        gameObject.SetActive(false);

                    GameData.g_curScene.ClosePopup(this);
                }
                break;

        }
        // A last short wait, then OnClose; with closeEffect None this is the only wait, so OnClose
        // follows the hide by about 0.01 seconds.
        yield return new WaitForSeconds(0.01f);
        OnClose();
    }


    /// <summary>
    ///	Method Close Event
    /// </summary>
	public virtual void OnClose()
	{
		
	}


    /// <summary>
    /// Hook called after the open effect's wait, or at once from OpenInstantly; empty here.
    /// </summary>
    public virtual void OnOpen()
    {

    }

	/// <summary>
	/// Empty virtual hook for subclasses to override.
	/// </summary>
	public virtual void OnEmployUpdate()
	{
		
	}

    /// <summary>
    /// Event press
    /// </summary>
    public void OnPress()
    {
		// A press closes the window only when bCloseOnTouch is set and the window is marked open,
		// so a press during a close does nothing.
		if (bCloseOnTouch && IsOpen())
			Close();
    }
}
