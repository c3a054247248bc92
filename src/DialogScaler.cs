/*
 * Scales this object uniformly by a factor chosen from the screen aspect ratio that GameUtil
 * reports.
 */
using UnityEngine;

public class DialogScaler : MonoBehaviour
{
    public bool m_bScaleSinceStart = false;
    public float m_fSizeForRatio16_9 = 1.0f;
    public float m_fSizeForRatio4_3 = 0.9f;
    public float m_fSizeForRatio3_2 = 1.0f;
    private void Awake()
    {
        // With the flag off, no scaling happens until other code calls StartScale.
        if (m_bScaleSinceStart)
            StartScale();
    }

    public void StartScale()
    {
        // The 16:9 factor is applied first, so a ratio that matches none of the checks keeps it.
        // The checks run in the order 16:9, 4:3, 3:2, and the first match wins.
        this.transform.localScale = new Vector3(m_fSizeForRatio16_9, m_fSizeForRatio16_9, m_fSizeForRatio16_9);
        if (GameUtil.IsRatio16_9())
        {
        }
        else if (GameUtil.IsRatio4_3())
        {
            this.transform.localScale = new Vector3(m_fSizeForRatio4_3,m_fSizeForRatio4_3, m_fSizeForRatio4_3);
        }
        else if (GameUtil.IsRatio3_2())
        {
            this.transform.localScale = new Vector3(m_fSizeForRatio3_2,m_fSizeForRatio3_2, m_fSizeForRatio3_2);

        }
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
