#pragma warning disable CS0168
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class IntroScene : BaseScene
{
	public UITexture texCI;
	public UILabel lbDebug;
	public float fadeInTime=1; // seconds
	public float fadeOutTime=1; // seconds
	public float ciShowDuration=1;
	public float mainShowDuration=1;
	private int platformId=2;
	private string deviceID;

	private StringBuilder sbDebug=new StringBuilder();
	List<string>		strTemp=new List<string>();
	private bool bTouch=false;
	
	protected override void Awake()
	{
		base.Awake();
		// get uniqueid
		if(Application.isEditor==true)
		{
 		}
 		else
 		{
#if UNITY_ANDROID
			if(Application.platform==RuntimePlatform.Android) // Android
			{
			}
#endif
#if UNITY_IOS
			if(Application.platform==RuntimePlatform.IPhonePlayer) // iPhone
			{
			}
#endif
		}
		deviceID=SystemInfo.deviceUniqueIdentifier;
	}
	void Start()
	{
		Defines.MyProfile.Init();
		SetScene();
		InitSocials();
		StartCoroutine(ProcessIntro());
	}

	IEnumerator ProcessIntro()
	{
		fadeTex.gameObject.SetActive(true);
		texCI.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.1f);
		
		GoSocialLogIn();
		yield return new WaitForSeconds(fadeInTime);

		float waitingTime=0;
		// CI
		texCI.gameObject.SetActive(true);
		FadeIn(fadeInTime);
		yield return new WaitForSeconds(fadeInTime);
		
		bTouch=false;
		while(bTouch==false && waitingTime<ciShowDuration)
		{
			waitingTime+=0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		
		FadeOut(fadeOutTime);
		yield return new WaitForSeconds(fadeOutTime);
		texCI.gameObject.SetActive(false);

		GoScene(Defines.SCENE.Play);
	}
	public void InitSocials()
	{	
		// Social Service 초기화
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	private void AddDebugLine(string str)
	{
	}
	public void GoSocialLogIn()
	{
		Pause();
		Social.localUser.Authenticate((bool success, string strErr) => {
			Resume();
			
			if(success==true)
			{
				AddDebugLine("Login Success");
			}
			else
			{
				AddDebugLine(Social.localUser.state.ToString());
			}
		});
	}
}
