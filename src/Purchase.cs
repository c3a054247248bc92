using System.Collections;
using EasyMobile;
using LitJson;
using UnityEngine;

/// <summary>
/// Buying: diamond packs (the Resources "inapp_product") through the store's billing, one at a
/// time, granted by the server's PurchaseDiamond once the store reports them paid; gold offers
/// through the server's BuyGold. A failed purchase or reply shows its message.
/// </summary>
public class Purchase
{
	static InAppProduct[] s_arrProduct;
	static bool s_bWorking;

	public static InAppProduct[] m_arrProduct
	{
		get
		{
			if (s_arrProduct == null)
			{
				JsonData js = GameUtil.GetJsonFromFileResources("inapp_product");
				s_arrProduct = new InAppProduct[js.Count];
				for (int i = 0; i < js.Count; i++)
					s_arrProduct[i] = new InAppProduct(js[i]);
			}
			return s_arrProduct;
		}
	}

	public static int GetNumDiamondProduct()
	{
		return m_arrProduct.Length;
	}

	public static bool IsPurchaseWorking()
	{
		return s_bWorking;
	}

	public static void PurchaseItem(string strProduct)
	{
		if (s_bWorking)
			return;
		s_bWorking = true;
		InAppPurchasing.PurchaseCompleted -= OnPurchaseCompleted;
		InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
		InAppPurchasing.PurchaseCompleted += OnPurchaseCompleted;
		InAppPurchasing.PurchaseFailed += OnPurchaseFailed;
		InAppPurchasing.Purchase(strProduct);
	}

	static void OnPurchaseCompleted(IAPProduct product)
	{
		CallService.Use(null).PurchaseDiamond(CBReply, product.Name);
	}

	static void OnPurchaseFailed(IAPProduct product)
	{
		s_bWorking = false;
		GameUtil.ShowMessageBox(GameUtil.TEXT("purchase_fail_header"), GameUtil.TEXT("purchase_fail_desc"));
	}

	public static void OnBuyGold(string strShopId)
	{
		if (s_bWorking)
			return;
		s_bWorking = true;
		CallService.Use(null).BuyGold(CBReply, strShopId);
	}

	static void CBReply(bool bAccess, string result)
	{
		s_bWorking = false;
		if (!bAccess)
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"));
			return;
		}
		JsonData jsData = JsonMapper.ToObject(result);
		if (jsData["status"].ToString() != "1")
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), jsData["message"].ToString());
			return;
		}
		GamePlay.data.UpdateGameSave(jsData["data"], true);
	}

	/// <summary>
	/// Opens the shop on its diamond packs, over the current scene.
	/// </summary>
	public static void ShowPurchaseDiamond()
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("UI/shop/ShopBuyList"));
		GameUtil.CorutineUse().StartCoroutine(ShowDiamondList(go.GetComponent<ShopBuyList>()));
	}

	static IEnumerator ShowDiamondList(ShopBuyList shop)
	{
		yield return null;
		shop.UpdateItemSlot((int)GameConst.TYPE_ITEM.INAPP, true);
	}
}
