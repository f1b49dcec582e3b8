/*
 * Checks three small helpers without loading a scene: looking up a shop item by name, picking
 * random items from an array, and listing a transform's children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BalanceTests
{
	[Fact]
	public void ShopBalanceKeepsTheFirstItemOfANameAndGivesNullForAnUnknownOne()
	{
		ShopItemBalance cap = new ShopItemBalance { name = "cap", price = 10 };
		// Two items share the name cap, and the lookup must return the first one, the one priced
		// at 10.
		ShopBalance balance = new ShopBalance(new[] { cap, new ShopItemBalance { name = "cap", price = 99 } });

		Assert.Same(cap, balance.GetItem("cap"));
		Assert.Null(balance.GetItem("suit"));
	}

	[Fact]
	public void RandomArrayWithoutRepeatsGivesDistinctItemsWhileCountIsBelowTheLength()
	{
		int[] items = { 1, 2, 3, 4, 5 };
		// Fifty runs make repeats likely to show if picks could repeat; both calls must give only
		// distinct items while the count stays below the array's five.
		for (int run = 0; run < 50; run++)
		{
			Assert.Equal(4, new HashSet<int>(items.RandomArray(4)).Count);
			Assert.Equal(3, new HashSet<int>(items.RandomArray(3, false)).Count);
		}
	}

	[Fact]
	public void ChildsLeavesTheFirstChildOut()
	{
		GameObject parent = new GameObject("parent");
		for (int i = 0; i < 3; i++)
		{
			new GameObject("child" + i).transform.SetParent(parent.transform);
		}

		Transform[] childs = parent.transform.Childs();

		// With child0, child1 and child2 under the parent, only child1 and child2 come back, in
		// that order.
		Assert.Equal(new[] { "child1", "child2" }, Array.ConvertAll(childs, child => child.name));
	}
}
