/*
 * Fills a VIP row with a level's name and description. The row shows in the enable color at full
 * opacity once the player's VIPPOINT reaches that level's exp, and otherwise in the disable color
 * at 0.4.
 */
using UnityEngine;

public class VipListBar : GameListItem
{
    void Start()
    {       
    }

    void Update()
    {
    }
    public void SetData(VIPData vData)
    {
        TypogenicText tName = transform.Find("text_name").GetComponent<TypogenicText>();
        TypogenicText tDesc = transform.Find("text_desc").GetComponent<TypogenicText>();

        tName.Text = vData.Name;
        tDesc.Text = vData.Desc;

        int nHave = GamePlay.data.Player.VIPPOINT;

        // Points and exp compare as long values, so 300 points against exp 500 dims the row.
        if (nHave >= vData.Exp)
        {
            GameUtil.UpdateBtnSelected(transform.Find("bg").gameObject, GameUtil.colorEnable, false);
            GameUtil.UpdateBtnSelected(transform.Find("text_name").gameObject, (float)1);
            GameUtil.UpdateBtnSelected(transform.Find("text_desc").gameObject, (float)1);
        }
        else
        {
            GameUtil.UpdateBtnSelected(transform.Find("bg").gameObject, GameUtil.colorDisable, false);
            GameUtil.UpdateBtnSelected(transform.Find("text_name").gameObject, (float)0.4);
            GameUtil.UpdateBtnSelected(transform.Find("text_desc").gameObject, (float)0.4);
        }
    }
}
