-- Voice SDK settings, read by GVoiceMgr and YouMeMgr when they start.
VoiceTool = VoiceTool or {}

VoiceTool.VoiceTool = {
	appID = "YOUR_APP_ID",
	appKey = "YOUR_APP_KEY",
	micLevelMul = 2,
}
