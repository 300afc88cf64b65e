using Xunit;

public class ShopTests
{
	const string Shop = "send TitleTopObj ReleaseTitleTopButton ButtonShop\nwait 10";

	// J15: the menu's shop shows the store's prices; a purchase comes back unpaid and grants nothing;
	// back returns to the menu.
	[Fact]
	public void UnpaidPurchaseGrantsNothingAndBackReturnsToMenu()
	{
		Run run = Run.AtMenu();
		string shop = run.Do(Shop + "\nshow");
		Assert.Contains("ShopWinObj/ItemPrice_p0: ¥120", shop);
		Assert.Contains("ShopWinObj/ItemPrice_x: ¥480", shop);
		Assert.Contains("ShopWinObj/ItemPotionNum_0 [10_number0]", shop);
		Assert.DoesNotContain("MenuPageObj", shop);
		Assert.DoesNotContain("_res:", shop);

		// The grant itself is no button: a button's message cannot call it.
		string buy = run.Do("send ShopWinObj ExecBuy\nsend ShopWinObj PushBuy_p0\nwait 5\nsend ShopWinObj PushBuy_x0\nwait 5\nshow");
		Assert.Contains("GoogleIAB: purchase potion_5 cancelled", buy);
		Assert.Contains("GoogleIAB: purchase powerstone cancelled", buy);
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.android_buy_warning).Replace("\n", "\\n"), buy);
		Assert.Contains("ShopWinObj/ItemPotionNum_0 [10_number0]", buy);
		Assert.Contains("ShopWinObj/ItemNumTitle_x: Not owned", buy);
		Assert.Equal(0, GameData.GetItemNum(ITEM_TYPE.potion));
		Assert.Equal(0, GameData.GetItemNum(ITEM_TYPE.powerstone));
		Assert.False(GameData.m_bEnabelAdOff);

		string back = run.Do("send TitleMesWin CloseWin\nsend ShopWinObj PushBackButton\nwait 10\nshow");
		Assert.Contains("MenuPageObj/Label_m3: " + Strs.GetWord(WORD_ID.word_menu_shop), back);
		Assert.DoesNotContain("ShopWinObj", back);
	}

	// A test's own call makes the store answer paid: ExecBuy adds five potions and unlocks the ads
	// switch; the one-time power stone comes back by restore into a new save.
	[Fact]
	public void PaidPurchaseGrantsItemsAndOneTimeItemsAreRestored()
	{
		GoogleIAB.setTestPaid(true);
		try
		{
			Run run = Run.AtMenu();
			string buy = run.Do(Shop + "\nsend ShopWinObj PushBuy_p0\nwait 5\nshow");
			Assert.Contains("GoogleIAB: purchase potion_5 paid", buy);
			Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.buy_p0), buy);
			Assert.Contains("ShopWinObj/ItemPotionNum_0 [10_number5]", buy);
			Assert.Equal(5, GameData.GetItemNum(ITEM_TYPE.potion));
			Assert.True(GameData.m_bEnabelAdOff);

			// Potions are consumed at the store, so they can be bought again.
			run.Do("send TitleMesWin CloseWin\nsend ShopWinObj PushBuy_p0\nwait 5\nsend TitleMesWin CloseWin\nsend ShopWinObj PushBuy_x0\nwait 5");
			Assert.Equal(10, GameData.GetItemNum(ITEM_TYPE.potion));
			Assert.Equal(1, GameData.GetItemNum(ITEM_TYPE.powerstone));

			// A new save: opening the shop restores the power stone, not the potions.
			run = Run.AtMenu();
			Assert.False(GameData.m_bEnabelAdOff);
			string restored = run.Do(Shop + "\nshow");
			Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.restore_item), restored);
			Assert.Contains("ShopWinObj/ItemNumTitle_x: Owned", restored);
			Assert.Equal(1, GameData.GetItemNum(ITEM_TYPE.powerstone));
			Assert.Equal(0, GameData.GetItemNum(ITEM_TYPE.potion));
			Assert.True(GameData.m_bEnabelAdOff);
		}
		finally
		{
			GoogleIAB.setTestPaid(false);
		}
	}

	// The buy buttons' caps: potions at 95 are full (94 still asks the store), the owned power stone
	// is already bought, and the slime box asks for the second product once one is owned and is
	// full at two.
	[Fact]
	public void FullAndAlreadyBoughtStopPurchasesBeforeTheStore()
	{
		Run run = Run.AtMenu();
		GameData.SetItemNum(ITEM_TYPE.potion, 95);
		GameData.SetItemNum(ITEM_TYPE.powerstone, 1);
		string full = run.Do(Shop + "\nsend ShopWinObj PushBuy_p0\nwait 5\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.item_full), full);
		Assert.Contains("ShopWinObj/ItemPotionNum_0 [10_number9]", full);
		Assert.Contains("ShopWinObj/ItemPotionNum_1 [10_number5]", full);
		Assert.DoesNotContain("GoogleIAB: purchase", full);

		string bought = run.Do("send TitleMesWin CloseWin\nsend ShopWinObj PushBuy_x0\nwait 5\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.already_buy), bought);
		Assert.DoesNotContain("GoogleIAB: purchase", bought);

		GameData.SetItemNum(ITEM_TYPE.potion, 94);
		GameData.SetItemNum(ITEM_TYPE.slimebox, 1);
		string store = run.Do("send TitleMesWin CloseWin\nsend ShopWinObj PushBuy_p0\nwait 5\nsend TitleMesWin CloseWin\nsend ShopWinObj PushBuy_a0\nwait 5");
		Assert.Contains("GoogleIAB: purchase potion_5 cancelled", store);
		Assert.Contains("GoogleIAB: purchase slimebox_2 cancelled", store);

		GameData.SetItemNum(ITEM_TYPE.slimebox, 2);
		string box = run.Do("send TitleMesWin CloseWin\nsend ShopWinObj PushBuy_a0\nwait 5\nshow");
		Assert.Contains("TitleMesWin/LabelMes: " + Strs.GetMesStr(MESSTR_ID.item_full), box);
		Assert.DoesNotContain("GoogleIAB: purchase", box);
	}
}
