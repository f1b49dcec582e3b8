/*
 * Serializable record of name, price and value; ToString formats them with rich-text color tags.
 */
using System;

[Serializable]
public class ShopItemBalance
{
	public string name;

	public int price;

	public float value;

	public override string ToString()
	{
		return string.Format("<color=green>ShopItem</color> Name:<color=yellow>{0}</color> Price:<color=yellow>{1}</color> Value:<color=yellow>{2}</color>", this.name, this.price, this.value);
	}
}
