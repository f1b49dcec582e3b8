/*
 * Sells materials for one ShopType, keeping ownership and the selection in PlayerPrefs under keys
 * built from "materialsShop" plus the shop type. Item 0 is always owned. previewItem is the item
 * being browsed and selectedItem the committed one. Update watches MenuManager.selectedModel and
 * re-applies the preview material to that model's renderer. Purchases spend money through
 * MenuManager.Buy, which also saves the money.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class ShopItem 
{
	public int price;
	public Material material;
	
	public bool bought;
}

public class MaterialsShop : MonoBehaviour 
{
	public ShopType shopType;
	
	public ShopRendererHelper[] renderers;
	public ShopItem[] items;
	
	public int selectedItem;
	public int previewItem;
	
	public GameObject buttonBuy;
	
	public Button button;
	public Text buttonText;
	public Text price;
	
	MenuManager menuManager;
	
	/// <summary>
	/// Last model index seen from MenuManager; renderers is indexed by it, so it needs one entry
	/// per character.
	/// </summary>
	[SerializeField]
	int model;
	
	
	void Start()
    {
		//Items load
		items[0].bought=true;
		for(int i=1;i<items.Length;i++)
		{
			items[i].bought = PlayerPrefs.GetInt("materialsShop"+shopType +"_"+ i) != 0;
		}
		
		selectedItem = PlayerPrefs.GetInt("materialsShop"+shopType +"_selectedItem");
		previewItem = selectedItem;
		
		menuManager=FindObjectOfType<MenuManager>();
		UpdateItem();
    }
	
	// Update is called once per frame
	void Update()
	{
		if(menuManager.selectedModel!=model)
		{
			model=menuManager.selectedModel;
			UpdateItem();
		}
	}
	
	
	void UpdateItem()
	{
		// The previewed material is applied even when it is not owned.
		renderers[model].SetMaterial(items[previewItem].material);
		
		bool bought=items[previewItem].bought;
		buttonBuy.SetActive(!bought);
		
		buttonText.gameObject.SetActive(bought);
		buttonText.text= (previewItem!=selectedItem)?"SELECT":"SELECTED";
		// Disabled only when the preview is the owned, already-selected item.
		button.interactable= previewItem!=selectedItem || !bought;
		price.text=items[previewItem].price.ToString();
	}
	
	public void BuyItem()
	{
		if(!items[previewItem].bought)
		{
			// An unowned item that money covers is bought and selected at once. An owned one is
			// just selected.
			bool isBought=menuManager.Buy(items[previewItem].price);
			if(isBought)
			{
				items[previewItem].bought=isBought;
				selectedItem=previewItem;
				SavePlayerPrefs();
				LANRIDORFlurry.Instance.pSetEventKeyVal("Bought item in "+shopType,previewItem.ToString());
			}
		}
		else	
		{
			SelectItem();
		}
		UpdateItem();
	}
	
	public void SelectItem()
	{
		if(items[previewItem].bought )
		{
			selectedItem = previewItem;
			SavePlayerPrefs();
		}
	}
	
	public void SavePlayerPrefs()
	{
		// Starts at 1 to match loading, where item 0 is always owned.
		for(int i=1;i<items.Length;i++)
		{
			PlayerPrefs.SetInt("materialsShop"+shopType +"_"+ i,items[i].bought?1:0);
		}
		PlayerPrefs.SetInt("materialsShop"+shopType +"_selectedItem",selectedItem);
	}
	
	public void NextItem()
	{
		previewItem++;
		// Browsing wraps at both ends.
		if(previewItem>=items.Length)previewItem=0;
		UpdateItem();	
	}
	
	public void PrevItem()
	{
		previewItem--;
		if(previewItem<0)previewItem=items.Length-1;
		UpdateItem();		
	}

}
