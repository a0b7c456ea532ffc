// Stand-in for the GCloud voice SDK and its voice server: one local engine that plays the server's
// part (rooms, member IDs, join timeouts) and a stand-in microphone. Not the SDK.
using System.Collections.Generic;
using UnityEngine;

namespace gcloud_voice
{
    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode
        {
            GV_ON_JOINROOM_SUCC = 1,
            GV_ON_JOINROOM_TIMEOUT,
        }

        public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);

        public delegate void MemberVoiceHandler(int[] members, int count);

        public abstract event JoinRoomCompleteHandler OnJoinRoomComplete;

        public abstract event MemberVoiceHandler OnMemberVoice;

        public abstract int SetAppInfo(string appID, string appKey, string openID);

        public abstract int Init();

        public abstract int SetMode(GCloudVoiceMode mode);

        public abstract int Poll();

        public abstract int JoinTeamRoom(string roomName, int msTimeout);

        public abstract int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout);

        public abstract int QuitRoom(string roomName, int msTimeout);

        public abstract int OpenMic();

        public abstract int CloseMic();

        public abstract int OpenSpeaker();

        public abstract int CloseSpeaker();

        public abstract int Pause();

        public abstract int Resume();

        public abstract int GetMicLevel();

        public abstract int GetSpeakerLevel();

        public abstract int SetSpeakerVolume(int vol);

        public abstract int TestMic();
    }

    public static class GCloudVoice
    {
        private static IGCloudVoice s_Engine;

        /// <summary>The stand-in microphone's level, 0..65535; set by a test or the host.</summary>
        public static int MicrophoneLevel { get; set; }

        public static IGCloudVoice GetEngine()
        {
            if (s_Engine == null)
            {
                s_Engine = new VoiceEngine();
            }
            return s_Engine;
        }

        private class PendingJoin
        {
            public string room;
            public bool canSpeak;
            public float time;
            public int msTimeout;
        }

        private class VoiceEngine : IGCloudVoice
        {
            private readonly List<PendingJoin> m_Pending = new List<PendingJoin>();
            // Joined rooms: whether this member may open the mic there.
            private readonly Dictionary<string, bool> m_Rooms = new Dictionary<string, bool>();
            private readonly Dictionary<string, int> m_NextMember = new Dictionary<string, int>();
            private bool m_AppInfo;
            private bool m_Inited;
            private GCloudVoiceMode m_Mode = GCloudVoiceMode.RealTime;
            private bool m_Paused;
            private bool m_MicOpen;
            private bool m_SpeakerOpen;
            private int m_Volume = 100;
            private int m_MyID = -1;
            private bool m_Speaking;

            public override event JoinRoomCompleteHandler OnJoinRoomComplete;

            public override event MemberVoiceHandler OnMemberVoice;

            public override int SetAppInfo(string appID, string appKey, string openID)
            {
                if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(appKey))
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
                }
                m_AppInfo = true;
                return 0;
            }

            public override int Init()
            {
                if (!m_AppInfo)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_SETAPPINFO;
                }
                m_Inited = true;
                return 0;
            }

            public override int SetMode(GCloudVoiceMode mode)
            {
                m_Mode = mode;
                return 0;
            }

            public override int JoinTeamRoom(string roomName, int msTimeout)
            {
                return Join(roomName, true, msTimeout);
            }

            public override int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout)
            {
                return Join(roomName, role == GCloudVoiceRole.ANCHOR, msTimeout);
            }

            private int Join(string roomName, bool canSpeak, int msTimeout)
            {
                if (!m_Inited)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
                }
                if (m_Mode != GCloudVoiceMode.RealTime)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_MODE_STATE_ERR;
                }
                if (string.IsNullOrEmpty(roomName))
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
                }
                m_Pending.Add(new PendingJoin { room = roomName, canSpeak = canSpeak, time = Time.time, msTimeout = msTimeout });
                return 0;
            }

            public override int QuitRoom(string roomName, int msTimeout)
            {
                if (roomName == null || !m_Rooms.Remove(roomName))
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_QUIT_ROOMNAME_ERR;
                }
                if (m_Rooms.Count == 0)
                {
                    m_MicOpen = false;
                    m_SpeakerOpen = false;
                }
                return 0;
            }

            public override int Poll()
            {
                if (m_Paused)
                {
                    return 0;
                }
                foreach (PendingJoin join in m_Pending.ToArray())
                {
                    m_Pending.Remove(join);
                    if ((Time.time - join.time) * 1000f > join.msTimeout)
                    {
                        Raise(GCloudVoiceCompleteCode.GV_ON_JOINROOM_TIMEOUT, join.room, -1);
                        continue;
                    }
                    int id;
                    m_NextMember.TryGetValue(join.room, out id);
                    m_NextMember[join.room] = id + 1;
                    m_Rooms[join.room] = join.canSpeak;
                    m_MyID = id;
                    Raise(GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, join.room, id);
                }
                bool speaking = GetMicLevel() > 0;
                if (speaking != m_Speaking)
                {
                    m_Speaking = speaking;
                    if (OnMemberVoice != null)
                    {
                        OnMemberVoice(new[] { m_MyID, speaking ? 1 : 0 }, 1);
                    }
                }
                return 0;
            }

            private void Raise(GCloudVoiceCompleteCode code, string room, int memberID)
            {
                if (OnJoinRoomComplete != null)
                {
                    OnJoinRoomComplete(code, room, memberID);
                }
            }

            public override int OpenMic()
            {
                if (m_Rooms.Count == 0)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
                }
                if (!m_Rooms.ContainsValue(true))
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR;
                }
                m_MicOpen = true;
                return 0;
            }

            public override int CloseMic()
            {
                if (m_Rooms.Count == 0)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
                }
                m_MicOpen = false;
                return 0;
            }

            public override int OpenSpeaker()
            {
                if (m_Rooms.Count == 0)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
                }
                m_SpeakerOpen = true;
                return 0;
            }

            public override int CloseSpeaker()
            {
                if (m_Rooms.Count == 0)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
                }
                m_SpeakerOpen = false;
                return 0;
            }

            public override int Pause()
            {
                m_Paused = true;
                return 0;
            }

            public override int Resume()
            {
                m_Paused = false;
                return 0;
            }

            public override int GetMicLevel()
            {
                return m_MicOpen ? MicrophoneLevel : 0;
            }

            public override int GetSpeakerLevel()
            {
                return m_SpeakerOpen ? m_Volume : 0;
            }

            public override int SetSpeakerVolume(int vol)
            {
                m_Volume = vol;
                return 0;
            }

            public override int TestMic()
            {
                return m_Inited ? 0 : (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            }
        }
    }
}
