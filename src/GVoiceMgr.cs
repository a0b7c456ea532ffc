/*
 * Wraps a single real-time voice engine for Lua scripts. On Awake it reads the app ID, app key and
 * mic gain from a Lua table, initialises the engine in real-time mode and registers join and
 * member-voice handlers. Update polls the engine every frame and, while in a room, writes the
 * local mic loudness into the shared membersVoice table. MemberVoiceHandler fills that table for
 * other members, and GetMemberVoice reads it. JoinRoom or JoinNationalRoom stores a Lua callback,
 * which JoinRoomCompleteHandler invokes with the result and member ID; QuitRoom later uses the
 * room name that handler recorded.
 */
using UnityEngine;
using LuaInterface;

public class GVoiceMgr : MonoBehaviour {


    /// <summary>
    /// The callback receives whether the join succeeded, then the member ID the engine reported.
    /// </summary>
    private delegate void JoinRoomDel(bool rlt,int memberID);

    private static GVoiceMgr _instance;
    private gcloud_voice.IGCloudVoice voiceInstance;

    /// <summary>
    /// Only one callback is held at a time. Each JoinRoom or JoinNationalRoom call replaces it, and
    /// it is not cleared after it fires.
    /// </summary>
    private JoinRoomDel joinRoomDel;

    private bool isJoinedRoom = false;
    private string joinedRoomID = string.Empty;

    /// <summary>
    /// Stays -1 until a join succeeds, so Update writes no local level before then.
    /// </summary>
    private int myMemberID = -1;

    private bool MicOpen;
    private bool SpeakerOpen;

    /// <summary>
    /// Voice values indexed by member ID. Every writer ignores IDs outside 0..49, and
    /// GetMemberVoice reads those back as 0.
    /// </summary>
    private int[] membersVoice = new int[50];

    private string sJoinRoom = "out";
    private string sState = "notInit";

    public static GVoiceMgr Instance
    {
        get
        {
            // AddComponent runs Awake at once, and Awake sets _instance, so the getter returns the
            // new component on the same call.
            if (null == _instance)
            {
                GameObject go = new GameObject();
                go.name = typeof(GVoiceMgr).Name;
                go.AddComponent<GVoiceMgr>();
            }
            return _instance;
        }
    }

    private string appID = string.Empty;

    private string appKey = string.Empty;

    private float micLevelMul = 2f;

    void Awake()
    {
        // A second component destroys only itself, which leaves its GameObject and the first
        // instance in place.
        if (null != _instance)
        {
            Destroy(this);
            return;
        }

        _instance = this;

        // Settings come from the main Lua state, so that state must exist before Instance is first
        // used; micLevelMul is parsed from the value's string form.
        LuaInterface.LuaTable tParam = LuaClient.GetMainState().GetTable("VoiceTool.VoiceTool", true);

        appID = (string)tParam["appID"];
        appKey = (string)tParam["appKey"];

        micLevelMul = float.Parse(tParam["micLevelMul"].ToString());

        for (int i = 0; i < membersVoice.Length; i++)
        {
            membersVoice[i] = 0;
        }

        voiceInstance = gcloud_voice.GCloudVoice.GetEngine();

        if (voiceInstance == null)
        {
            sState = "getEngine failed!";
            Debug.LogError("voice instance not found!!");
            return;
        }
        sState = "inited";
        // The device's unique identifier is passed as this client's ID along with the app ID and
        // key.
        voiceInstance.SetAppInfo(appID, appKey, SystemInfo.deviceUniqueIdentifier);

        voiceInstance.Init();

        voiceInstance.SetMode(gcloud_voice.GCloudVoiceMode.RealTime);

        voiceInstance.OnJoinRoomComplete += new gcloud_voice.IGCloudVoice.JoinRoomCompleteHandler(JoinRoomCompleteHandler);

        voiceInstance.OnMemberVoice += new gcloud_voice.IGCloudVoice.MemberVoiceHandler(MemberVoiceHandler);

        // Reached only when the engine was found, so only then does the object survive scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (voiceInstance != null)
        {
            voiceInstance.Poll();

            if(isJoinedRoom && myMemberID >= 0 && myMemberID < membersVoice.Length)
            {
                if (MicOpen)
                {
                    // Worked example: a raw engine level of 65535 gives 1.0 from GetMicLevel; with
                    // the default gain of 2 that is 2.0, stored as 2. A closed mic stores 0
                    // instead.
                    float level = this.GetMicLevel()*micLevelMul;
                    int voiceInt = Mathf.RoundToInt(level);
                    membersVoice[myMemberID] = voiceInt;
                }
                else
                {
                    membersVoice[myMemberID] = 0;
                }
            }
        }
    }

    void JoinRoomCompleteHandler(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
    {
        if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC)
        {
            isJoinedRoom = true;
            joinedRoomID = roomName;
            sJoinRoom = "joined";
            myMemberID = memberID;

            if (joinRoomDel!=null)
            {
                joinRoomDel(true, memberID);
            }
        }
        else
        {
            isJoinedRoom = false;
            // The room name is stored even on failure. Because isJoinedRoom is false, QuitRoom
            // will not act on it.
            joinedRoomID = roomName;
            sState = code.ToString();
            sJoinRoom = "failed";

            if (joinRoomDel!=null)
            {
                joinRoomDel(false, memberID);
            }
        }
    }


    void MemberVoiceHandler(int[] members, int count)
    {
        // members holds count pairs, each a member ID followed by its voice value. For example,
        // count 2 with {3,1,7,0} sets membersVoice[3]=1 and membersVoice[7]=0. The i + 1 bound
        // stops at the array end if count is larger than the array, and out-of-range IDs are
        // skipped.
        int countChange = count * 2;

        if (members == null)
        {
            return;
        }

        for (int i = 0; i < (countChange) && i + 1 < members.Length; i += 2)
        {
            int memberIndex = members[i];
            if (memberIndex < 0 || memberIndex >= membersVoice.Length)
            {
                continue;
            }
            membersVoice[memberIndex] = members[i + 1];
        }
    }

 

    public void JoinRoom(string roomID,LuaFunction joinRoomFuc)
    {
        if (voiceInstance != null)
        {
            if (joinRoomFuc!=null)
            {
                // The Lua function is wrapped in a protected call that pushes the result flag and
                // then the member ID, the order the handler passes them.
                joinRoomDel = (rlt, memberID) =>
                    {
                        joinRoomFuc.BeginPCall();
                        joinRoomFuc.Push(rlt);
                        joinRoomFuc.Push(memberID);
                        joinRoomFuc.PCall();
                        joinRoomFuc.EndPCall();
                    };
            }
            else
            {
                joinRoomDel = null;
            }
            

            // The immediate return code is only logged; the join outcome arrives later through
            // JoinRoomCompleteHandler.
            int r = voiceInstance.JoinTeamRoom(roomID, 10000);
            Debug.Log("ret:" + r.ToString());
        }
    }

    public void JoinNationalRoom(string roomID,LuaFunction joinRoomFuc)
    {
        if (voiceInstance != null)
        {
            if (joinRoomFuc != null)
            {
                joinRoomDel = (rlt, memberID) =>
                {
                    joinRoomFuc.BeginPCall();
                    joinRoomFuc.Push(rlt);
                    joinRoomFuc.Push(memberID);
                    joinRoomFuc.PCall();
                    joinRoomFuc.EndPCall();
                };
            }
            else
            {
                joinRoomDel = null;
            }
            // Joins in the ANCHOR role. Unlike JoinRoom, the immediate return code is not kept.
            voiceInstance.JoinNationalRoom(roomID, gcloud_voice.GCloudVoiceRole.ANCHOR, 10000);
        }
    }

    public void QuitRoom()
    {
        if (voiceInstance != null && isJoinedRoom)
        {
            // Quits the room named by the last successful join.
            int r = voiceInstance.QuitRoom(joinedRoomID,10000);
            Debug.Log("ret:" + r.ToString());
            isJoinedRoom = false;
            // The left room's loudness no longer applies.
            System.Array.Clear(membersVoice, 0, membersVoice.Length);
        }
    }

    public void OpenMic()
    {
        if (voiceInstance != null)
        {
            voiceInstance.OpenMic();
            // MicOpen is set whatever the engine returns; Update reads it to choose between
            // measuring the mic and storing 0.
            MicOpen = true;
        }
    }

    public void CloseMic()
    {
        if (voiceInstance != null)
        {
            voiceInstance.CloseMic();
            MicOpen = false;
        }
    }

    public void OpenSpeaker()
    {
        if (voiceInstance != null)
        {
            voiceInstance.OpenSpeaker();
            SpeakerOpen = true;
        }
    }

    public void CloseSpeaker()
    {
        if (voiceInstance != null)
        {
            voiceInstance.CloseSpeaker();
            SpeakerOpen = false;
        }
    }

    public void Pause()
    {
        // Pause and Resume only forward to the engine and change no local state.
        if (voiceInstance!=null)
        {
            voiceInstance.Pause();
        }
    }

    public void Resume()
    {
        if (voiceInstance != null)
        {
            voiceInstance.Resume();
        }
    }

    /// <summary>
    /// 获取麦克风音量大小
    /// </summary>
    public float GetMicLevel()
    {
        if (voiceInstance!=null)
        {
            // Scales the engine's level by 1/65535; with no engine the result is 0.
            return voiceInstance.GetMicLevel() / 65535f;
        }
        return 0f;
    }

    /// <summary>
    /// 获取扬声器音量大小
    /// </summary>
    public int GetSpeakerLevel()
    {
        if (voiceInstance!=null)
        {
            // Returned as the engine gives it, unlike GetMicLevel, which is scaled.
            return voiceInstance.GetSpeakerLevel();
        }

        return 0;
    }

    /// <summary>
    /// 设置扬声器音量
    /// </summary>
    public void SetSpeakerVolume(int vol)
    {
        if (voiceInstance!=null)
        {
            voiceInstance.SetSpeakerVolume(vol);
        }
    }

    /// <summary>
    /// 测试当前的麦克风是否可用
    /// </summary>
    public bool TestMic()
    {
        if (voiceInstance != null)
        {
            int rlt = voiceInstance.TestMic();

            // Only the success code counts as a usable mic. Any other code, or having no engine,
            // gives false.
            if (rlt==(int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// 获取群成员说话状态
    /// </summary>
    public int GetMemberVoice(int voiceIndex)
    {
        // Out-of-range indices return 0, the same value a silent or unset member has.
        if (voiceIndex<0 || voiceIndex>=membersVoice.Length)
        {
            return 0;
        }
        return membersVoice[voiceIndex];
    }

    public int GetMyMemberID()
    {
        // -1 until a join succeeds. QuitRoom does not reset it, so it keeps the last ID.
        return myMemberID;
    }

    void OnDestroy()
    {
    }
}
