/*
 * Drives one in-match special-move button. On Start it finds its UIButton and the scene
 * GameManager, then reads the consumable equipped in the slot chosen by SMButtonSlot to learn the
 * ability id, item id, slot letter and requirement. Each frame, Update enables the button only
 * while a move is loaded and unused, the GameManager reports the requirement met, and the use
 * window is open. Pressing sends the move to GameManager.UseAction and keeps the button disabled
 * until LoadSpecialMove runs again.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(BoxCollider))]
public class SpecialMoveButton : MonoBehaviour
{
	public GameManager GameManager;

	public string AbilityID;

	public ButtonActionType SMButtonSlot;

	public BallGame.Engine.Game.Enum.SpecialMoveRequirementType MoveRequires;

	private UIButton _button;

	private bool _canUseMove;

	private string _moveId;

	private string _movePosition;

	private void Start()
	{
		_canUseMove = false;
		if (_button == null)
		{
			_button = base.transform.GetComponent<UIButton>();
			if (_button == null)
			{
				Debug.LogError("UIButton component not found");
			}
		}
		// Starts disabled so the button can't be pressed before Update has checked the
		// requirement.
		_button.isEnabled = false;
		if (GameManager == null)
		{
			// Falls back to the object named "- Logic" in the scene when no GameManager was
			// assigned.
			GameManager = GameObject.Find("- Logic").GetComponent<GameManager>();
			if (GameManager == null)
			{
				Debug.LogWarning("No GameManager Linked And Could Not Find In Scene");
			}
		}
		LoadSpecialMove();
	}

	public void LoadSpecialMove()
	{
		if (!(GameManager != null))
		{
			return;
		}
		// Each slot reads its own consumable (SpecialA to SpecialD) and tags it with a letter from
		// a to d. If the slot holds no consumable, or one with an empty AbilityId, nothing is set
		// and _canUseMove stays false, so the button never enables.
		switch (SMButtonSlot)
		{
		case ButtonActionType.SpecialMoveButton1:
		{
			Engine.Database.Items.Consumable consumable = GameManager.Engine.Database.SpecialA as Engine.Database.Items.Consumable;
			if (consumable != null && !string.IsNullOrEmpty(consumable.AbilityId))
			{
				AbilityID = consumable.AbilityId;
				_moveId = consumable.Id;
				_movePosition = "a";
				BallGame.Engine.Database.Ability ability = GameManager.Engine.Database.GetAbility(AbilityID);
				MoveRequires = ability.SpecialMoveRequirement;
				_canUseMove = true;
			}
			break;
		}
		case ButtonActionType.SpecialMoveButton2:
		{
			Engine.Database.Items.Consumable consumable = GameManager.Engine.Database.SpecialB as Engine.Database.Items.Consumable;
			if (consumable != null && !string.IsNullOrEmpty(consumable.AbilityId))
			{
				AbilityID = consumable.AbilityId;
				_moveId = consumable.Id;
				_movePosition = "b";
				BallGame.Engine.Database.Ability ability = GameManager.Engine.Database.GetAbility(AbilityID);
				MoveRequires = ability.SpecialMoveRequirement;
				_canUseMove = true;
			}
			break;
		}
		case ButtonActionType.SpecialMoveButton3:
		{
			Engine.Database.Items.Consumable consumable = GameManager.Engine.Database.SpecialC as Engine.Database.Items.Consumable;
			if (consumable != null && !string.IsNullOrEmpty(consumable.AbilityId))
			{
				AbilityID = consumable.AbilityId;
				_moveId = consumable.Id;
				_movePosition = "c";
				BallGame.Engine.Database.Ability ability = GameManager.Engine.Database.GetAbility(AbilityID);
				MoveRequires = ability.SpecialMoveRequirement;
				_canUseMove = true;
			}
			break;
		}
		case ButtonActionType.SpecialMoveButton4:
		{
			Engine.Database.Items.Consumable consumable = GameManager.Engine.Database.SpecialD as Engine.Database.Items.Consumable;
			if (consumable != null && !string.IsNullOrEmpty(consumable.AbilityId))
			{
				AbilityID = consumable.AbilityId;
				_moveId = consumable.Id;
				_movePosition = "d";
				BallGame.Engine.Database.Ability ability = GameManager.Engine.Database.GetAbility(AbilityID);
				MoveRequires = ability.SpecialMoveRequirement;
				_canUseMove = true;
			}
			break;
		}
		}
	}

	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			// Acts on press down, not on release. Clearing _canUseMove makes the move single-use.
			GameManager.UseAction(AbilityID, _moveId, _movePosition);
			_canUseMove = false;
		}
	}

	private void Update()
	{
		if (!(_button != null))
		{
			return;
		}
		// All four conditions are rechecked every frame, so the button turns off again as soon as
		// the requirement or the use window lapses.
		if (_canUseMove && GameManager.CheckRequirement(MoveRequires) && GameManager.WithinUseTime() && AbilityID != null)
		{
			_button.isEnabled = true;
		}
		else
		{
			_button.isEnabled = false;
		}
	}
}
