using LitJson;

/// <summary>
/// The double-diamond offer from the save's "double_diamond": one flag per diamond pack, in the
/// packs' order; the offer is on while any pack has it.
/// </summary>
public class DoubleDiamondData
{
	public static bool[] m_arrDoubleDiamondInfo
	{
		get
		{
			bool[] arr = new bool[Purchase.GetNumDiamondProduct()];
			JsonData js = GameUtil.JsonDataContainsKey(GamePlay.data.SaveData, "double_diamond") ? GamePlay.data.SaveData["double_diamond"] : null;
			for (int i = 0; js != null && i < arr.Length && i < js.Count; i++)
				arr[i] = (bool)js[i];
			return arr;
		}
	}

	public static bool m_bDoubleDiamondActive
	{
		get { return System.Array.IndexOf(m_arrDoubleDiamondInfo, true) >= 0; }
	}
}
