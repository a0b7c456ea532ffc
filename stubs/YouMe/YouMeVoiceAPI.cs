// Stand-in for the YouMe voice SDK and its server: one local conference with a stand-in
// microphone. Results come back as the engine's native messages to the object named by
// SetCallback, a frame later, in the SDK's string forms. Not the SDK.
using UnityEngine;

namespace YouMe
{
    public enum YouMeEvent
    {
        YOUME_INIT_OK = 0,
        YOUME_INIT_NOK = 1
    }

    public enum YouMeCallEvent
    {
        YOUME_CALL_CONNECTED = 0,
        YOUME_CALL_FAILED = 1,
        YOUME_CALL_TERMINATED = 2
    }

    public enum YouMeErrorCode
    {
        YOUME_SUCCESS = 0,
        YOUME_ERROR_INVALID_PARAM = -1,
        YOUME_ERROR_WRONG_STATE = -2
    }

    public enum COMMON_STATUS_EVENT_TYPE
    {
        MIC_STATUS = 0,
        SPEAKER_STATUS = 1,
        MIC_CTR_STATUS = 2,
        SPEAKER_CTR_STATUS = 3,
        AVOID_STATUS = 4,
        MY_MIC_LEVEL = 5,
        OTHERS_VOICE_STATUS = 6
    }

    public class YouMeVoiceAPI
    {
        private static YouMeVoiceAPI s_Instance;
        private static int s_MicrophoneLevel;

        private string m_CallbackObject;
        private bool m_Inited;
        private string m_UserID;
        private string m_RoomID;
        private bool m_MaySpeak;
        private bool m_MicMuted = true;
        private int m_MicLevelCallback;

        public static YouMeVoiceAPI GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new YouMeVoiceAPI();
            }
            return s_Instance;
        }

        /// <summary>
        /// The stand-in microphone's level, 0..100, set by a test or the host; a change is reported
        /// as MY_MIC_LEVEL while the level callback is on and the mic is unmuted in a conference.
        /// </summary>
        public static int MicrophoneLevel
        {
            get { return s_MicrophoneLevel; }
            set
            {
                YouMeVoiceAPI api = GetInstance();
                if (value != s_MicrophoneLevel && api.m_MicLevelCallback > 0 && api.m_RoomID != null && !api.m_MicMuted)
                {
                    api.Status(COMMON_STATUS_EVENT_TYPE.MY_MIC_LEVEL, value);
                }
                s_MicrophoneLevel = value;
            }
        }

        public void SetCallback(string strObjName)
        {
            m_CallbackObject = strObjName;
        }

        private void Send(string method, string message)
        {
            Frame.UnitySendMessage(m_CallbackObject, method, message);
        }

        private void Call(YouMeCallEvent evt, YouMeErrorCode err)
        {
            Send("OnYouMeCallEvent", (int)evt + "_" + (int)err);
        }

        private void Status(COMMON_STATUS_EVENT_TYPE type, int value)
        {
            Send("OnCommonStatusEvent", (int)type + "," + m_UserID + "," + value);
        }

        public YouMeErrorCode Init(string strAppKey, string strAPPSecret)
        {
            if (string.IsNullOrEmpty(strAppKey) || string.IsNullOrEmpty(strAPPSecret))
            {
                Send("OnYouMeInitEvent", (int)YouMeEvent.YOUME_INIT_NOK + "_" + (int)YouMeErrorCode.YOUME_ERROR_INVALID_PARAM);
                return YouMeErrorCode.YOUME_SUCCESS;
            }
            m_Inited = true;
            Send("OnYouMeInitEvent", (int)YouMeEvent.YOUME_INIT_OK + "_" + (int)YouMeErrorCode.YOUME_SUCCESS);
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode UnInit()
        {
            m_Inited = false;
            m_RoomID = null;
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode JoinConference(string strUserID, string strRoomID)
        {
            return JoinConference(strUserID, strRoomID, true, true, true, true);
        }

        /// <summary>
        /// bMicEnable says whether this user may speak; without it the mic stays muted.
        /// </summary>
        public YouMeErrorCode JoinConference(string strUserID, string strRoomID, bool bNeedUserList, bool bMicEnable, bool bSpeakerEnable, bool bAutoSendStatus)
        {
            if (!m_Inited)
            {
                return YouMeErrorCode.YOUME_ERROR_WRONG_STATE;
            }
            if (string.IsNullOrEmpty(strRoomID))
            {
                Call(YouMeCallEvent.YOUME_CALL_FAILED, YouMeErrorCode.YOUME_ERROR_INVALID_PARAM);
                return YouMeErrorCode.YOUME_SUCCESS;
            }
            m_UserID = strUserID;
            m_RoomID = strRoomID;
            m_MaySpeak = bMicEnable;
            m_MicMuted = true;
            Call(YouMeCallEvent.YOUME_CALL_CONNECTED, YouMeErrorCode.YOUME_SUCCESS);
            Send("OnMemberChangeEvent", strUserID);
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode LeaveConference(string strRoomID)
        {
            if (m_RoomID == null)
            {
                return YouMeErrorCode.YOUME_ERROR_WRONG_STATE;
            }
            m_RoomID = null;
            Call(YouMeCallEvent.YOUME_CALL_TERMINATED, YouMeErrorCode.YOUME_SUCCESS);
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetMicrophoneMute(bool mute)
        {
            if (m_RoomID == null || (!mute && !m_MaySpeak))
            {
                return YouMeErrorCode.YOUME_ERROR_WRONG_STATE;
            }
            m_MicMuted = mute;
            Status(COMMON_STATUS_EVENT_TYPE.MIC_STATUS, mute ? 1 : 0);
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetMicLevelCallback(int maxLevel)
        {
            m_MicLevelCallback = maxLevel;
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetVadCallbackEnabled(bool enabled)
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetReleaseMicWhenMute(bool enabled)
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetSpeakerMute(bool mute)
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode PauseConference()
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode ResumeConference()
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public YouMeErrorCode SetVolume(uint uiVolume)
        {
            return YouMeErrorCode.YOUME_SUCCESS;
        }
    }
}
