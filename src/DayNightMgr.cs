using System.Collections;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Day/night switch for Lua: the ambient light falls to dark, the side flips, then it rises to
/// the new side's intensity.
/// </summary>
public class DayNightMgr : MonoBehaviour {

    private const float DefaultDay = 1f;
    private const float DefaultNight = 0.3f;

    private static DayNightMgr _instance;

    private float dayIntensity = DefaultDay;
    private float nightIntensity = DefaultNight;
    private bool isDay = true;

    public static DayNightMgr Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject go = new GameObject();
                go.name = typeof(DayNightMgr).Name;
                go.AddComponent<DayNightMgr>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (null != _instance)
        {
            Destroy(this);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// onStart now, onMiddle when dark (after darkTime seconds), onEnd when lit again (after
    /// lightTime more).
    /// </summary>
    public void Switch(LuaFunction onStart, LuaFunction onMiddle, LuaFunction onEnd, float darkTime, float lightTime)
    {
        StartCoroutine(DoSwitch(onStart, onMiddle, onEnd, darkTime, lightTime));
    }

    private IEnumerator DoSwitch(LuaFunction onStart, LuaFunction onMiddle, LuaFunction onEnd, float darkTime, float lightTime)
    {
        Call(onStart);
        yield return Fade(0f, darkTime);
        isDay = !isDay;
        Call(onMiddle);
        yield return Fade(isDay ? dayIntensity : nightIntensity, lightTime);
        Call(onEnd);
    }

    private IEnumerator Fade(float to, float time)
    {
        float from = RenderSettings.ambientIntensity;
        for (float t = 0f; t < time; )
        {
            yield return null;
            t += Time.deltaTime;
            RenderSettings.ambientIntensity = from + (to - from) * Mathf.Clamp(t / time, 0f, 1f);
        }
        RenderSettings.ambientIntensity = to;
    }

    /// <summary>
    /// Sets the day and night intensities; the current side takes its new value at once.
    /// </summary>
    public void SetParams(float day, float night)
    {
        dayIntensity = day;
        nightIntensity = night;
        RenderSettings.ambientIntensity = isDay ? dayIntensity : nightIntensity;
    }

    public void ResetParams()
    {
        SetParams(DefaultDay, DefaultNight);
    }

    private void Call(LuaFunction func)
    {
        func.BeginPCall();
        func.PCall();
        func.EndPCall();
    }
}
