using UnityEngine;

//------------------------------------
// 課金処理 (GoogleIAB)
//------------------------------------
public class AndroidBilling : MonoBehaviour
{
	// The store's product for each SHOPITEM, in SHOPITEM order, which is also the price offset of
	// ShopHandler.SetPriceString.
	static readonly string[]	m_strProductID	= {
		"potion_5",
		"potion_15",
		"potion_30",
		"sally_3",
		"slimebox_1",
		"slimebox_2",
		"powerstone",
	};

	private ShopHandler		ShopComponent;
	private bool			m_bBusy;
	private SHOPITEM		m_nBuyItem;

	//-------------------------------------------------------
	// 初期化: 価格取得と購入済み商品の復元
	//-------------------------------------------------------
	public void StartInitProcess(GameObject obj)
	{
		ShopComponent	= obj.GetComponent<ShopHandler>();

		m_bBusy			= true;
		ShopComponent.DispLoadIcon(true);

		GoogleIAB.init(OnInit);
	}

	private void OnInit(bool bSuccess)
	{
		if(!bSuccess)
		{
			EndProcess();
			ShopComponent.DispInitFail();
			return;
		}

		GoogleIAB.queryPrices(m_strProductID, OnQueryPrices);
	}

	private void OnQueryPrices(bool bSuccess, string[] strPrice)
	{
		if(!bSuccess)
		{
			EndProcess();
			ShopComponent.DispInitFail();
			return;
		}

		for(int i = 0; i < strPrice.Length; i++)
		{
			// A product the store does not list keeps the price shown before.
			if(strPrice[i] != null)
			{
				ShopComponent.SetPriceString(i, strPrice[i]);
			}
		}

		GoogleIAB.queryPurchases(OnQueryPurchases);
	}

	private void OnQueryPurchases(bool bSuccess, string[] strOwned)
	{
		EndProcess();

		if(!bSuccess)
		{
			ShopComponent.DispRestoreFail();
			return;
		}

		// Only the one-time products stay owned at the store; RestoreItem ignores any other.
		for(int i = 0; i < strOwned.Length; i++)
		{
			int	nItem	= System.Array.IndexOf(m_strProductID, strOwned[i]);
			if(nItem >= 0)
			{
				ShopComponent.RestoreItem((SHOPITEM)nItem, true);
			}
		}
	}

	//-------------------------------------------------------
	// 購入
	//-------------------------------------------------------
	public void StartBuyProcess(GameObject obj, SHOPITEM item)
	{
		// One purchase at a time.
		if(m_bBusy)
		{
			return;
		}

		ShopComponent	= obj.GetComponent<ShopHandler>();

		m_bBusy			= true;
		m_nBuyItem		= item;
		ShopComponent.DispLoadIcon(true);

		GoogleIAB.purchaseProduct(m_strProductID[(int)item], OnPurchase);
	}

	private void OnPurchase(bool bPaid)
	{
		EndProcess();

		// A cancelled or failed purchase grants nothing.
		if(!bPaid)
		{
			ShopComponent.DispPauseWarning();
			return;
		}

		// Potions and sally plus are used up at the store, so they can be bought again.
		if(m_nBuyItem < SHOPITEM.tic_slimebox_1)
		{
			GoogleIAB.consumeProduct(m_strProductID[(int)m_nBuyItem]);
		}

		ShopComponent.ExecBuy(m_nBuyItem);
	}

	private void EndProcess()
	{
		ShopComponent.DispLoadIcon(false);
		m_bBusy		= false;
	}

	public void ResetBusy()
	{
		m_bBusy		= false;
	}
}
