/*
 * Runs the opening splash. Start resets language, resolution, the service handle, cached avatar
 * files and game data, then hides the language picker. Update waits in the WAIT state until a
 * mouse release or until the splash animation is nearly finished, then moves to TOMENU once. If
 * PlayerPrefs has no "notfirst" key, the picker is shown and OnGo saves the chosen language under
 * that key before continuing. Otherwise ToNextScene restores the stored language and fades to
 * SceneTitle. Test shortcuts clear the stored keys, or jump to SceneAccount when s_bTest is set.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;

/// <summary>
/// Scene splash show every first time run game. show logo...
/// </summary>
public class SceneSplash : MonoBehaviour
{

    /// <summary>
    /// State values are kept in the int m_nState by casting. Update only acts on WAIT, so TOMENU
    /// simply stops any further checks.
    /// </summary>
    enum SPLASH_STATE { WAIT, TOMENU }

    private float m_TimeShowLogo = 1.0f;
    private float m_SpeedFade = 1.8f;
    private Vector3 vPosTarget = Vector3.zero;

    private int m_nState;
    float m_fTime;

    private Animator m_anim;

    //if true, can skip splash scene by press key F
    internal static bool s_bTest = false;

    private GameObject m_SelectLang;
    private Toggle m_tgThai, m_tgEnglish;

    /// <summary>
    /// This function is called when instance created and scene initialized.
    /// First time run, set cuurent language to thai.
    /// If you testing some update about language you shoud delete key notfirst in PlayerPref
    /// </summary>
	private void Start()
    {
        // Set default language
        GameUtil.SetDefaultLang();

        //Set default resolution
        GameOption.ResetResolution();

        //Reset CallService
        CallService.Use(null);

        m_nState = (int)SPLASH_STATE.WAIT;
        Application.targetFrameRate = 60;

        m_anim = GameObject.Find("splash").GetComponent<Animator>();

        m_SelectLang = GameObject.Find("selectLang").gameObject;
        m_tgThai = GameObject.Find("selectLang/toggle_thai").GetComponent<Toggle>();
        m_tgEnglish = GameObject.Find("selectLang/toggle_english").GetComponent<Toggle>();
        s_bTest = false;
        // The picker stays hidden until the splash ends, and Update shows it again only when the
        // notfirst key is missing.
        m_SelectLang.SetActive(false);


        GameUtil.DeleteFolder("avatar_cached", true);

        GamePlay.ResetData();
    }
    /// <summary>
    /// This function is called every frame if the MonoBehaviour is enabled.
    /// In wait state, a mouse release or the end of the splash animation
    /// shows the language selection on first run, otherwise jumps to title
    /// </summary>
    private void Update()
    {
        /*touch 4-fingers for test*/
        if (Input.touchCount == 4 || Input.GetKeyUp(KeyCode.K))
        {
            // Clearing notfirst makes the next splash treat the device as a first run and show the
            // language picker again.
            PlayerPrefs.DeleteKey("publisher_ref");
            PlayerPrefs.DeleteKey("notfirst");
        }

        // Every branch below sets TOMENU, so the scene change or the picker display happens at
        // most once per splash.
        if (m_nState == (int)SPLASH_STATE.WAIT)
        {
            if (Input.GetKeyUp(KeyCode.F) && s_bTest)
            {
                m_nState = (int)SPLASH_STATE.TOMENU;
                SceneManage.SetNextSceneNameFade("SceneAccount");
            }
            /*touch 2-fingers for test*/
            else if (Input.touchCount > 1 && s_bTest) {
                m_nState = (int)SPLASH_STATE.TOMENU;
                SceneManage.SetNextSceneNameFade("SceneAccount");
            } else if (Input.GetMouseButtonUp(0))
            {
                m_nState = (int)SPLASH_STATE.TOMENU;
                // Check if first time played on device ? Language selection : Title 
                if (!PlayerPrefs.HasKey("notfirst")) // first -> Language selection
                    m_SelectLang.SetActive(true);
                else // else -> Title
                    ToNextScene();
            }
            else if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.98f)
            {
                m_nState = (int)SPLASH_STATE.TOMENU;
                if (!PlayerPrefs.HasKey("notfirst")) // first -> Language selection
                    m_SelectLang.SetActive(true);
                else // else -> Title
                    ToNextScene();
            }
        }
    }

    /// <summary>
    /// The value stored under notfirst doubles as the language index. The key's presence marks a
    /// returning player, and its value restores that player's language.
    /// </summary>
    private void ToNextScene() {
        // get local language
        int nLang = PlayerPrefs.GetInt("notfirst");

        // Set options language
        OptionSetting.SetLanguage(nLang);

        //To title scene
        SceneManage.SetNextSceneNameFade("SceneTitle");
        m_nState = (int)SPLASH_STATE.TOMENU;
    }

    /// <summary>
    /// Thai maps to language 1 and English to 0. If neither toggle is on, the current language is
    /// kept and saved. If both are on, English wins because it is checked last.
    /// </summary>
    public void OnGo()
    {
        if (m_tgThai.isOn)
        {   
            OptionSetting.SetLanguage(1);
        }

        if (m_tgEnglish.isOn)
        {
            OptionSetting.SetLanguage(0);
        }

        // Saving the current language, not a fixed flag, lets ToNextScene restore it on later
        // runs.
        PlayerPrefs.SetInt("notfirst",OptionSetting.GetCurLanguage()); //Remeber selected lanugage
        ToNextScene();
    }
}
