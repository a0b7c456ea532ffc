/*
 * A stand-alone scene script that drives the voice engine directly. Start gets the engine, sets
 * app info, initialises it, switches to real-time mode and joins a fixed team room. Update polls
 * the engine every frame. When the join completes successfully, the handler opens the mic and
 * speaker; on failure it records the completion code. OnGUI draws the room, engine, mic and
 * speaker state, plus two toggle buttons whose flags change only when the engine call returns
 * success.
 */
using UnityEngine;

public class GameMain : MonoBehaviour {

    /// <summary>
    /// Stays null if Start cannot get the engine; Update and both buttons check it before any call.
    /// </summary>
    private gcloud_voice.IGCloudVoice instance;

    private string sJoinRoom = "out";
    private string sState = "notInit";

    private bool  MicOpen;
    private bool SpeakerOpen;
    // Use this for initialization
    void Start () {
        // Called on a component, this keeps its whole GameObject across scene loads.
        DontDestroyOnLoad (this);
		instance = gcloud_voice.GCloudVoice.GetEngine ();

		if (instance == null) {
			sState = "getEngine failed!";
			Debug.LogError("voice instance not found!!");
			return;
		}
        sState = "inited";
		// App info must be set before Init; the engine reports GCLOUD_VOICE_NEED_SETAPPINFO
		// otherwise. A failed step shows its error code as the engine state and ends the setup.
		int r = instance.SetAppInfo ("YOUR_APP_ID", "YOUR_APP_KEY", SystemInfo.deviceUniqueIdentifier);
		if (r == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC) {
			r = instance.Init ();
		}
		if (r != (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC) {
			sState = ((gcloud_voice.GCloudVoiceErr)r).ToString ();
			return;
		}

		instance.SetMode (gcloud_voice.GCloudVoiceMode.RealTime);
		instance.OnJoinRoomComplete += new gcloud_voice.IGCloudVoice.JoinRoomCompleteHandler (JoinRoomCompleteHandler);

		
		// The return code is only logged; the outcome of the join arrives in
		// JoinRoomCompleteHandler.
		r = instance.JoinTeamRoom ("124545", 10000);
	
		Debug.Log ("ret:" + r.ToString ());
	}

    void Update() {
        if (instance!=null)
        {
            instance.Poll();
        }
    }

    void JoinRoomCompleteHandler(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
	{
		if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC) {
			sJoinRoom = "joined";
            // Mic and speaker are opened only after a successful join, and each flag records
            // whether its open call succeeded.
            int ret = instance.OpenMic();
            if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                MicOpen = true;
            }
            else
            {
                MicOpen = false;
            }

            ret=instance.OpenSpeaker();
            if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                SpeakerOpen = true;
            }
            else
            {
                SpeakerOpen = false;
            }
		} else {
			// The name of the completion code is shown as the engine state.
			sState = code.ToString ();
			sJoinRoom = "failed";
		}
        
    }

   
    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = new Color(1, 1, 1);
        style.fontSize = 30;
        GUI.Label(new Rect(200, 50, 100, 50), "房间状态：" + sJoinRoom, style);
        GUI.Label(new Rect(200, 100, 100, 50), "引擎状态：" + sState, style);
        GUI.Label(new Rect(200, 150, 100, 50), "麦克风状态：" + MicOpen.ToString(), style);
        GUI.Label(new Rect(200, 200, 100, 50), "扬声器状态：" + SpeakerOpen.ToString(), style);

        // GUI.Button is evaluated before the null check, so the button is still drawn with no
        // engine; clicks then do nothing.
        if(GUI.Button(new Rect(200,300,100,50), "麦克风开关") && instance != null)
        {
            // A failed close or open leaves the flag unchanged, so the label keeps showing the
            // last state the engine confirmed.
            if (MicOpen)
            {
                int ret = instance.CloseMic();
                if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
                {
                    MicOpen = false;
                }
            }
            else
            {
                int ret = instance.OpenMic();
                if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
                {
                    MicOpen = true;
                }
            }
        }

        if (GUI.Button(new Rect(200, 400, 100, 50), "扬声器开关") && instance != null)
        {
            // Same toggle rule as the mic button: SpeakerOpen changes only on a success code.
            if (SpeakerOpen)
            {
                int ret = instance.CloseSpeaker();
                if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
                {
                    SpeakerOpen = false;
                }
            }
            else
            {
                int ret = instance.OpenSpeaker();
                if (ret == (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_SUCC)
                {
                    SpeakerOpen = true;
                }
            }
        }
    }
   
}
