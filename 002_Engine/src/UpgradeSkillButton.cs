/*
 * Forwards one press to the SkillsInfo target, then clears Target so that later presses do
 * nothing.
 */
using UnityEngine;

public class UpgradeSkillButton : MonoBehaviour
{
	public SkillsInfo Target;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Upgrade()
	{
		if (Target != null)
		{
			Target.SkillUpgrade();
		}
		Target = null;
	}
}
