/*
 * Static helpers for a Unity game: filling a shared vector, random checks and weighted random
 * picks, recursive actions over a GameObject hierarchy, sine-based easing tables and an
 * hours:minutes:seconds formatter. The methods do not depend on one another.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RTLTMPro;

public class GS_Utility {
    public static Vector3 vecBuf;
    /// <summary>
    /// Degrees-to-radians factor, since GetBrake and GetAccel build their angles in degrees.
    /// </summary>
    private const float RADIAN = 0.017452778f;
    public GS_Utility() {
        vecBuf = new Vector3();
    }
    ~GS_Utility() {
    }

    /// <summary>
    /// Vector3 is a struct, so callers receive a copy and later calls do not change values already
    /// returned.
    /// </summary>
    public static Vector3 setVector(float x , float y , float z = 0f) {
        vecBuf.x = x;
        vecBuf.y = y;
        vecBuf.z = z;
        return vecBuf;
    }
    public static bool checkprobability(float fValue) {
        return UnityEngine.Random.value <= fValue;
    }
    /// <summary>
    /// Weighted pick over cumulative sums: weights {1,3} give a total of 4, and a seed of 2.5
    /// passes 1 and falls below 4, returning 1. An empty or all-zero array returns 0.
    /// </summary>
    public static int winningProbability(float[] fValue) {
        float fMax = 0f;
        for (int i = 0; i < fValue.Length; i++) {
            fMax += fValue[i];
        }
        float fSeed = UnityEngine.Random.Range( 0f , fMax);
        float fTmp = 0f;
        for (int i = 0; i < fValue.Length; i++) {
            fTmp += fValue[i];
            if (fSeed < fTmp) {
                return i;
            }
        }
        return 0;
    }
	
	/// <summary>
    /// ゲームオブジェクトにアクションを適応する
    /// アクション記述     GS_Utility.actAllGameObject(this.gameObject, go=>false, true);
    /// </summary>
    /// <param name="go">ゲームオブジェクト</param>
    /// <param name="act">動作関数</param>
    /// <param name="bChild">子GameObjectも動作対象にするか</param>
	public static void actAllGameObject(GameObject go , Func<GameObject , bool> act , bool bChild) {
        if( null == go) {
            return;
        }
        // A false result from act also skips all of this object's children.
        if(!act(go) ) {
            return;
        }
        if ( !bChild){
            return;
        }
        // This returns go's own Transform, and enumerating it visits the direct children;
        // recursion reaches deeper levels.
        foreach ( var obj in go.GetComponentInChildren<Transform>()) {
            actAllGameObject(((Transform)obj).gameObject, act, bChild);
        }
    }

    /// <summary>
    /// ゲームオブジェクトにアクションを適応する
    /// アクション記述     GS_Utility.actAllGameObject(this.gameObject, go => { ... }, true);
    /// </summary>
    /// <param name="go">ゲームオブジェクト</param>
    /// <param name="act">動作関数</param>
    /// <param name="bChild">子GameObjectも動作対象にするか</param>
    public static void actAllGameObject(GameObject go, Action<GameObject> act, bool bChild) {
        if (null == go) {
            return;
        }
        act(go);
        if (!bChild) {
            return;
        }
        foreach (var obj in go.GetComponentInChildren<Transform>()) {
            actAllGameObject(((Transform)obj).gameObject, act, bChild);
        }
    }

 
    // 加速(accel)、減速(brake)のモーション生成（等加速度直線運動を元にsin関数を使用）  
    public static float[] GetBrake(uint frame, float distance) {
        // The angle steps from 0 toward, but never reaching, 90 degrees. For frame 3 the angles
        // are 0, 30 and 60, giving 0, 0.5 and about 0.866 times distance.
        float flickTime = 90f / frame;
        float[] brake = new float[frame];
        for (uint i = 0; i >= 0 && i < frame; i++) {
            brake[i] = Mathf.Sin(i * flickTime * RADIAN) * distance;
        }
        return brake;
    }

    public static float[] GetAccel(uint frame, float distance) {
        float flickTime = 90f / frame;
        float[] accel = new float[frame];
        for (uint i = 0; i >= 0 && i < frame; i++) {
            // This equals 1 - cos(angle), so motion starts slowly. For frame 3 it gives 0, about
            // 0.134 and 0.5 times distance.
            accel[i] = (1 - Mathf.Sin((i * flickTime + 90) * RADIAN)) * distance;
        }
        return accel;
    }

        public static string formatTime(float totalSec) {
        // Fractions are truncated, so 3725.9 seconds formats as 01:02:05.
        int iH = (int)totalSec / 3600;
        int iM = (int)totalSec % 3600 / 60;
        int iS = (int)totalSec % 60;
        return String.Format("{0:00}:{1:00}:{2:00}", iH, iM, iS);
    }
}
