/*
 * A lazy singleton component: the first read of Instance makes a GameObject that survives scene
 * loads, and Awake removes any second copy. Each CreateCountDown adds a record with a new id. Each
 * frame, Update advances every record by deltaTime and calls func at most once with the time left;
 * when that reaches 0 it removes the record and calls endFunc. Update loops over a copy, so Lua
 * callbacks may create or remove countdowns while it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Countdowns for Lua: every interval func(timeLeft) is called, and at the end endFunc().
/// </summary>
public class CountDownMgr : MonoBehaviour {

    private class CountDown
    {
        public int id;
        public float totalTime;
        public float intervalTime;
        public float elapsed;
        public float nextTick;
        public LuaFunction func;
        public LuaFunction endFunc;
    }

    private static CountDownMgr _instance;

    private List<CountDown> countDowns = new List<CountDown>();

    /// <summary>
    /// Ids start at 1 and are never reused, so a stale id passed to RemoveCountDown finds nothing.
    /// </summary>
    private int nextID = 1;

    public static CountDownMgr Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject go = new GameObject();
                go.name = typeof(CountDownMgr).Name;
                go.AddComponent<CountDownMgr>();
            }
            // AddComponent runs Awake at once, and Awake has set _instance by this point.
            return _instance;
        }
    }

    void Awake()
    {
        if (null != _instance)
        {
            // Only the extra component is destroyed, not its GameObject.
            Destroy(this);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public int CreateCountDown(float totalTime, LuaFunction func)
    {
        return CreateCountDown(totalTime, totalTime, func);
    }

    public int CreateCountDown(float totalTime, float intevralTime, LuaFunction func)
    {
        return CreateCountDown(totalTime, intevralTime, func, null);
    }

    /// <summary>
    /// The overloads with fewer arguments use the total as the interval and no endFunc, so func
    /// runs once, at the end, with 0.
    /// </summary>
    public int CreateCountDown(float totalTime, float intevralTime, LuaFunction func, LuaFunction endFunc)
    {
        CountDown countDown = new CountDown();
        countDown.id = nextID++;
        countDown.totalTime = totalTime;
        countDown.intervalTime = intevralTime;
        // The first tick comes one interval after creation, not at time 0.
        countDown.nextTick = intevralTime;
        countDown.func = func;
        countDown.endFunc = endFunc;
        countDowns.Add(countDown);
        return countDown.id;
    }

    /// <summary>
    /// With isStop the countdown's endFunc runs as if it had ended.
    /// </summary>
    public void RemoveCountDown(int countDownId, bool isStop)
    {
        CountDown countDown = countDowns.Find(c => c.id == countDownId);
        if (countDown == null)
        {
            return;
        }
        countDowns.Remove(countDown);
        if (isStop)
        {
            Call(countDown.endFunc);
        }
    }

    void Update()
    {
        foreach (CountDown countDown in countDowns.ToArray())
        {
            // Skips a countdown that an earlier callback in this frame has removed.
            if (!countDowns.Contains(countDown))
            {
                continue;
            }
            countDown.elapsed += Time.deltaTime;
            // At most one tick a frame; the small margin absorbs float rounding of the steps.
            if (countDown.elapsed + 0.0001f < countDown.nextTick)
            {
                continue;
            }
            // The clamp covers an interval that does not divide the total: with total 2.5 and
            // interval 1, ticks give 1.5 and 0.5, then 2.5 - 3 clamps to 0 and the countdown ends.
            float timeLeft = Mathf.Clamp(countDown.totalTime - countDown.nextTick, 0f, countDown.totalTime);
            countDown.nextTick += countDown.intervalTime;
            if (countDown.func != null)
            {
                countDown.func.BeginPCall();
                countDown.func.Push(timeLeft);
                countDown.func.PCall();
                countDown.func.EndPCall();
            }
            // Remove is false when func itself already removed this countdown through
            // RemoveCountDown, so endFunc is not called a second time here.
            if (timeLeft <= 0f && countDowns.Remove(countDown))
            {
                Call(countDown.endFunc);
            }
        }
    }

    private void Call(LuaFunction func)
    {
        if (func != null)
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }
    }
}
