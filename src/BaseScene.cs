/*
 * Shared base for each scene's controller. Awake covers the screen with an opaque black fade
 * sprite, finds the cameras, stores the UI Root scale in shared play data and finds the notice
 * anchor. SetScene then registers the scene as current and builds the sound table. Open popups
 * form a stack in listLivePopup: the newest decides which dimming background is shown and is the
 * first to close on Escape. GoScene fades out for one second and then loads the next scene by
 * build index.
 */
#pragma warning disable CS0168
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class BaseScene : MonoBehaviour {
	public Defines.SCENE scene; // 현재 씬
	public GameObject m_camera;
	public GameObject m_camera2;
	public UIPanel PanelBg;	// Common BG Sprite
	public UISprite spBg; // Common BG Sprite
	public UISprite spHalfBg; // Common Half BG Sprite
	public UISprite fadeTex;
	public UISprite whiteTex;
	public GameObject pfNotice; // 공지용 라벨
	public MsgPopup msgPop;
	public List<Defines.SoundUnit> listSound=new List<Defines.SoundUnit>(); // Scene이 가지고 있는 Sound Effect
	[HideInInspector]
	public List<UIAtlas> listAtlas=new List<UIAtlas>(); // Scene이 가지고 있는 Atlas
	public Dictionary<string, Texture2D> listTex=new Dictionary<string,Texture2D>(); // Scene이 가지고 있는 Text Atlas 텍스쳐
	[HideInInspector]
    public bool bScreenLock; // 화면이 잠겼는지
	private bool bFadeLock=false; // 페이드인,아웃 처리중
	/// <summary>
	/// Filled only by SetScene from listSound; two sound units with the same type make
	/// Dictionary.Add throw.
	/// </summary>
	protected Dictionary<Defines.SND_TYPE, Defines.SoundUnit> dicSound=new Dictionary<Defines.SND_TYPE, Defines.SoundUnit>();	// Sound Effect Table
	protected List<string> listReceived=new List<string>(10);
	/// <summary>
	/// Used as the out target of TryGetValue in PlaySound.
	/// </summary>
	private Defines.SoundUnit	curSound;
	protected List<UILabel> listNotice=new List<UILabel>(); // 공지 대기열
	public Camera cam1; // 3d카메라
	public Camera camUI; // UI 카메라
	protected GameObject NoticeRoot; // 공지사항을 처리할 기준 객체
	/// <summary>
	/// Ordered oldest to newest, so the last entry is the top popup.
	/// </summary>
	protected List<WindowUI>	listLivePopup=new List<WindowUI>();
	/// <summary>
	/// Scratch copy for CloseAllPopup, so that loop still works if Close changes listLivePopup.
	/// </summary>
	protected List<WindowUI>	listToDelPopup=new List<WindowUI>();

	protected virtual void Awake()
	{
		// 화면 가리기
		fadeTex.gameObject.SetActive(false);
		// Starts fully opaque so the scene opens hidden until a FadeIn reveals it.
		fadeTex.color=Color.black;
		fadeTex.alpha=1;
		fadeTex.gameObject.SetActive(true);
        
		// 카메라 얻기
		if(m_camera!=null)
		{
			cam1=m_camera.GetComponent<Camera>();
		}
		if(m_camera2!=null)
		{
			camUI=m_camera2.GetComponent<Camera>();
		}

		// 화면 스케일 정보 갱신
		GameObject uiRoot=GameObject.Find("UI Root");
		// Needs an object named "UI Root" in the scene, or this line throws.
		Defines.GameData.g_PlayData.scaleX=uiRoot.transform.localScale.x;
		Defines.GameData.g_PlayData.scaleY=uiRoot.transform.localScale.y;

		// 공지용 오브젝트 얻기
		NoticeRoot=GameObject.Find("NoticePos");
	}
	/// <summary>
	/// Call once per scene instance; a second call adds the same sound types again and throws.
	/// </summary>
	public void SetScene()
	{
		Defines.GameData.g_curScene=this;
		if(listSound.Count>0)
		{
			foreach(Defines.SoundUnit eSound in listSound)
			{
				dicSound.Add(eSound.type, eSound);
			}
		}
	}
	public virtual void Update()
	{
		// Home and Menu are caught but do nothing. Since GoScene records the scene being left,
		// Escape toggles between two scenes: in Shop reached from Menu it returns to Menu, which
		// then records Shop.
		if(Input.GetKeyUp(KeyCode.Home)==true) { }
		else if(Input.GetKeyUp(KeyCode.Escape)==true)
		{
			if(listLivePopup.Count>0)
			{
				listLivePopup[listLivePopup.Count-1].Close();
			}
			else if(Defines.GameData.g_lastScene!=Defines.SCENE.Intro && scene!=Defines.SCENE.Play)
			{
				GoScene(Defines.GameData.g_lastScene);
			}
		}
		else if(Input.GetKeyUp(KeyCode.Menu)==true) { }
	}
	public UIAtlas GetAtlas(string strName)
	{
		foreach(UIAtlas atlasTemp in listAtlas)
		{
			if(atlasTemp.name.Equals(strName)==true) return atlasTemp;
		}
		// Loaded atlases are cached by name; a failed load is not kept, so the next call for that
		// name loads again.
		UIAtlas newAtlas=Resources.Load(string.Format("Atlas/{0}", strName), typeof(UIAtlas)) as UIAtlas;
		if(newAtlas!=null) listAtlas.Add(newAtlas);
		return newAtlas;
	}
	public void OnExitGame()
	{
		// 게임 종료함
		Application.Quit();
	}
	public void OnReturnMain()
	{
	}
	/// <summary>
	/// The search keeps the last inactive label in the list; if none is free, a copy of pfNotice is
	/// made under NoticeRoot, and with no prefab the notice is dropped.
	/// </summary>
	public void Notice(string strNotice)
	{
		// 라벨 찾기
		UILabel selectedLabel=null;
		foreach(UILabel labelTemp in listNotice)
		{
			if(labelTemp.gameObject.activeInHierarchy==false)
			{
				selectedLabel=labelTemp;
			}
		}

		// 게임 오브젝트 찾기
		if(selectedLabel==null)
		{
			if(pfNotice==null)
			{
				return;
			}

			// 새로 만들기
			GameObject tempNotice=NGUITools.AddChild(NoticeRoot, pfNotice);
			UILabel tempLabel=tempNotice.GetComponent<UILabel>();
			listNotice.Add(tempLabel);
			selectedLabel=tempLabel;
		}
		
		// 공지 보이기
		if(selectedLabel)
		{
			selectedLabel.text=strNotice;
			StartCoroutine(ProcessNotice(selectedLabel));
		}
	}
	/// <summary>
	/// The label grows to v12 over 0.15s, shrinks back while fading out over 2.5s, and is hidden
	/// after 2.75s; until then Notice will not reuse it.
	/// </summary>
	private IEnumerator ProcessNotice(UILabel selectedLabel)
	{
		selectedLabel.gameObject.SetActive(true);
		selectedLabel.alpha=1f;
		selectedLabel.gameObject.transform.localScale=Vector3.one;
		TweenScale.Begin(selectedLabel.gameObject, 0.15f, Defines.GameData.g_PlayData.v12);
		yield return new WaitForSeconds(0.15f);
		TweenScale.Begin(selectedLabel.gameObject, 0.15f, Vector3.one);
		TweenAlpha.Begin(selectedLabel.gameObject, 2.5f, 0, 0);
		yield return new WaitForSeconds(2.6f);
		selectedLabel.gameObject.SetActive(false);
	}
	public void Warning(float fDuration)
	{
		StartCoroutine(ProcessWarning(fDuration));
	}
	/// <summary>
	/// Two red pulses, each fDuration/2 long: with fDuration 2, alpha rises to 0.6 over 0.5s and
	/// falls over 0.5s, twice. The sprite is left red, but FadeIn and FadeOut set black again.
	/// </summary>
	private IEnumerator ProcessWarning(float fDuration)
	{
		if(fadeTex)
		{
			for(int i=0; i<2; ++i)
			{
				fadeTex.gameObject.SetActive(true);
				fadeTex.color=Color.red;
				fadeTex.alpha=0;
				TweenAlpha.Begin(fadeTex.gameObject, fDuration/4, 60/100f, 0);
				yield return new WaitForSeconds(fDuration/4);
				TweenAlpha.Begin(fadeTex.gameObject, fDuration/4, 0, 0);
				yield return new WaitForSeconds(fDuration/4);
			}
			fadeTex.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Turning on needs PanelBg and spHalfBg; turning off allows a null spHalfBg. SetBg and
	/// SetHalfBg share bScreenLock, so the last call decides it.
	/// </summary>
	public void SetHalfBg(bool bOn, int depth=1)
	{
		if(bOn)
		{
			bScreenLock=true;
			PanelBg.depth=depth;
			spHalfBg.alpha=0.6f;
			spHalfBg.gameObject.SetActive(true);
		}
		else
		{
			bScreenLock=false;
			if(spHalfBg!=null)
			{
				spHalfBg.gameObject.SetActive(false);
			}
		}
	}
	public void SetBg(bool bOn, int depth=1)
	{
		if(bOn)
		{
			bScreenLock=true;
			PanelBg.depth=depth;
			spBg.alpha=0.6f;
			spBg.gameObject.SetActive(true);
		}
		else
		{
			bScreenLock=false;
			spBg.gameObject.SetActive(false);
		}
	}

	public int GetLivePopCount()
	{
		return listLivePopup.Count;
	}
	/// <summary>
	/// The background goes one depth below the popup; a full background wins when both flags are
	/// set.
	/// </summary>
	public void AddPopup(WindowUI popup)
	{
		if(listLivePopup.Contains(popup)==true) return;

		popup.gameObject.SetActive(true);
		listLivePopup.Add(popup);
		if(popup.bUseBg==true)
		{
			SetBg(true, popup.curDepth-1);
		}
		else if(popup.bUseHalfBg==true && spHalfBg!=null)
		{
			SetHalfBg(true, popup.curDepth-1);
		}
	}
	/// <summary>
	/// The background then follows the new top popup, and the other kind is turned off only if the
	/// closed popup used it. Closing a half-background popup over a full-background one shows the
	/// full one at that popup's depth minus one and hides the half one.
	/// </summary>
	public void ClosePopup(WindowUI popup)
	{
		if(listLivePopup.Contains(popup)==false) return;

		listLivePopup.Remove(popup);
		if(listLivePopup.Count>0)
		{
			WindowUI backPop=listLivePopup[listLivePopup.Count-1];
			if(backPop.bUseBg==true)
			{
				SetBg(true, backPop.curDepth-1);
				if(popup.bUseHalfBg==true)	SetHalfBg(false, 1);
			}
			else if(backPop.bUseHalfBg==true)
			{
				SetHalfBg(true, backPop.curDepth-1);
				if(popup.bUseBg==true)	SetBg(false, 1);
			}
			else
			{
				if(spHalfBg!=null)	SetHalfBg(false, 1);
				SetBg(false, 1);
			}
		}
		else
		{
			if(spHalfBg!=null)	SetHalfBg(false, 1);
			SetBg(false, 1);
		}
	}
	public void CloseAllPopup()
	{
		foreach(WindowUI popup in listLivePopup)
		{
			listToDelPopup.Add(popup);
		}
		foreach(WindowUI popup in listToDelPopup)
		{
			popup.Close();
		}
		listToDelPopup.Clear();
		listLivePopup.Clear();
		SetBg(false, 1);
		if(spHalfBg!=null)	SetHalfBg(false, 1);
	}
	public bool IsTalk()
	{
		return false;
	}
	public void Talk(string strTalk, Transform target, float duration, bool bWorld=true)
	{
	}
	/// <summary>
	/// With timeScale 0, WaitForSeconds and Invoke stop advancing; InvokeRealTime is the way to
	/// wait while paused.
	/// </summary>
	public virtual void Pause()
	{
		Time.timeScale=0;
	}
	public virtual void Resume()
	{
		Time.timeScale=1;
	}
	public virtual void Refresh()
	{
	}
	public virtual void OnMsgClose()
	{
	}
	/// <summary>
	/// Runs on every scene change as well, since loading a scene destroys this object.
	/// </summary>
	protected virtual void OnDestroy()
	{
		Defines.MyProfile.Save();
	}
	public virtual void ChangeAspect()
	{
		// Integer division: width 1080 gives 120*16=1920, but width 1000 gives 111*16=1776.
		Screen.SetResolution(Screen.width, Screen.width/9*16, true );
	}
	/// <summary>
	/// FadeEnd is scheduled only when no strNextFunc is given; otherwise the overlay stays active
	/// at alpha 0. Invoke uses scaled time.
	/// </summary>
	public void FadeIn(float fDuration, string strNextFunc=null)
	{
		if(fadeTex)
		{
			bFadeLock=false;
			fadeTex.gameObject.SetActive(true);
			fadeTex.color=Color.black;
			fadeTex.alpha=1f;
			TweenAlpha.Begin(fadeTex.gameObject, fDuration, 0, 0);
			if(strNextFunc!=null)
			{
				Invoke(strNextFunc, fDuration);
			}
			else
			{
				Invoke("FadeEnd", fDuration);
			}
		}
	}
	/// <summary>
	/// Leaves the overlay opaque; bFadeLock stops a pending FadeEnd from hiding it.
	/// </summary>
	public void FadeOut(float fDuration, string strNextFunc=null)
	{
		if(fadeTex)
		{
			bFadeLock=true;
			fadeTex.gameObject.SetActive(true);
			fadeTex.color=Color.black;
			fadeTex.alpha=0f;
			TweenAlpha.Begin(fadeTex.gameObject, fDuration, 1, 0);
			if(strNextFunc!=null)
			{
				Invoke(strNextFunc, fDuration);
			}
		}
	}
	private void FadeEnd()
	{
		if(bFadeLock==false)
		{
			fadeTex.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// whiteTex is separate from fadeTex, so a flash can run during a fade; neither flash
	/// deactivates it.
	/// </summary>
	public void FlashIn(Color flashColor, float fDuration)
	{
		if(whiteTex)
		{
			whiteTex.color=flashColor;
			whiteTex.gameObject.SetActive(true);
			whiteTex.alpha=1;
			TweenAlpha.Begin(whiteTex.gameObject, fDuration, 0, 0);
		}
	}
	public void FlashOut(Color flashColor, float fDuration)
	{
		if(whiteTex)
		{
			whiteTex.color=flashColor;
			whiteTex.gameObject.SetActive(true);
			whiteTex.alpha=0;
			TweenAlpha.Begin(whiteTex.gameObject, fDuration, 1, 0);
		}
	}

	public virtual void OnCloseGoNext() {}
	/// <summary>
	/// If time is paused, the one-second wait in ProcessGoScene never ends and no scene loads.
	/// </summary>
	public virtual void GoScene(Defines.SCENE eScene)
	{
		Defines.GameData.g_lastScene=scene;
		StartCoroutine(ProcessGoScene(eScene));
	}
	protected IEnumerator ProcessGoScene(Defines.SCENE eScene)
	{
		FadeOut(1.0f);
		yield return new WaitForSeconds(1.0f);
		// The enum value is used as the build index, so SCENE values must match the build order.
		UnityEngine.SceneManagement.SceneManager.LoadScene((int)eScene);
	}
	public virtual void DebugLog(string strText)
	{
	}
	public void InvokeRealTime(string functionName, float delay)
	{
		StartCoroutine(InvokeRealTimeHelper(functionName, delay));
	}
	/// <summary>
	/// Checks real time each frame, then SendMessage calls the named method on this GameObject's
	/// components.
	/// </summary>
	public IEnumerator InvokeRealTimeHelper(string functionName, float delay)
	{		
		float fEndTime=Time.realtimeSinceStartup + delay;
		while(fEndTime>Time.realtimeSinceStartup)
		{
			yield return null;
		}
		SendMessage(functionName);
	}
	/// <summary>
	/// A WWW with a form sends a POST, here with an empty form; the result is only logged.
	/// </summary>
	IEnumerator ProcessWebCall(string strUrl)
	{
		WWWForm form=new WWWForm();
		WWW www=new WWW(strUrl, form);

		yield return www;
		if(www.error != null) // error
		{
			Debug.Log(www.error);
		}
		else // success
		{
			Debug.Log(www.text);
		}
	}
	/// <summary>
	/// Volume 0 or less (default -1) plays at the unit's own volume; nothing plays when sound is
	/// off in the profile or the type was not registered by SetScene.
	/// </summary>
	public void PlaySound(Defines.SND_TYPE eType, float volume=-1)
	{
		if(Defines.MyProfile.profile.bSound==true && dicSound.TryGetValue(eType, out curSound))
		{
			if(volume>0)
			{
				curSound.sound.Play(volume);
			}
			else
			{
				curSound.sound.Play();
			}
		}
	}

	/// <summary>
	/// Null means success. Otherwise the error is logged in the editor or written to the profile's
	/// debug data on a device, and true is returned.
	/// </summary>
	protected bool IsError(string strError)
	{
		if(strError!=null)
		{
			if(Application.isEditor==true) Debug.Log(strError);
			else Defines.MyProfile.WriteDebugData(strError);
			return true;
		}
		return false;
	}

}
