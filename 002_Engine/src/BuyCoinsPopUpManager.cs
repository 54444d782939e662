/*
 * Runs a popup listing coin packs: Start clones CoinsTemplate once for each consumable in the
 * Coins category, points each button back to this manager, and lays them out in the grid. Each
 * enable marks a popup as active in the Database and, after a frame, registers close handlers with
 * the in-app purchase component and initialises it with the same coin category; disable clears the
 * popup flag and removes those handlers. A connection failure or a failed or finished purchase
 * closes the popup.
 */
using System;
using System.Collections;
using BallGame.Engine.Database;
using Engine.Database.Items;
using UnityEngine;

public class BuyCoinsPopUpManager : MonoBehaviour
{
	public Action OnClose;
    public UIGrid Layout;
	public GameObject CoinsTemplate;
	public GameObject CloseButton;


	private ItemManager _itemManager;
	private IAPBase _iapBase;
	
	void Start ()
	{
	    _itemManager = FindObjectOfType<ItemManager>();
	    foreach (Consumable item in _itemManager.GetItemCatagory(ItemManager.Section.Coins).Items)
	    {
	        GameObject newItem = (GameObject) Instantiate(CoinsTemplate);
            // Assigning the parent keeps world scale, so local scale is reset to 1 afterwards.
            newItem.transform.parent = Layout.transform;
            newItem.transform.localScale = new Vector3(1, 1, 1);

	        newItem.GetComponent<CoinsButton>().item = item;
	        newItem.GetComponent<CoinsButton>().Manager = this;
        }

	    Layout.Reposition();
	}

    void OnEnable()
    {
        FindObjectOfType<Database>().ActivePopup = true;
        StartCoroutine(InitIAP());
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            // The back key acts as a click on the close button.
            CloseButton.SendMessage("OnClick");
        }
    }

    private IEnumerator InitIAP()
    {
        // Waits until the end of the frame before looking for the purchase component; if none
        // exists, the popup hides itself.
        yield return new WaitForEndOfFrame();
        if (_iapBase == null)
        {
            _iapBase = FindObjectOfType<IAPBase>();
        }

        if (_iapBase != null)
        {
	        _iapBase.addEventListener("on_connect_faild", CloseView);

	        _iapBase.addEventListener("on_purchase_failed", CloseView);
	        _iapBase.addEventListener("on_purchase_success", CloseView);
	        _iapBase.Init(_itemManager.GetItemCatagory(ItemManager.Section.Coins));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        FindObjectOfType<Database>().ActivePopup = false;
        if (_iapBase == null)
        {
            return;
        }
        _iapBase.removeEventListener("on_connect_faild", CloseView);
        _iapBase.removeEventListener("on_purchase_failed", CloseView);
        _iapBase.removeEventListener("on_purchase_success", CloseView);
    }

    public void CloseView()
    {
        gameObject.SetActive(false);
    }

	public void Close()
	{
		if (OnClose != null)
		{
			OnClose();
		}
	}

    public void BuyCoins(Consumable item)
    {
        _itemManager.BuyCoins(item.Id);
    }
}
