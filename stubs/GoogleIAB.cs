// Stands in for the store's billing plug-in (GoogleIAB). Billing is not rebuilt: the stand-in
// lists its products with prices and the one-time products still owned, and every purchase comes
// back unpaid (cancelled). Only a test's own call to setTestPaid makes purchases answer paid;
// nothing the player starts, sets or types reaches it. Answers come through the callbacks at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	// The store's products and their prices.
	static readonly Dictionary<string, string> s_Prices = new Dictionary<string, string> {
		{ "potion_5",	"¥120" },
		{ "potion_15",	"¥240" },
		{ "potion_30",	"¥360" },
		{ "sally_3",	"¥120" },
		{ "slimebox_1",	"¥240" },
		{ "slimebox_2",	"¥240" },
		{ "powerstone",	"¥480" },
	};

	// Products paid for and not consumed yet.
	static readonly List<string> s_Owned = new List<string>();

	static bool s_bBound;
	static bool s_bTestPaid;

	public static void init( Action<bool> onDone )
	{
		s_bBound = true;
		onDone( true );
	}

	public static void unbindService()
	{
		s_bBound = false;
	}

	// Answers the price of each product asked for, in the same order; null where the store does
	// not sell it.
	public static void queryPrices( string[] productIDs, Action<bool, string[]> onDone )
	{
		if( !s_bBound ){
			onDone( false, null );
			return;
		}
		string[] prices = new string[productIDs.Length];
		for( int i = 0; i < productIDs.Length; i++ ){
			string price;
			prices[i] = s_Prices.TryGetValue( productIDs[i], out price ) ? price : null;
		}
		onDone( true, prices );
	}

	public static void queryPurchases( Action<bool, string[]> onDone )
	{
		if( !s_bBound ){
			onDone( false, null );
			return;
		}
		onDone( true, s_Owned.ToArray() );
	}

	// Unpaid (cancelled) unless a test called setTestPaid(true). A product that is not sold, or is
	// owned and not consumed yet, is never sold.
	public static void purchaseProduct( string productID, Action<bool> onDone )
	{
		bool bPaid = s_bBound && s_bTestPaid && s_Prices.ContainsKey( productID ) && !s_Owned.Contains( productID );
		if( bPaid ){
			s_Owned.Add( productID );
		}
		Debug.Log( "GoogleIAB: purchase " + productID + ( bPaid ? " paid" : " cancelled" ) );
		onDone( bPaid );
	}

	public static void consumeProduct( string productID )
	{
		s_Owned.Remove( productID );
	}

	/// <summary>
	/// For tests only. Switching it off also forgets what was paid, so the next test starts from a
	/// store where nothing was bought.
	/// </summary>
	public static void setTestPaid( bool bPaid )
	{
		s_bTestPaid = bPaid;
		if( !bPaid ){
			s_Owned.Clear();
		}
	}
}
