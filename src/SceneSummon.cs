/// <summary>
/// SceneSummon use control scene "SceneSummon".
/// Create model and scene for summon monster.
/// </summary>
using UnityEngine;

using LitJson;

/// <summary>
/// Summon scene controller, driven by m_nState in Update. State 0 handles tier buttons and list
/// dragging, 1 waits for the async stone prefab load, 201 plays the summon animation until a tap
/// skips it, and 202 shows the results. Draw requests go through CallService and come back in
/// CBSummon.
/// </summary>
public class SceneSummon : MonoBehaviour
{
    /// <summary>
    /// Count passed to the result UI. OnBtClick sets it to 1 or 10; legendary and free draws set
    /// it to 1.
    /// </summary>
    int m_nNumSummon = 1;

    private SummonBt m_SummonBtn, m_SummonBtn10X;
    private SummonStoneBt[] m_SummonStoneBtn;
    private SummonStage m_stage;
    private SummonStone m_summonStone;
    private SummonUI m_summonUI;
    private SummonResultUI m_summonResultUI;


    /// <summary>
    /// Pending Resources.LoadAsync request for the selected stone prefab. Update polls it only
    /// while m_nState is 1.
    /// </summary>
    private ResourceRequest m_rQ;
    private int m_nState;
    private int m_nSubState;


    /// <summary>
    /// Pose of the placeholder summonStone, captured in Start before that object is destroyed. Each
    /// loaded stone prefab is instantiated at this pose.
    /// </summary>
    private Vector3 vSummonStonePos;
    private Quaternion vSummonStoneRot;


    /// <summary>
    /// Index of the stone button pressed in drag state 1, or -1 before any press.
    /// </summary>
    private int nCurrentBtSel = -1;

    private JsonData m_jsDat;
    SummonTier[] m_summonTier;
    private GameObject m_buttonStoneGroup;
    private Camera m_uiCam;


    /// <summary>
    /// vOldMouse is the last pointer position used for press detection and drag deltas. nDragState
    /// is 0 while waiting for a press, 1 while a press may still be a tap, and 2 while dragging the
    /// stone list.
    /// </summary>
    Vector2 vOldMouse;
    int nDragState;

    ButtonSummonLegendrary m_btLegenDrary;
    ButtonSummonFreeDraw m_btFreeDraw;
    void Start()
    {
        if (!ABLoader.IsReady()) return;

        m_SummonStoneBtn = new SummonStoneBt[6];

        m_SummonBtn = transform.Find("SummonUI/Button Summon/bt_summon").GetComponent<SummonBt>();
        m_SummonBtn10X = transform.Find("SummonUI/Button Summon/bt_summon_10").GetComponent<SummonBt>();
        m_summonUI = transform.Find("SummonUI").GetComponent<SummonUI>();
        m_summonResultUI = transform.Find("SummonResultUI").GetComponent<SummonResultUI>();
        
        m_btLegenDrary = transform.Find("SummonUI/summon_legendrary/bt_summon_legendrary").GetComponent<ButtonSummonLegendrary>();
        m_btLegenDrary.m_acOnSummon = OnSummonLegendrary;
        
        m_btFreeDraw = transform.Find("SummonUI/summon_freedraw/bt_summon_freedraw").GetComponent<ButtonSummonFreeDraw>();
        m_btFreeDraw.SetMouseUpCallback(OnSummonFreeDraw);
        
        m_summonResultUI.Hide();


        m_uiCam = GameObject.Find("UI_Camera").GetComponent<Camera>();
        m_buttonStoneGroup = transform.Find("SummonUI/Button Stone").gameObject;

        // Set group data for summon stone tier
        m_summonTier = GamePlay.data.Player.SUMMONTIER;
        // Exactly six buttons, bt_stone_1 to bt_stone_6, are bound to the matching SUMMONTIER
        // entries, so that array needs at least six entries.
        for (int i = 0; i < 6; i++)
        {
            m_SummonStoneBtn[i] = m_buttonStoneGroup.transform.Find("bt_stone_" + (i + 1)).GetComponent<SummonStoneBt>();
            m_SummonStoneBtn[i].SetTier(m_summonTier[i]);
        }


        m_stage = transform.Find("summonStage").GetComponent<SummonStage>();
        m_stage.m_pScene = this;


        vSummonStonePos = transform.Find("summonStone").transform.position;
        vSummonStoneRot = transform.Find("summonStone").transform.rotation;
        // Only the placeholder's transform is kept. The prefab loaded for the chosen tier takes
        // its place.
        Destroy(transform.Find("summonStone").gameObject);


        StoryRuntime.Get().RunStory();

        SceneManage.m_bMainSceneInit = true;
        SceneManage.PlayBGMusic("prepareMenu_final");

        m_SummonBtn.GetComponent<HudInput>().SetMouseUpCallback(OnBtClick);
        m_SummonBtn10X.GetComponent<HudInput>().SetMouseUpCallback(OnBtClick);

        m_summonResultUI.m_acOnChangeCharSelect = OnChangeCharSelected;


        // m_nCurrentStone is static, so a tier chosen on an earlier visit survives a scene reload.
        // Its buttons are set up and its stone is loaded again straight away in state 1.
        if (m_nCurrentStone > -1) {
            m_nState = 1;
            m_rQ = null;

            m_SummonBtn.SetTier(m_summonTier[m_nCurrentStone], 1);
            m_SummonBtn10X.SetTier(m_summonTier[m_nCurrentStone], 10);

            LoadSummonStone(m_nCurrentStone);
        }

        m_summonResultUI.m_summonStage = m_stage;
    }

    /// <summary>
    /// Separates taps from drags on the stone list. A press records the button and the pointer.
    /// Releasing without moving more than 5 pixels vertically selects that tier, unless the story
    /// locks it, and starts loading its stone. Moving further disables the buttons and scrolls the
    /// group instead.
    /// </summary>
    private void ProcessStoneButton() {
        if (nDragState == 0) { // wait for select
            for (int i = 0; i < 6; i++) {
                // Buttons are re-enabled each time state 0 runs, which undoes the disable applied
                // when a drag starts.
                m_SummonStoneBtn[i].GetComponent<HudInput>().m_bEnable = true;
                if (m_SummonStoneBtn[i].GetComponent<HudInput>().Down) {
                    vOldMouse = Input.mousePosition;
                    nDragState = 1;

                    nCurrentBtSel = i;
                    break;
                }
            }

        } else if (nDragState == 1) {
            if (!GameUtil.IsTouchDown()) {

                // A story lock on this button's name cancels the selection, but the drag state is
                // still reset below.
                if (!StoryRuntime.Get().IsLock("bt_stone_" + (nCurrentBtSel + 1))) {
                    StorySystem.SendGameMessage("bt_stone_" + (nCurrentBtSel + 1));
                    m_nCurrentStone = nCurrentBtSel;
                    m_nState = 1;
                    m_rQ = null;

                    m_SummonBtn.SetTier(m_summonTier[m_nCurrentStone], 1);
                    m_SummonBtn10X.SetTier(m_summonTier[m_nCurrentStone], 10);

                    LoadSummonStone(m_nCurrentStone);
                }

                nDragState = 0;
            } else {
                // Example: a press at y=300 with the pointer now at y=306 gives 6 > 5, so the
                // press becomes a drag and no tier is selected on release.
                if (Mathf.Abs(Input.mousePosition.y - vOldMouse.y) > 5) {
                    for (int i = 0; i < 6; i++) {
                        m_SummonStoneBtn[i].GetComponent<HudInput>().m_bEnable = false;
                    }

                    vOldMouse = Input.mousePosition;
                    nDragState = 2;
                }
            }
        } else if (nDragState == 2) {
            if (!GameUtil.IsTouchDown()) {
                nDragState = 0;
                return;
            }

            if (!StoryRuntime.Get().IsLockMode()) {
                // The delta is taken in UI camera world units so the list follows the pointer.
                // Example: a group at y=2.4 moved by +0.3 would reach 2.7, and the clamp below
                // holds it at 2.5 within the range -0.74 to 2.5.
                Vector2 vDiff = m_uiCam.ScreenToWorldPoint(Input.mousePosition) - m_uiCam.ScreenToWorldPoint(vOldMouse);

                Vector3 vNow = m_buttonStoneGroup.transform.position;
                vNow.y += vDiff.y;

                if (vNow.y > 2.5f)
                    vNow.y = 2.5f;

                if (vNow.y < -0.74f)
                    vNow.y = -0.74f;
                m_buttonStoneGroup.transform.position = vNow;
                vOldMouse = Input.mousePosition;
            }
        }
    }

    /// <summary>
    /// Ignored while a service call is loading. Otherwise it passes "legen" and 1 to Summon,
    /// against 0 for single, 2 for free and 3 for ten-fold draws.
    /// </summary>
    private void OnSummonLegendrary(){
        if (CallService.Use(this).IsLoading())
            return;

        // Unity treats a destroyed component as equal to null. After this, the single and ten-fold
        // buttons are ignored until a stone is loaded again.
        if (m_summonStone != null)
            Destroy(m_summonStone.gameObject);

        StorySystem.SendGameMessage("summon");
        StorySystem.SendGameMessage("summon legend");

        m_nNumSummon = 1;
        CallService.Use(this).Summon(CBSummon, "legen", 1);
    }
    
    private void OnSummonFreeDraw (GameObject go) {
        // The free-draw availability check comes before the loading check, so an unavailable free
        // draw is ignored without any message.
        if (!m_btFreeDraw.IS_CAN_FREE) return;
        if (CallService.Use(this).IsLoading())
            return;

        if (m_summonStone != null)
            Destroy(m_summonStone.gameObject);

        StorySystem.SendGameMessage("summon");
        StorySystem.SendGameMessage("summon free");

        m_nNumSummon = 1;
        CallService.Use(this).Summon(CBSummon, "free", 2);
    }
    
    /// <summary>
    /// OnBtClick is a call back when push button normal or button x10 summon
    /// </summary>
    /// <param name="go">push button summon</param>
    private void OnBtClick(GameObject go)
    {
        // Both buttons share this callback, so the sender decides the request. bt_summon asks for
        // one draw with 0, and bt_summon_10 asks for ten with 3, each using the SUMMON_ID of the
        // selected stone button.
        if(go == m_SummonBtn.gameObject)
        {
            if (StoryRuntime.Get().IsLock("bt_summon"))
                return;

            // No loaded stone means either no tier is chosen or its load is still pending, so
            // there is nothing to summon from.
            if (m_summonStone == null)
                return;

            if (CallService.Use(this).IsLoading())
                return;

            // Set before the request so that ShowSummonedResult later shows this many results.
            m_nNumSummon = 1;


            StorySystem.SendGameMessage("summon");
            CallService.Use(this).Summon(CBSummon, m_SummonStoneBtn[m_nCurrentStone].SUMMON_ID, 0);
        }
        else if (go == m_SummonBtn10X.gameObject)
        {
            if (StoryRuntime.Get().IsLock("bt_summon_10"))
                return;

            if (m_summonStone == null)
                return;

            if (CallService.Use(this).IsLoading())
                return;

            m_nNumSummon = 10;

            StorySystem.SendGameMessage("summon 10");
            CallService.Use(this).Summon(CBSummon, m_SummonStoneBtn[m_nCurrentStone].SUMMON_ID, 3);
        }
    }

    void Update()
    {
        if (!ABLoader.IsReady())
            return;

        if (!SceneManage.IsReady()) return;

        if (m_nState == 0)
        {
            ProcessStoneButton();            
        }
        else if(m_nState==1)
        {
            // The loaded stone is placed at the saved placeholder pose, and state 0 makes the
            // stone list respond again.
            if (m_rQ.isDone)
            {
                GameObject obj = (GameObject)Instantiate(m_rQ.asset, vSummonStonePos, vSummonStoneRot);
                
                m_summonStone = obj.GetComponent<SummonStone>();
                m_nState = 0;

            }
        }
        else if (m_nState == 201)
        {
            // A tap leaves state 201 only when m_stage.Skip() returns true. The stone is then
            // hidden, the summon sound is swapped for fireworks and the looping track starts.
            if (Input.GetMouseButtonDown(0))
             {
                if (m_stage.Skip())
                {
                    if (m_summonStone != null)
                        m_summonStone.gameObject.SetActive(false);
                    m_nState = 202;
                    SceneManage.StopSound("sfx_summon");
                    SceneManage.PlaySound("firework",false);
                    SceneManage.PlayBGMusic("summon_evo_fusion_final_loop");
                }                
            }

            // Once the one-shot track started in CBSummon stops, the loop starts and Invoke plays
            // a firework sound 5 seconds later.
            if (!SceneManage.IsMusicPlay())
            {
                Invoke("PlayFirework", 5);
                SceneManage.PlayBGMusic("summon_evo_fusion_final_loop");
            }
        }

        // HudInput state of the stone buttons is cleared at the end of each frame, after the state
        // logic has read it.
        for (int i = 0; i < 6; i++)
            m_SummonStoneBtn[i].GetComponent<HudInput>().ClearBtn();

        StoryRuntime.Get().Update();
    }
    
    private void PlayFirework()
    {
        SceneManage.PlaySound("firework");
    }

    /// <summary>
    /// CBSummon is a callback when call Summon in CallService. 
    /// It use for update game data and clear main state m_nState to 0.
    /// If the summon succeeded do summon state m_nState = 201
    /// </summary>
    /// <param name="access">true if the server call succeeded</param>
    /// <param name="result">character data sent from CallService.use.Summon</param>
    private void CBSummon(bool access, string result)
    {
        print("Callback Summon");
        if (access)
        {
            JsonReader reader = new JsonReader(result);
            JsonData d = JsonMapper.ToObject(reader);

            // Only status "1" counts as success. The save is updated from "data", the stage and
            // stone animations start, and state becomes 201. Any other status returns to state 0
            // without a message.
            if (d["status"].ToString() == "1")
            {
                JsonData DatTmp = d["data"];

                GamePlay.data.UpdateGameSave(DatTmp); //update saveFile

                m_stage.PlaySummon();

                if (m_summonStone != null)
                {
                    m_summonStone.PlaySummon();
                }

                m_summonUI.Hide();
                SceneManage.PlaySound("sfx_summon");
                SceneManage.PlayBGMusic("summon_evo_fusion_final", false);
                m_nState = 201;
            }
            else
            {
                m_nState = 0;
            }
        }
        else
        {
            // A failed server call only shows an error box and leaves m_nState as it was.
            GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
        }
    }

    private void CBCloseMSGBox()
    {
        m_nState = 0;
    }

    /// <summary>
    /// Destroys any current stone and starts an async load of the tier's prefab path. Update
    /// instantiates the prefab once m_rQ is done, so callers also set m_nState to 1.
    /// </summary>
    private void LoadSummonStone(int id)
    {
        if (m_summonStone != null)
            Destroy(m_summonStone.gameObject);

        m_rQ = Resources.LoadAsync(m_summonTier[id].StoneUse);
    }

    /// <summary>
    /// Called when the summon animation finishes,
    /// shows the result UI with the number of summoned characters
    /// </summary>
    internal void ShowSummonedResult()
    {
        m_nState = 202;
        StorySystem.SendGameMessage("summon_result");
        m_summonResultUI.Show(m_nNumSummon);
    }

    private void OnChangeCharSelected(CharacterSlot cSlot)
    {
        // Loads the character picked in the result UI onto the stage.
        m_stage.LoadModel(cSlot, false);
    }

    /// <summary>
    /// -1 means no tier has been chosen. The field is static, so it outlives this scene instance.
    /// </summary>
    internal static int m_nCurrentStone = -1;
}

/// <summary>
/// summonTier is group data from SUMMONTIER collect into class
/// </summary>
public class SummonTier
{
    string strDesc;
    string strStoneUse;
    string strName;
    string strSummonId;
    int m_nMoneyUse;
    int m_nDiamondUse;
    int m_nSocialPointUse;
    int m_tier;
    int m_nNum;

    /// <summary>
    /// Builds a tier from one SUMMONTIER entry. Numeric fields must parse as integers, or int.Parse
    /// throws. nTier is zero-based and stored one-based, so index 0 gives Tier 1.
    /// </summary>
    public SummonTier(JsonData jsDat, int nTier)
    {
        strName = jsDat["name"].ToString();
        strSummonId = jsDat["summon_id"].ToString();
        // Resource path later given to Resources.LoadAsync. For example, a prefab value "stoneA"
        // becomes "UI/SummonItem/stoneA".
        strStoneUse = "UI/SummonItem/" + jsDat["prefabs"].ToString();

        strDesc = jsDat["description"].ToString();
        
        m_nNum = int.Parse(jsDat["have_got"].ToString());
        m_nMoneyUse = int.Parse(jsDat["money_used"].ToString());
        // The key is read as "diamond_uesd", so the data must use that exact spelling.
        m_nDiamondUse = int.Parse(jsDat["diamond_uesd"].ToString());
        m_nSocialPointUse = int.Parse(jsDat["social_used"].ToString());

        m_tier = nTier + 1;
    }

    public string StoneUse { get { return strStoneUse; } }
    public string Desc { get { return strDesc; } }
    public int Money { get { return m_nMoneyUse; } }
    public int Diamond { get { return m_nDiamondUse; } }
    public int Social { get { return m_nSocialPointUse; } }
    public int Tier { get { return m_tier; } }
    public int NumStone { get { return m_nNum; } }

    public string ItemName { get { return strName; } }
    public string SummonId { get { return strSummonId; } }
}
