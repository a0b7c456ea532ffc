using UnityEngine;

/// <summary>
/// Plays the clips of the object's Animation for Lua.
/// </summary>
public class AnimationMgr : MonoBehaviour {

    public void PlayAni(string aniName)
    {
        GetComponent<Animation>().Play(aniName);
    }

    /// <summary>
    /// The clip's length in seconds, 0 when the Animation has no such clip.
    /// </summary>
    public float GetAniTime(string aniName)
    {
        AnimationState state = GetComponent<Animation>()[aniName];
        return state == null ? 0f : state.length;
    }
}
