/*
 * Holds the in-app purchase product identifiers for the doubler offers.
 */
using UnityEngine;

public class ProductCode : MonoBehaviour
{
	public static string SpecialOfferDoubler    = "com.jalrorel.2xallspecialprice.v1.1";
	public static string Doubler                = "com.jalrorel.2xall.v1.1";
}
