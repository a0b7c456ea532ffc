/*
 * Wraps the voice SDK for Lua callers as a persistent singleton. Awake reads the app credentials
 * and a mic-level multiplier from a Lua table, then registers a callback name and starts SDK
 * initialization. The SDK reports back through string-encoded events. Join requests made before
 * initialization succeeds are stored and replayed when the init-success event arrives. Status
 * events keep a per-user voice state map that Lua polls through GetMemberVoice.
 */
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;
using System;
using YouMe;
using Asset.Script.Net;

public class YouMeMgr : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; every SDK-facing method checks it for null before calling into the SDK.
	/// </summary>
	private static YouMeVoiceAPI  voiceInstance;
	public void OnYouMeInitEvent(string strParam)
	{
		// The event arrives as two underscore-separated integers, the event code then the error
		// code. Any other number of parts is ignored, and non-numeric parts make int.Parse throw.
		string[] strParams = strParam.Split('_');
		if (null == strParams || strParams.Length != 2)
			return;
		
		YouMeEvent events = (YouMeEvent)(int.Parse(strParams[0]));
		YouMeErrorCode errorCode = (YouMeErrorCode)(int.Parse(strParams[1]));
		switch (events)
		{
		case YouMeEvent.YOUME_INIT_OK:
			{
				Debug.Log("初始化成功");
				// Set before replaying a pending join, so JoinRoom and JoinLiveRoom called after
				// this point join directly.
				Inited = true;
                YouMeErrorCode ret = YouMeVoiceAPI.GetInstance().SetMicLevelCallback(100);
                Debug.Log("SetMicLevelCallback ret:" + ret.ToString());
                YouMeErrorCode ret1 = YouMeVoiceAPI.GetInstance().SetVadCallbackEnabled(true);
                Debug.Log("SetVadCallbackEnabled ret:" + ret1.ToString());
				initStated = "初始化成功";
				SetReleaseMicWhenMute(true);
				// A non-empty room id means a join was requested before initialization finished.
				// It is replayed with the stored user index and the live-room and player flags.
				if (!string.IsNullOrEmpty(myRoomID))
				{
					if (voiceInstance != null)
					{
						if (isJoiningLiveRoom)
						{
							if (myIsPlayer)
							{
								voiceInstance.JoinConference(myIndex.ToString(),myRoomID,true,true,true,true);
							}
							else
							{
								voiceInstance.JoinConference(myIndex.ToString(),myRoomID,true,false,true,true);
							}
						}
						else
						{
							voiceInstance.JoinConference(myIndex.ToString(),myRoomID);
						}
					}
				}
			}
			break;
		case YouMeEvent.YOUME_INIT_NOK:
			{
				Debug.Log("初始化失败:"+errorCode.ToString());
				initStated = "初始化失败:"+errorCode.ToString();
				
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Lua callbacks kept from the latest JoinRoom, JoinLiveRoom or QuitRoom call and invoked when
	/// the matching call event arrives.
	/// </summary>
	LuaFunction joinRoomCallBack;
	LuaFunction quitRoomCallBack;
	public void  OnYouMeCallEvent(string strParam)
	{
		string[] strParams = strParam.Split('_');
		if (null == strParams || strParams.Length != 2)
			return;
		
		YouMeCallEvent events = (YouMeCallEvent)(int.Parse(strParams[0]));
		YouMeErrorCode errorCode = (YouMeErrorCode)(int.Parse(strParams[1]));
		
		switch (events)
		{
		case YouMeCallEvent.YOUME_CALL_CONNECTED:
			{
				
				Debug.Log("加入房间成功:"+errorCode.ToString());
				if (joinRoomCallBack!=null)
				{
					// The Lua function is called with a success flag and the stored user index;
					// the failure case passes false with the same index.
					joinRoomCallBack.BeginPCall();
					joinRoomCallBack.Push(true);
					joinRoomCallBack.Push(myIndex);
					joinRoomCallBack.PCall();    
					joinRoomCallBack.EndPCall();
				}
				
			}
			break;
		case YouMeCallEvent.YOUME_CALL_FAILED:
			{
				
				Debug.Log("加入房间失败:"+errorCode.ToString());
				if (joinRoomCallBack!=null)
				{
					joinRoomCallBack.BeginPCall();
					joinRoomCallBack.Push(false);
					joinRoomCallBack.Push(myIndex);
					joinRoomCallBack.PCall();    
					joinRoomCallBack.EndPCall();
				}
			}
			break;
		case YouMeCallEvent.YOUME_CALL_TERMINATED:
			{
				if (quitRoomCallBack!=null)
				{
					quitRoomCallBack.BeginPCall();
					quitRoomCallBack.PCall();
					quitRoomCallBack.EndPCall();
				}
			}
			break;
		default:
			break;
		}
	}
	
	public void OnMemberChangeEvent(string strUserIds)
	{
		string[] strParams = strUserIds.Split(',');
		if (null == strParams || strParams.Length < 1)
		{
			return;
		}
	}
	
	
	float myVolume=0;
	public void OnCommonStatusEvent(string strParam)
	{
		// Expects three comma-separated parts: status type, user id, and an integer value.
		string[] strParams = strParam.Split(',');
		if (null == strParams || strParams.Length != 3)
			return;
		
		COMMON_STATUS_EVENT_TYPE events = (COMMON_STATUS_EVENT_TYPE)(int.Parse(strParams[0]));
		string userID = strParams[1];
		int value = int.Parse(strParams[2]);
		switch (events)
		{
		case COMMON_STATUS_EVENT_TYPE.MIC_STATUS:
			{
				// For the mic status of another user, a non-zero value maps to 0 (silent) and zero
				// maps to 1.
				if (value!=0)
				{
					membersVoiceDic[userID] = 0;
				}
				else
				{
					membersVoiceDic[userID]=1;
				}
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.SPEAKER_STATUS:
			{
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.MIC_CTR_STATUS:
			{
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.SPEAKER_CTR_STATUS:
			{
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.AVOID_STATUS:
			{
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.MY_MIC_LEVEL:
			{
					// The level is scaled by micLevelMul and rounded. With the multiplier 2, a
					// value of 60 gives 1.2, stored as 1, and 80 gives 1.6, stored as 2. While the
					// mic is closed the own entry is forced to 0, and myVolume keeps its last
					// value.
					if (myMicOpen)
					{
						myVolume = value / 100f;
						int newValue = Mathf.RoundToInt(value * micLevelMul / 100.0f);
						membersVoiceDic[myIndex] = newValue;
					}
					else
					{
						membersVoiceDic[myIndex] = 0;
					}
			}
			break;
		case COMMON_STATUS_EVENT_TYPE.OTHERS_VOICE_STATUS:
			{
				if(value == 0)
				{
					membersVoiceDic[userID] = 0;
				}
				else
				{
					// Another user's non-zero voice status is stored as 2, which keeps it apart
					// from the 1 used for an open mic.
					membersVoiceDic[userID] = 2;
				}
			}
			break;
		default:
			break;
		}
	}
    
	private string appID = string.Empty;
	private string appKey = string.Empty;

	private bool Inited = false;
	
	/// <summary>
	/// Stored room and user so a join requested before initialization can be replayed. QuitRoom
	/// clears the room id so no join is replayed afterwards.
	/// </summary>
	private string myIndex = string.Empty;
	private string myRoomID = string.Empty;
	bool isJoiningLiveRoom = false;
	bool myIsPlayer = true;
	public void SetReleaseMicWhenMute(bool enabled)
	{
		if (voiceInstance != null)
		{
			voiceInstance.SetReleaseMicWhenMute(enabled);
		}
	}

	bool myMicOpen=false;
	/// <summary>
	/// Resets the live-room flag and clears all voice states. It joins immediately when
	/// initialized, otherwise stores the request for the init-success event.
	/// </summary>
	public void JoinRoom(string roomID, string userIndex,LuaFunction callBack)
	{
		isJoiningLiveRoom = false;
		membersVoiceDic.Clear();
		if (Inited)
		{
			Debug.Log("加入房间  roomID:" + roomID.ToString());
			myIndex = userIndex;
			myRoomID = roomID;
			joinRoomCallBack = callBack;
			if (voiceInstance != null)
			{
				voiceInstance.JoinConference(userIndex.ToString(),roomID);
			}
		}
		else
		{
			Debug.Log("等待加入初始化再加入房间  roomID:" + roomID.ToString());
			myIndex = userIndex;
			myRoomID = roomID;
			joinRoomCallBack = callBack;
		}
	}
	public void JoinLiveRoom(string roomID,string userIndex,bool isPlayer,LuaFunction callBack)
	{
		isJoiningLiveRoom = true;
		membersVoiceDic.Clear();
		if (Inited)
		{
			Debug.Log("加入房间  roomID:" + roomID.ToString());
			myIndex = userIndex;
			myRoomID = roomID;
			joinRoomCallBack = callBack;
			if (voiceInstance != null)
			{
				// Players and non-players differ only in the second flag passed to JoinConference.
				// When already initialized, isPlayer is not stored in myIsPlayer.
				if (isPlayer)
				{
					voiceInstance.JoinConference(userIndex.ToString(),roomID,true,true,true,true);
				}
				else
				{
					voiceInstance.JoinConference(userIndex.ToString(),roomID,true,false,true,true);
				}
			}
		}
		else
		{
			Debug.Log("等待加入初始化再加入房间  roomID:" + roomID.ToString());
			myIndex = userIndex;
			myRoomID = roomID;
			myIsPlayer = isPlayer;
			joinRoomCallBack = callBack;
		}

	}
	public void QuitRoom(LuaFunction callBack)
	{
		quitRoomCallBack = callBack;
		if (voiceInstance != null)
		{
			voiceInstance.LeaveConference(myRoomID);
		}
		myRoomID = string.Empty;
		membersVoiceDic.Clear();
	}
	
	public void OpenMic()
	{
		if (voiceInstance != null)
		{
			voiceInstance.SetMicrophoneMute(false);
			// Own voice state uses the user index as its key. myMicOpen decides whether mic-level
			// events update that entry.
			membersVoiceDic[myIndex] = 1;
			myMicOpen = true;
		}
	}
	public void CloseMic()
	{
		if (voiceInstance != null)
		{
			voiceInstance.SetMicrophoneMute(true);
			membersVoiceDic[myIndex] = 0;
			myMicOpen = false;
		}
	}
	
	public void OpenSpeaker()
	{
		if (voiceInstance != null)
		{
			voiceInstance.SetSpeakerMute(false);
		}
	}
	public void  CloseSpeaker()
	{
		if (voiceInstance != null)
		{
			voiceInstance.SetSpeakerMute(true);
		}
	}
	
	public void Pause()
	{
		if (voiceInstance != null)
		{
			voiceInstance.PauseConference();
		}
	}
	
	public void Resume()
	{
		if (voiceInstance != null)
		{
			voiceInstance.ResumeConference();
		}
	}
	public float GetMicLevel()
	{
		return myVolume;
	}

	public void SetSpeakerVolume(int vol)
	{
		if (voiceInstance != null)
		{
			// The int is cast to uint, so callers should pass a non-negative volume.
			voiceInstance.SetVolume((uint)vol);
		}
	}

	//持有成员变量
	private Dictionary<string,int> membersVoiceDic = new Dictionary<string, int>();
	/// <summary>
	/// Unknown ids, including users who have not reported any status yet, read as 0.
	/// </summary>
	public int GetMemberVoice(string voiceIndex)
	{
		if (membersVoiceDic.ContainsKey(voiceIndex))
		{
			return membersVoiceDic[voiceIndex];
		}
		return 0;
	}

	float micLevelMul = 2.0f;
	string initStated = "notInit";



	
	#region unity
	
	/// <summary>
	/// AddComponent triggers Awake, which assigns _instance, so a new instance is returned on first
	/// access.
	/// </summary>
	public static YouMeMgr Instance
	{
		get
		{
			if (null == _instance)
			{
				GameObject go = new GameObject();
				go.name = typeof(YouMeMgr).Name;
				go.AddComponent<YouMeMgr>();
			}
			return _instance;
		}
	}
	void Awake()
	{
		if (null != _instance)
		{
			// A duplicate removes only its own component and skips SDK setup.
			GameObject.Destroy(this);
		}
		else
		{
			Debug.LogError("初始化了");
			_instance = this;
			// Config comes from the Lua main state, so Lua must be running and define appID,
			// appKey and micLevelMul before this runs.
			LuaTable config = LuaClient.GetMainState().GetTable("VoiceTool.VoiceTool");
			appID = (string)config["appID"];
			appKey = (string)config["appKey"];
			micLevelMul = float.Parse(config["micLevelMul"].ToString());
			membersVoiceDic = new Dictionary<string, int>();
			initStated = "初始化中";
			voiceInstance = YouMeVoiceAPI.GetInstance();
			// The callback name passed to the SDK is the same string the Instance getter gives the
			// GameObject.
			YouMeVoiceAPI.GetInstance().SetCallback("YouMeMgr");
			YouMeVoiceAPI.GetInstance().Init(appID,appKey);
			Debug.Log("初始化中...........");

            // Keeps the voice session and the collected voice states alive across scene loads.
            GameObject.DontDestroyOnLoad(gameObject);



		}
	}
	
	
	void OnApplicationQuit()
	{
		YouMeVoiceAPI.GetInstance().UnInit();
		Debug.LogError("反初始化了");
	}
	private static YouMeMgr _instance=null;
	
	#endregion
    
}
