/*
 * Replaces UnityEngine.Debug for code in the global namespace, because C# prefers a type in the
 * enclosing namespace over one imported by a using directive. Each logging wrapper forwards only
 * when isDebugBuild is true, and since it returns false, every call is dropped. A separate lap
 * timer records elapsed times: TimeStart resets it, TimeLap adds entries, and the EndTime methods
 * format the totals.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Debug
{
    private static float fStartTime;
    private static Dictionary<string, float> dicLapTime;

    public static bool isDebugBuild
    {
        get 
        {
            // Constant false; changing it here switches every wrapper below at once.
            return false;
        }
    }

    public static void Break()
    {
        if(isDebugBuild)
        {
            UnityEngine.Debug.Break();
        }
    }

    public static void Log(object message)
    {
        if(isDebugBuild)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static void Log(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Log(message, context);
        }
    }

    public static void LogWarning(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }

    public static void LogWarning(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }

    public static void LogError(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static void LogError(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }

    public static void LogFormat(string format, params object[] message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogFormat(format, message);
        }
    }

    public static void LogErrorFormat(string format, params object[] message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogErrorFormat(format, message);
        }
    }

    public static void LogException(System.Exception e)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    public static void LogException(System.Exception e, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogException(e, context);
        }
    }

    /// <summary>
    /// Creates the lap table lazily and clears old laps, so each measurement starts empty.
    /// </summary>
    public static void TimeStart()
    {
        if(null == dicLapTime)
        {
            dicLapTime = new Dictionary<string, float>();
        }

        dicLapTime.Clear();
        fStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Before any TimeStart, this returns 0 and records nothing.
    /// </summary>
    public static float TimeLap(string sKey = "")
    {
        if (null == dicLapTime)
        {
            return 0.0f;
        }

        float fNow = Time.realtimeSinceStartup;
        // Laps are measured from TimeStart, not from the previous lap.
        float fLap = fNow - fStartTime;
        // Empty or already used keys are replaced by the current lap count. For example,
        // TimeLap(), TimeLap("load"), TimeLap("load") store keys "0", "load" and "2".
        if(string.IsNullOrEmpty(sKey) ||dicLapTime.ContainsKey(sKey))
        {
            sKey = dicLapTime.Count.ToString();
        }
        dicLapTime.Add(sKey, fLap);

        return fLap;
    }

    public static string EndTime_ToString()
    {
        string sResult = "";

        if (null != dicLapTime && 0 < dicLapTime.Count)
        {
            int nLapCount = 0;
            float fOffset = 0.0f;
            foreach(string sKey in dicLapTime.Keys)
            {
                nLapCount++;
                if(0.0f == fOffset)
                {
                    sResult += string.Format("Lap[{0}] : {1}( - )【{2}】\n", nLapCount, dicLapTime[sKey], sKey);
                }
                else
                {
                    sResult += string.Format("Lap[{0}] : {1}( {2} )【{3}】\n", nLapCount, dicLapTime[sKey], dicLapTime[sKey] - fOffset, sKey);
                }
                fOffset = dicLapTime[sKey];
            }
        }

        // Returns the total time since TimeStart and the number of recorded laps.
        sResult = string.Format("EndTime : {0}【LapCount:{1}】", Time.realtimeSinceStartup - fStartTime, null != dicLapTime ? dicLapTime.Count : 0);
        return sResult;
    }

    public static string EndTime_ToString_InLaptime()
    {
        string sResult = "";

        if (null != dicLapTime && 0 < dicLapTime.Count)
        {
            int nLapCount = 0;
            float fOffset = 0.0f;
            foreach (string sKey in dicLapTime.Keys)
            {
                nLapCount++;
                // A zero offset marks the first lap, printed with "-". Later laps also show the
                // gap since the previous lap, so laps at 0.5 and 1.2 print gaps "-" and 0.7.
                if (0.0f == fOffset)
                {
                    sResult += string.Format("Lap[{0}] : {1}( - )【{2}】\n", nLapCount, dicLapTime[sKey], sKey);
                }
                else
                {
                    sResult += string.Format("Lap[{0}] : {1}( {2} )【{3}】\n", nLapCount, dicLapTime[sKey], dicLapTime[sKey] - fOffset, sKey);
                }
                fOffset = dicLapTime[sKey];
            }
        }

        // The total is measured now, so it includes time after the last lap.
        sResult += "EndTime : " + (Time.realtimeSinceStartup - fStartTime).ToString();
        return sResult;
    }
}
