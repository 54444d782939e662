/*
 * The in-match "GOAL" banner. Match finds it in the scene, shows it when a goal is scored and hides
 * it three seconds later. The banner's own object stays active so it can be found; Show and Hide
 * switch its Content, which starts hidden.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
	public GameObject Content;

	void Awake()
	{
		Hide();
	}

	public void Show()
	{
		Content.SetActive(true);
	}

	public void Hide()
	{
		Content.SetActive(false);
	}
}
