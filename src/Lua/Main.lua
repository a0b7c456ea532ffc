-- Entry point run by LuaClient once the main state is up.
require "VoiceTool"
