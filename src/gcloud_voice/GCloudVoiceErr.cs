using UnityEngine;
namespace gcloud_voice
{
    /// <summary>
    /// 错误码
    /// </summary>
    public enum GCloudVoiceErr
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        GCLOUD_VOICE_SUCC = 0,
        /// <summary>
        /// 参数错误
        /// </summary>
        GCLOUD_VOICE_PARAM_NULL = 0x1001,
        /// <summary>
        /// 需要先SetAppInfo,请先SetAppInfo
        /// </summary>
        GCLOUD_VOICE_NEED_SETAPPINFO = 0x1002,
        /// <summary>
        /// Init失败,参数错误
        /// </summary>
        GCLOUD_VOICE_INIT_ERR = 0x1003,
        /// <summary>
        /// 开启录音失败
        /// </summary>
        GCLOUD_VOICE_RECORDING_ERR = 0x1004,
        /// <summary>
        /// poll时的解码缓冲不够,直接返回
        /// </summary>
        GCLOUD_VOICE_POLL_BUFF_ERR = 0x1005,
        /// <summary>
        /// 不允许的操作,请检查当前模式或与状态
        /// </summary>
        GCLOUD_VOICE_MODE_STATE_ERR = 0x1006,
        /// <summary>
        /// 非法操作,请检查调用参数
        /// </summary>
        GCLOUD_VOICE_PARAM_INVALID = 0x1007,
        /// <summary>
        /// 试图打开不存在的文件
        /// </summary>
        GCLOUD_VOICE_OPENFILE_ERR = 0x1008,
        /// <summary>
        /// 需要先初始化
        /// </summary>
        GCLOUD_VOICE_NEED_INIT = 0x1009,
        /// <summary>
        /// 内部错误
        /// </summary>
        GCLOUD_VOICE_ENGINE_ERR = 0x100A,
        /// <summary>
        /// poll的内容解析出错
        /// </summary>
        GCLOUD_VOICE_POLL_MSG_PARSE_ERR = 0x100B,
        /// <summary>
        /// 没有未决的消息
        /// </summary>
        GCLOUD_VOICE_POLL_MSG_NO = 0x100C,
        /// <summary>
        /// 实时语音状态机错误
        /// </summary>
        GCLOUD_VOICE_REALTIME_STATE_ERR = 0x2001,
        /// <summary>
        /// 加入房间失败，具体查看OnError（结果通知）
        /// </summary>
        GCLOUD_VOICE_JOIN_ERR = 0x2002,
        /// <summary>
        /// 退出房间失败，具体查看OnError（结果通知）
        /// </summary>
        GCLOUD_VOICE_QUIT_ROOMNAME_ERR = 0x2003,
        /// <summary>
        /// 非管理员不能开麦
        /// </summary>
        GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR = 0x2004,
        /// <summary>
        /// authkey错误
        /// </summary>
        GCLOUD_VOICE_AUTHKEY_ERR = 0x3001,
        /// <summary>
        /// 文件路径错误
        /// </summary>
        GCLOUD_VOICE_PATH_ACCESS_ERR = 0x3002,
        /// <summary>
        /// 麦克风接口调用错误
        /// </summary>
        GCLOUD_VOICE_PERMISSION_MIC_ERR = 0x3003,
        /// <summary>
        /// 需要先获取authkey
        /// </summary>
        GCLOUD_VOICE_NEED_AUTHKEY = 0x3004,
        /// <summary>
        /// 文件上传语音验证失败
        /// </summary>
        GCLOUD_VOICE_UPLOAD_ERR = 0x3005,
        /// <summary>
        /// 正在做其他HTTP请求
        /// </summary>
        GCLOUD_VOICE_HTTP_BUSY = 0x3006,
        /// <summary>
        /// HTTP下载文件错误
        /// </summary>
        GCLOUD_VOICE_DOWNLOAD_ERR = 0x3007,
        /// <summary>
        /// speaker接口访问错误
        /// </summary>
        GCLOUD_VOICE_SPEAKER_ERR = 0x3008,
        /// <summary>
        /// 播放音频错误
        /// </summary>
        GCLOUD_VOICE_TVE_PLAYSOUND_ERR = 0x3009,
        /// <summary>
        /// 正在申请authkey
        /// </summary>
        GCLOUD_VOICE_AUTHING = 0x300A,
        /// <summary>
        /// 语音内部错误
        /// </summary>
        GCLOUD_VOICE_INTERNAL_TVE_ERR = 0x5001,
        /// <summary>
        /// ip地址无效或api访问超过次数或没连上外网
        /// </summary>
        GCLOUD_VOICE_INTERNAL_VISIT_ERR = 0x5002,
        /// <summary>
        /// 正在使用
        /// </summary>
        GCLOUD_VOICE_INTERNAL_USED = 0x5003,
        /// <summary>
        /// 域名解析错误
        /// </summary>
        GCLOUD_VOICE_BADSERVER = 0x6001,
        /// <summary>
        /// 语音转文本识别中
        /// </summary>
        GCLOUD_VOICE_STTING = 0x7001
    }

    /// <summary>
    /// SDK 支持的几种语音模式
    /// </summary>
    public enum GCloudVoiceMode
    {
        /// <summary>
        /// 实时语音（语音传到m图，通过m图做全平台转发）
        /// </summary>
        RealTime,
        /// <summary>
        /// 语音消息（实时录制音频、自动上传到m图，可以多次播放）
        /// </summary>
        Messages,
        /// <summary>
        /// 语音转文字
        /// </summary>
        Translation
    }

    /// <summary>
    /// 实时语音角色
    /// </summary>
    public enum GCloudVoiceRole
    {
        /// <summary>
        /// 主播
        /// </summary>
        ANCHOR = 1,
        /// <summary>
        /// 观众
        /// </summary>
        AUDIENCE = 2,
    }

}
