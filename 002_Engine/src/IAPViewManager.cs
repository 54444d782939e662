/*
 * Shows the state of in-app purchase work as overlay panels driven by events from the purchase
 * component. Update keeps looking for that component until it is found, then subscribes once to
 * its connect and purchase events. Each handler calls Reset first, which hides all status panels
 * and disables the touch blocker, so at most one panel shows; only the failure handlers re-enable
 * TouchPoint. A successful purchase also sets the AdsOff user flag.
 */
using UnityEngine;

public class IAPViewManager : MonoBehaviour {

	public GameObject RootObject;
	public GameObject Connecting;
	public GameObject Error;
	public GameObject Processing;
	public GameObject ProcessingFailed;

	public BoxCollider TouchPoint;

	private IAPBase _iapBase;
	/// <summary>
	/// Set once subscription succeeds and never cleared, so the handlers are added only once.
	/// </summary>
	private bool _eventsSet;
	
	void Update () 
	{
		if(!_eventsSet)
		{
		    _iapBase = FindObjectOfType<IAPBase>();
            if (_iapBase != null)
            {
                _eventsSet = true;
                _iapBase.addEventListener("on_connect_start", OnConnect);
                _iapBase.addEventListener("on_connect_success", OnConnectSuccess);
                _iapBase.addEventListener("on_connect_faild", OnConnectFailed);

                _iapBase.addEventListener("on_purchase_start", OnPurchaseStart);
                _iapBase.addEventListener("on_purchase_success", OnPurchaseSuccess);
                _iapBase.addEventListener("on_purchase_failed", OnPurchaseFailed);
            }
		}
	}

    void OnEnable()
    {
        Reset();
    }

	public void OnConnect()
	{
		Reset();
        RootObject.SetActive(true);
		Connecting.SetActive(true);
	}

	public void OnConnectSuccess()
	{
		Close();
	}

	public void OnConnectFailed()
	{
		Reset();
        TouchPoint.enabled = true;
		Error.SetActive(true);
	}

	public void OnPurchaseStart()
	{
		Reset();
        RootObject.SetActive(true);
		Processing.SetActive(true);
	}

	public void OnPurchaseSuccess()
	{
        FindObjectOfType<UserManager>().AddUserFlag(UserFlag.AdsOff, true, true);
        Close();
	}

	public void OnPurchaseFailed()
	{
		Reset();
        RootObject.SetActive(true);
		ProcessingFailed.SetActive(true);
        TouchPoint.enabled = true;
	}

	public void Close()
	{
		Reset();
        RootObject.SetActive(false);
	}

	private void Reset()
	{
		Connecting.SetActive(false);
        TouchPoint.enabled = false;
		Error.SetActive(false);
		Processing.SetActive(false);
		ProcessingFailed.SetActive(false);
	}
}
