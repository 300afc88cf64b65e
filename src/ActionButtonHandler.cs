using UnityEngine;

/// <summary>
/// The command buttons of a player's unit in battle. Each button is named after its message: the
/// button X sends PushX to MainFlowObject, where BattleFlow acts on it. This handler only shows the
/// buttons that fit the current ACTION_STEP and hides the rest.
/// </summary>
public class ActionButtonHandler : MonoBehaviour
{
	private BattleFlow	BattleFlowComponent;

	public GameObject	ActionMoveButton;
	public GameObject	ActionAttackButton;
	public GameObject	ActionAbilityButton;
	public GameObject	ActionOccupyButton;
	public GameObject	ActionEndButton;
	public GameObject	ActionOKButton;
	public GameObject	ActionCancelButton;
	public GameObject	UnitSelectButton;
	public GameObject	ActionResetButton;

	private UILabel		ActionMoveLabel;
	private UILabel		ActionAttackLabel;
	private UILabel		ActionAbilityLabel;
	private UILabel		ActionOccupyLabel;
	private UILabel		ActionEndLabel;
	private UILabel		ActionOKLabel;
	private UILabel		ActionCancelLabel;
	private UILabel		UnitSelectLabel;
	private UILabel		ActionResetLabel;

	/// <summary>
	/// parent must carry a BattleFlow.
	/// </summary>
	public void Prepare(GameObject parent)
	{
		BattleFlowComponent = parent.GetComponent<BattleFlow>();
		ActionMoveLabel		= ActionMoveButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionAttackLabel	= ActionAttackButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionAbilityLabel	= ActionAbilityButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionOccupyLabel	= ActionOccupyButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionEndLabel		= ActionEndButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionOKLabel		= ActionOKButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionCancelLabel	= ActionCancelButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		UnitSelectLabel		= UnitSelectButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		ActionResetLabel	= ActionResetButton.transform.Find("Label").gameObject.GetComponent<UILabel>();
		InitButtons();
	}

	public void InitButtons()
	{
		ActionMoveButton.SetActive(false);
		ActionAttackButton.SetActive(false);
		ActionAbilityButton.SetActive(false);
		ActionOccupyButton.SetActive(false);
		ActionEndButton.SetActive(false);
		ActionOKButton.SetActive(false);
		ActionCancelButton.SetActive(false);
		UnitSelectButton.SetActive(false);
		ActionResetButton.SetActive(false);
	}

	private void DispButton(GameObject button, UILabel label, string str)
	{
		label.text = str;
		button.SetActive(true);
	}

	/// <summary>
	/// Enemy units pass through the same steps while their AI acts, so only the player's own unit
	/// gets buttons. In the move step BattleField shows ActionMoveButton when it sets the cursor.
	/// </summary>
	public void SetButtons(ACTION_STEP step)
	{
		InitButtons();
		if (BattleFlowComponent.bCurrentUnitMine == false) {
			return;
		}
		UnitData unit = BattleFlowComponent.UnitDataArray[BattleFlowComponent.nCurrentUnitOffs];
		switch (step) {
			case ACTION_STEP.move:
				DispButton(UnitSelectButton, UnitSelectLabel, Strs.GetWord(WORD_ID.word_command_next));
				break;
			case ACTION_STEP.command:
				// The attack and ability limits are told by BattleFlow when the button is pushed.
				switch (unit.nAttackType) {
					case UNIT_ATTACK.heal:
						DispButton(ActionAttackButton, ActionAttackLabel, Strs.GetWord(WORD_ID.word_command_recover));
						break;
					case UNIT_ATTACK.magic:
						DispButton(ActionAttackButton, ActionAttackLabel, Strs.GetWord(WORD_ID.word_command_magic));
						break;
					default:
						DispButton(ActionAttackButton, ActionAttackLabel, Strs.GetWord(WORD_ID.word_command_attack));
						break;
				}
				// A slime occupies; a unit with the possession ability possesses through the same step.
				if (unit.bSlime || unit.IsPossessionAbilityType()) {
					DispButton(ActionOccupyButton, ActionOccupyLabel, Strs.GetWord(WORD_ID.word_command_takeover));
				}
				if (unit.m_bAbilityCommandType) {
					DispButton(ActionAbilityButton, ActionAbilityLabel, Strs.GetAbilityName(unit.m_nAbility));
				}
				DispButton(ActionEndButton, ActionEndLabel, Strs.GetWord(WORD_ID.word_command_end));
				DispButton(ActionResetButton, ActionResetLabel, Strs.GetWord(WORD_ID.word_command_redo));
				DispButton(UnitSelectButton, UnitSelectLabel, Strs.GetWord(WORD_ID.word_command_next_short));
				break;
			case ACTION_STEP.attack_sel:
			case ACTION_STEP.change_sel:
			case ACTION_STEP.ability_sel:
			case ACTION_STEP.teleport_sel:
				DispButton(ActionOKButton, ActionOKLabel, Strs.GetWord(WORD_ID.word_decide));
				DispButton(ActionCancelButton, ActionCancelLabel, Strs.GetWord(WORD_ID.word_cancel));
				break;
		}
	}

	/// <summary>
	/// No unit is active: only the button that picks the next unit.
	/// </summary>
	public void SetButtons_unitSel()
	{
		InitButtons();
		DispButton(UnitSelectButton, UnitSelectLabel, Strs.GetWord(WORD_ID.word_command_next));
	}

	/// <summary>
	/// An enemy unit acts by its AI: none of the player's commands is offered.
	/// </summary>
	public void SetButtons_enemyAlgo()
	{
		InitButtons();
	}

	/// <summary>
	/// bMove true: the cursor is on a tile the unit can move to. False: it is on the unit itself,
	/// and the button stays there. BattleFlow.PushActionMoveButton reads the type back.
	/// </summary>
	public void SetMoveButtonType(bool bMove)
	{
		BattleFlowComponent.nCurrentActionMoveButtonType_Move = bMove;
		if (bMove) {
			ActionMoveLabel.text = Strs.GetWord(WORD_ID.word_command_move);
		} else {
			ActionMoveLabel.text = Strs.GetWord(WORD_ID.word_command_stay);
		}
	}
}
