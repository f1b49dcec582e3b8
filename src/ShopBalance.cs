/*
 * Indexes ShopItemBalance entries by name. The first item with a given name is kept, later
 * duplicates are ignored, and GetItem returns null for unknown names.
 */
using System.Collections.Generic;

public class ShopBalance
{
	public Dictionary<string, ShopItemBalance> items;

	public ShopBalance(ShopItemBalance[] itemsList)
	{
		this.items = new Dictionary<string, ShopItemBalance>();
		for (int i = 0; i < itemsList.Length; i++)
		{
			this.AddItem(itemsList[i]);
		}
	}

	public void AddItem(ShopItemBalance item)
	{
		if (!this.items.ContainsKey(item.name))
		{
			this.items.Add(item.name, item);
		}
	}

	public ShopItemBalance GetItem(string name)
	{
		if (this.items.ContainsKey(name))
		{
			return this.items[name];
		}
		return null;
	}
}
