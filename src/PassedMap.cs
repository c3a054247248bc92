/*
 * Holds one cleared map's id and its three scores, read from short JSON keys; GetScore picks the
 * score for a difficulty.
 */
using UnityEngine;
using LitJson;

public class PassedMap {

    private string m_strMapId = string.Empty;
    private int m_Score;
    private int m_ScoreHard;
    private int m_ScoreHell;

    public PassedMap(JsonData js) {
        m_strMapId = js["mid"].ToString();
        // Each score key must hold an integer string, or int.Parse throws.
        this.m_Score = int.Parse(js["s"].ToString());
        this.m_ScoreHard = int.Parse(js["sh"].ToString());
        this.m_ScoreHell = int.Parse(js["she"].ToString());
    }

    public string MAP_ID {
        get {
            return this.m_strMapId;
        }
    }

    /// <summary>
    /// 1 selects hard and 2 selects hell; any other value, including 0, returns the normal score.
    /// </summary>
    public int GetScore(int nId) {
        if (nId == 1) {
            return this.m_ScoreHard;
        }
        if (nId == 2) {
            return this.m_ScoreHell;
        }
        return this.m_Score;
    }
}
