/*
 * Refreshes each child skill and moves a progress bar forward by tier once a skill is maxed.
 */
using UnityEngine;

public class SkillList : MonoBehaviour
{
	public SkillsInfo[] Skills;
	public int _maxSkillCount;

	public int SkillCount;

	public UISlider ProgressBG;


	void Start()
	{
		Skills = GetComponentsInChildren<SkillsInfo>();

		if(ProgressBG != null)
		{
			SkillCount = transform.childCount;
		}
	}

	public void UpdateAllSkills()
	{
		for(int i=0; i<Skills.Length; i++)
		{
			Skills[i].UpateSkill();
		


			if(Skills[i].CurrentSkillLevel == Skills[i].MaxSkillPoints)
			{

				if(ProgressBG != null )
				{
					// Progress is tier over child count: with 4 children, a maxed tier-2 skill
					// sets 0.5, and later maxed skills in the array overwrite earlier ones.
					if (ProgressBG.value != (1f/SkillCount) * Skills[i].SkillTier) {
						ProgressBG.value = (1f/SkillCount) * Skills[i].SkillTier;
					}
				}
			}

			if (i == Skills.Length - 1) {
				_maxSkillCount = Skills[i].RequiredSpentSkillPoints;
			}

		}

	}
}
