/*
 * Builds the shop list. The shop items are parsed from the shop data, one ShopBar prefab is
 * instantiated for each item under this object, and the UIGrid then lays them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemsInit : MonoBehaviour {
    private UIGrid grid;
    private Transform cachedTrans;
	// Use this for initialization
	void Start () {
        List<ShopItem> shopList;
        PSJsonParser.ParseShop("shop", out shopList);

        cachedTrans = transform;
        grid = gameObject.GetComponent<UIGrid>();

        Object prefabBar = Resources.Load("Prefabs/UI/ShopBar");
	    for (int ix = 0; ix < shopList.Count; ix++) {
            GameObject newBar = Instantiate(prefabBar) as GameObject;
            Transform bar = newBar.transform;
            ShopBarInit barInit = newBar.GetComponent<ShopBarInit>();
            // Set right after Instantiate, before the bar's own Start reads it in ShopBarInit.
            barInit.item = shopList[ix];

            bar.parent = cachedTrans;
            bar.localScale = Vector3.one;
            bar.localPosition = Vector3.zero;
	    }
        // Called once, after every bar has been parented, so the grid sees all of its children.
        grid.Reposition();
	}
}
