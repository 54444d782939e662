/*
 * Runs one node of a skill panel split into Defense, Offense and Specials trees. It shows the
 * skill's level labels and greys out its icon while the skill is locked. When the skill is picked
 * it fills a shared upgrade window, and on an upgrade it raises the skill's level. Lock state
 * comes from two sources: the points spent in this skill's tree, read from MenuManager.Instance
 * and compared with RequiredSpentSkillPoints, and whether the linked PreviousSkill nodes have
 * reached their MaxSkillPoints. SkillUpgradePopup points the window's UpgradeButton at this
 * instance, and SkillUpgrade checks the rules again before raising CurrentSkillLevel, refreshing
 * through UpateSkill and reporting the spend to MenuManager.
 */
using UnityEngine;

/// <summary>
/// Each instance is one skill node; the window fields are filled from this node every time
/// SkillUpgradePopup runs, so the window shows whichever node opened it last.
/// </summary>
public class SkillsInfo : MonoBehaviour 
{
	//The required amount of spent skill points to unlock this skill.
	public int RequiredSpentSkillPoints;
	//The max amount of skill points we can put into this skill.
	public int MaxSkillPoints;
	//How many skill points are currently unlocked in this skill.
	public int CurrentSkillLevel;
	//What tier is this skill, like tier 1 skill is the most top skill.
	public int SkillTier;
	
	//Are there two previous linked skills that we have to max out.
	public bool TwoPreviousLinkedSkills;
	//Are there three previous linked skills that we have to max out.
	public bool ThreePreviousLinkedSkills;
	//Is this a starting skill?
	public bool StartingSkill;
	//The first previous linked skill.
	public SkillsInfo PreviousSkill1;
	//The second previous linked skill.
	public SkillsInfo PreviousSkill2;
	//The third previous linked skill.
	public SkillsInfo PreviousSkill3;
	
	//The skill image displayed by the upgrade skill panel.
	public UISprite SkillImage;
	//The max skill points label.
	public UILabel MaxSkillPointsLabel;
	//The current skill points label.
	public UILabel CurrentSkillLevelLabel;
	//The name of the skill (This should be the same as the skill name in update skill panel function).
	public string SkillName = "Enter A Skill Name";
	//The skill description.
	public string SkillDescription = "Enter A Skill Description";
	
	//The skill upgrade window panel.
	public GameObject SkillUpgradeWindow;
	//The skill upgrade image.
	public UISprite SkillUpgradeWindowSkillImage;
	//The skill upgrade name.
	public UILabel SkillUpgradeWindowSkillName;
	//The skill upgrade current level.
	public UILabel SkillUpgradeWindowSkillCurrentLevel;
	//The skill upgrade max level.
	public UILabel SkillUpgradeWindowSkillMaxLevel;
	//The skill upgrade description.
	public UILabel SkillUpgradeWindowSkillDescription;
	//The skill upgrade point requirement label.
	public UILabel SkillUpgradeWindowSkillPointRequirementLabel;
	//The skill upgrade button label - used to se Upgrade or Close.
	public UILabel SkillUpgradeWindowButtonLabel;
	//The upgrade skill button for the skill upgrade window.
	public UpgradeSkillButton UpgradeButton;
	//What skill tree is this skill in.
	public SkillTree SkillTreeType;
	
	//The three skill trees.
	public enum SkillTree {Defense, Offense, Specials};
	
	void Start()
	{
		// Draws the labels and the lock tint once when the component starts; MenuManager.Instance
		// must already exist at that point, because UpateSkill reads it.
		UpateSkill();
	}
	
	//Update the skill panel.
	public void UpateSkill()
	{
		// Either level label may be left unassigned in the inspector; each one is written only
		// when it is set.
		if (CurrentSkillLevelLabel != null)
		{
			CurrentSkillLevelLabel.text = CurrentSkillLevel.ToString();
		}
		if (MaxSkillPointsLabel != null)
		{
			// The leading slash lets the two labels read together, so level 2 of 5 shows "2" next
			// to "/5".
			MaxSkillPointsLabel.text = "/" + MaxSkillPoints.ToString();
		}
		
		// The three cases differ only in which MenuManager spent-points counter is compared with
		// RequiredSpentSkillPoints.
		switch(SkillTreeType)
		{
			case SkillTree.Defense:
				// Locked when any clause holds: too few points spent in this tree (3 spent against
				// 5 required locks); or, for a non-starting skill with TwoPreviousLinkedSkills
				// false, PreviousSkill1 is not maxed; or, with TwoPreviousLinkedSkills, neither of
				// the first two is maxed; or, with ThreePreviousLinkedSkills, none of the three is
				// maxed. So maxing any one of two or three links is enough, a clause whose links
				// are unassigned never locks, and the single-link clause also runs when
				// ThreePreviousLinkedSkills is set but TwoPreviousLinkedSkills is not.
				if (MenuManager.Instance.PlayerDefenseSpentSkillPoints < RequiredSpentSkillPoints ||
					(!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints)) || 
				(!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					if (SkillImage != null)
					{
						// A locked skill is tinted dark grey at full opacity.
						SkillImage.color = new Color32(90, 90, 90, 255);
					}
				}
				else if (SkillImage != null)
				{
					// An unlocked skill gets its white tint back, which undoes the grey left by an
					// earlier refresh.
					if (SkillImage.color.b < 255)
					{
						SkillImage.color = new Color32(255, 255, 255, 255);
					}
				}
				break;
			
			case SkillTree.Offense:
				// Same lock rule as the Defense case, measured against the Offense spent-points
				// counter.
				if (MenuManager.Instance.PlayerOffenseSpentSkillPoints < RequiredSpentSkillPoints ||
					(!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints)) || 
				(!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					if (SkillImage != null)
					{
						SkillImage.color = new Color32(90, 90, 90, 255);
					}
				}
				else if (SkillImage != null)
				{
					if (SkillImage.color.b < 255)
					{
						SkillImage.color = new Color32(255, 255, 255, 255);
					}
				}
				break;
			
			case SkillTree.Specials:
				// Same lock rule again, measured against the Specials spent-points counter.
				if (MenuManager.Instance.PlayerSpecialSpentSkillPoints < RequiredSpentSkillPoints ||
					(!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints)) || 
				(!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					if (SkillImage != null)
					{
						SkillImage.color = new Color32(90, 90, 90, 255);
					}
				}
				else if (SkillImage != null)
				{
					if (SkillImage.color.b < 255)
					{
						SkillImage.color = new Color32(255, 255, 255, 255);
					}
				}
				break;
		}
	}
	
	//Load the skill upgrade window.
	public void SkillUpgradePopup()
	{
		// Points the upgrade button's Target at this node; because the window is refilled on every
		// open, this runs each time so the target matches the skill shown.
		if (UpgradeButton != null)
		{
			UpgradeButton.Target = this;
		}
		
		if (SkillUpgradeWindowSkillImage != null)
		{
			// Copies the icon by sprite name; SkillImage itself is read here without a null check,
			// so it must be assigned on any node that can open the window.
			SkillUpgradeWindowSkillImage.spriteName = SkillImage.spriteName;
		}
		if (SkillUpgradeWindowSkillName != null)
		{
			SkillUpgradeWindowSkillName.text = SkillName;
		}
		if (SkillUpgradeWindowSkillCurrentLevel != null)
		{
			SkillUpgradeWindowSkillCurrentLevel.text = CurrentSkillLevel.ToString();
		}
		if (SkillUpgradeWindowSkillMaxLevel != null)
		{
			// Same slash format as the node's own max label, so the window reads like "2" and
			// "/5".
			SkillUpgradeWindowSkillMaxLevel.text = "/" + MaxSkillPoints.ToString();
		}
		if (SkillUpgradeWindowSkillDescription != null)
		{
			SkillUpgradeWindowSkillDescription.text = SkillDescription;
		}
		if (SkillUpgradeWindow != null)
		{
			// The window is made visible before its requirement text and button label are chosen
			// below; both are set within this same call.
			SkillUpgradeWindow.SetActive(true);
		}
		
		// Picks one message in a fixed order, and the first that applies wins: already maxed, no
		// unspent points, previous skill not maxed, too few points spent in this tree, otherwise
		// ready. Every blocked case sets the button label to Close.
		switch(SkillTreeType)
		{
			case SkillTree.Defense:
				// Checked first, so a maxed skill shows this message even when the player also has
				// no points left.
				if (CurrentSkillLevel == MaxSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Skill Already At Max Level.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerSkillPoints == 0)
				{
					// Reached only when the skill is below its max and the player has exactly zero
					// unspent points.
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Require More Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if ((!TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints) && !StartingSkill) 
				|| (!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					// The prerequisite test matches UpateSkill's lock rule without the
					// spent-points clause, which is tested separately next so that it can show its
					// own message.
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Need To Max Out The Previous Skill First.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerDefenseSpentSkillPoints < RequiredSpentSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						// Shows the shortfall: with 10 required and 4 spent in Defense, the text
						// reads "Requires 6 Spent Defense Skill Points.".
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Requires " + (RequiredSpentSkillPoints - MenuManager.Instance.PlayerDefenseSpentSkillPoints).ToString() + " Spent Defense Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						// No requirement blocks the skill, so the message line is hidden and the
						// button offers Upgrade.
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(false);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Upgrade";
					}
				}
				break;
			
			// Offense repeats the Defense chain in the same order, using the Offense spent counter
			// and naming Offense in the shortfall message.
			case SkillTree.Offense:
				if (CurrentSkillLevel == MaxSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Skill Already At Max Level.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerSkillPoints == 0)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Require More Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if ((!TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints) && !StartingSkill) 
				|| (!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Need To Max Out The Previous Skill First.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerOffenseSpentSkillPoints < RequiredSpentSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						// With 8 required and 8 spent this branch is skipped, because the test is
						// strictly less-than.
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Requires " + (RequiredSpentSkillPoints - MenuManager.Instance.PlayerOffenseSpentSkillPoints).ToString() + " Spent Offense Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(false);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Upgrade";
					}
				}
				break;
			
			// Specials repeats the chain in the same order, using the Specials spent counter.
			case SkillTree.Specials:
				if (CurrentSkillLevel == MaxSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Skill Already At Max Level.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerSkillPoints == 0)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Require More Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if ((!TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints) && !StartingSkill) 
				|| (!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints)) ||
				(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
				(PreviousSkill1.CurrentSkillLevel != PreviousSkill1.MaxSkillPoints && PreviousSkill2.CurrentSkillLevel != PreviousSkill2.MaxSkillPoints && PreviousSkill3.CurrentSkillLevel != PreviousSkill3.MaxSkillPoints)))
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "You Need To Max Out The Previous Skill First.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else if (MenuManager.Instance.PlayerSpecialSpentSkillPoints < RequiredSpentSkillPoints)
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.text = "Requires " + (RequiredSpentSkillPoints - MenuManager.Instance.PlayerSpecialSpentSkillPoints).ToString() + " Spent Specials Skill Points.";
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(true);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Close";
					}
				}
				else
				{
					if (SkillUpgradeWindowSkillPointRequirementLabel != null)
					{
						SkillUpgradeWindowSkillPointRequirementLabel.gameObject.SetActive(false);
					}
					if (SkillUpgradeWindowButtonLabel != null)
					{
						SkillUpgradeWindowButtonLabel.text = "Upgrade";
					}
				}
				break;
		}
	}
	
	//Upgrade the current skill.
	public void SkillUpgrade()
	{
		// Applies the rules itself instead of relying on the label the popup chose; when any gate
		// fails, the call changes nothing.
		switch(SkillTreeType)
		{
			case SkillTree.Defense:
				// First gate: there is room to grow and enough points are spent in this tree. For
				// example, level 5 of 5, or 2 spent against 3 required, stops here.
				if (CurrentSkillLevel < MaxSkillPoints && MenuManager.Instance.PlayerDefenseSpentSkillPoints >= RequiredSpentSkillPoints)
				{
					// Second gate is the unlocked side of the prerequisite rule. A starting skill
					// passes at once. Otherwise, PreviousSkill1 must be maxed when
					// TwoPreviousLinkedSkills is false, or any one of the two or three linked
					// skills must be maxed. A non-starting skill whose needed linked skills are
					// unassigned never passes.
					if (StartingSkill || (!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints)) 
					|| ((!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints)) ||
					(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints || PreviousSkill3.CurrentSkillLevel == PreviousSkill3.MaxSkillPoints))))
					{
						// Last gate: the player has at least one unspent point.
						if (MenuManager.Instance.PlayerSkillPoints > 0)
						{
							// The level rises before UpateSkill, so the refreshed label shows the
							// new value. The spend is reported to MenuManager afterwards, so this
							// refresh still reads the old spent count.
							CurrentSkillLevel = CurrentSkillLevel + 1;
							UpateSkill();
							// Each tree reports through its own MenuManager method; only this
							// node's display is refreshed by this call.
							MenuManager.Instance.SpendDefenseSkillPoint();
						}
					}
				}
				break;
			case SkillTree.Offense:
				// Same gates as Defense, with the Offense spent counter checked against
				// RequiredSpentSkillPoints.
				if (CurrentSkillLevel < MaxSkillPoints && MenuManager.Instance.PlayerOffenseSpentSkillPoints >= RequiredSpentSkillPoints)
				{
					if (StartingSkill || (!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints)) 
					|| ((!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints)) ||
					(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints || PreviousSkill3.CurrentSkillLevel == PreviousSkill3.MaxSkillPoints))))
					{
						if (MenuManager.Instance.PlayerSkillPoints > 0)
						{
							CurrentSkillLevel = CurrentSkillLevel + 1;
							UpateSkill();
							// Reports the upgrade to MenuManager through the Offense method, after
							// the level and display are updated.
							MenuManager.Instance.SpendOffenseSkillPoint();
						}
					}
				}
				break;
			case SkillTree.Specials:
				// Same gates as Defense, with the Specials spent counter checked against
				// RequiredSpentSkillPoints.
				if (CurrentSkillLevel < MaxSkillPoints && MenuManager.Instance.PlayerSpecialSpentSkillPoints >= RequiredSpentSkillPoints)
				{
					if (StartingSkill || (!StartingSkill && !TwoPreviousLinkedSkills && PreviousSkill1 != null && (PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints)) 
					|| ((!StartingSkill && TwoPreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints)) ||
					(!StartingSkill && ThreePreviousLinkedSkills && PreviousSkill1 != null && PreviousSkill2 != null && PreviousSkill3 != null &&
					(PreviousSkill1.CurrentSkillLevel == PreviousSkill1.MaxSkillPoints || PreviousSkill2.CurrentSkillLevel == PreviousSkill2.MaxSkillPoints || PreviousSkill3.CurrentSkillLevel == PreviousSkill3.MaxSkillPoints))))
					{
						if (MenuManager.Instance.PlayerSkillPoints > 0)
						{
							CurrentSkillLevel = CurrentSkillLevel + 1;
							UpateSkill();
							// Reports the upgrade through SpendDSpecialsSkillPoint, the Specials
							// counterpart of the Defense and Offense spend calls.
							MenuManager.Instance.SpendDSpecialsSkillPoint();
						}
					}
				}
				break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
