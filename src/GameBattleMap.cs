/*
 * Applies the map's fog and ambient settings to Unity's global RenderSettings, and fades a camera
 * dim value toward a target each frame. Start applies the fog, then removes this component if no
 * object named ShaderUse exists. DisableMap, EnableMap, DimColor and UnDimColor only set a target
 * and start the fade. Update then steps toward that target and passes each value to m_gCam, which
 * has to be assigned before any fade begins.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GameBattleMap : MonoBehaviour
{
    int m_bFadeState = 0;
    public bool m_bFog;
    public Color m_clFog = Color.white ;
    public Color m_clAmbient = Color.white;
    public float m_fFogDencity = 0.02f;
    public FogMode m_fMode = FogMode.ExponentialSquared;
    Renderer[] fbxRenderers;
    Animator m_mapAnimator;
    internal GameCamera m_gCam;

    Color m_clTarget;
    Color m_clUse;
    float m_fColor;
    float m_fColorTarget;
    float m_fAlpha = 1;

    public GameBattleMap()
    {
    }

    void Awake()
    {
    }

    void Start()
    {
        // Fog is applied before the check below, so it stays in effect even when the component
        // removes itself.
        ShowFog(true);

        if (GameObject.Find("ShaderUse") == null)
        {
            Destroy(this);
            return;
        }

        m_clTarget = Color.white;
        m_clUse = m_clTarget;
        m_mapAnimator = GetComponent<Animator>();
    }

    internal void ShowFog(bool bTrue)
    {
        if (bTrue)
        {
            RenderSettings.fog = m_bFog;
            RenderSettings.fogColor = m_clFog;
            RenderSettings.fogDensity = m_fFogDencity;
            RenderSettings.fogMode = m_fMode;
        }
        else
        {
            // Only fog is turned off; ambient light is set in both cases.
            RenderSettings.fog = false;
        }
        RenderSettings.ambientLight = m_clAmbient;
    }

    void Update()
    {
        if (m_bFadeState == 1)
        {
            if (m_fColor == m_fColorTarget)
            {
                m_bFadeState = 0;
            }
            else
            {
                // Steps toward the target until the two are equal, then the fade stops; state 2 is
                // handled the same way.
                GameUtil.MoveToLimitForTiny(ref m_fColor, m_fColorTarget, 2f, 0.02f);
            }
            m_gCam.SetDimColor(m_fColor);
        }
        else if (m_bFadeState == 2)
        {
            if (m_fColor == m_fColorTarget)
            {
                m_bFadeState = 0;
            }
            else
            {
                GameUtil.MoveToLimitForTiny(ref m_fColor, m_fColorTarget, 2f, 0.02f);
            }
            m_gCam.SetDimColor(m_fColor);
        }
    }


    IEnumerator updateTheFog()
    {
        while(true)
        {
            yield return new WaitForSeconds(3.0f);
            RenderSettings.fogDensity += 0.01f;
        }
    }

    public void DisableMap() // = slow
    {
        m_fColorTarget = 1f;
        m_bFadeState = 1;
    }

    public void EnableMap() //= slow
    {
        m_fColorTarget = 0f;
        m_bFadeState = 1;
    }

    public void DimColor()
    {
        m_bFadeState = 1;
        m_fColorTarget = 0.7f;
    }

    public void UnDimColor()
    {
        m_bFadeState = 1;
        m_fColorTarget = 0;
    }
}
