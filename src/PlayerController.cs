/*
 * Runs the player's turn as a state machine that is polled each frame while isPlayerTurn is set.
 * START fills the ability bar, grants 3 ap and moves to CHOOSEABILITY, where buttons are
 * re-enabled and filtered by ap cost until an attack is picked. Every ability button calls
 * abilityStart, which reads the clicked button's name to set up an attack on Attack.instance or a
 * move on MovePawn.instance. CHOOSETARGET and MOVE then use Escape to go back, Tab to cycle
 * targets and Return to act. endTurnRoutine clears the bar and hands control back to
 * CombatManager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	public GameObject abilityBar;
	public GameObject slash;
	public GameObject hobble;
	public GameObject overheadSwing;
	public GameObject move;
	public bool isPlayerTurn;
	public Button endTurnButton;
	public enum PlayerStates { START, CHOOSEABILITY, CHOOSETARGET, MOVE };
	public PlayerStates currentState;
	string abilityButtonName;
	BasePawn currentPawn;
	bool abilitiesDisplayed = false;
	bool attackSelected = false;
	UnityAction start;
	/// <summary>
	/// Singleton: the first instance to wake keeps the slot, and later ones leave it unchanged.
	/// </summary>
	public static PlayerController instance = null;

	private void Awake() {
		if(instance == null) {
			instance = this;
		}
		isPlayerTurn = false;
		// One cached delegate is shared by every ability button listener.
		start = abilityStart;
		currentState = PlayerStates.START;
	}

	private void Update() {
		if(isPlayerTurn)
        {
			switch(currentState) {
				case PlayerStates.START:
					// START lasts a single frame because it switches state at once, and each entry
					// into START adds another 3 ap.
					currentPawn = CombatManager.instance.currentPawn;
					// This guard stops buttons from being added twice while the bar is still
					// filled.
					if(!abilitiesDisplayed) {
						displayAbilities();
					}
					endTurnButton.gameObject.SetActive(true);
					attackSelected = false;
					currentPawn.ap += 3;
					currentState = PlayerStates.CHOOSEABILITY;
					break;
				case PlayerStates.CHOOSEABILITY:
					// Enabling every button and then disabling the over-cost ones recomputes
					// interactability each frame, so spent ap shows up on the next frame.
					enableAllAbilities();
					disableAbilitiesWithTooHighApCost();
					// attackSelected is set by abilityStart from a button click and is read here
					// on a later frame.
					if(attackSelected) {
						Attack.instance.chooseInitialTarget();
						currentState = PlayerStates.CHOOSETARGET;
					}
					break;
				case PlayerStates.CHOOSETARGET:
					// The flag is cleared so that a return to CHOOSEABILITY does not jump straight
					// back into targeting.
					attackSelected = false;
					disableAllAbilities();
					if(Input.GetKeyDown(KeyCode.Escape)) {
						// Escape restores the target tile's default colour before going back.
						Attack.instance.target.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor;
						Attack.instance.hideHitChance();
						currentState = PlayerStates.CHOOSEABILITY;
					}
					if(Input.GetKeyDown(KeyCode.Tab)) {
						Attack.instance.chooseNextTarget();
					}
					if(Input.GetKeyDown(KeyCode.Return)) {
						Attack.instance.startAttackAnimation();
					}
					break;
				case PlayerStates.MOVE:
					if(Input.GetKeyDown(KeyCode.Escape)) {
						MovePawn.instance.moveTarget.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor;
						currentState = PlayerStates.CHOOSEABILITY;
					}
					if(Input.GetKeyDown(KeyCode.Tab)) {
						MovePawn.instance.chooseNextMoveTarget();
					}
					if(Input.GetKeyDown(KeyCode.Return)) {
						MovePawn.instance.executeMove();
					}
					break;
			}
		}
	}

	public void changeState(PlayerStates nextState) {
		currentState = nextState;
	}

	/// <summary>
	/// Displays player's abilities onto the ability bar
	/// </summary>
	public void displayAbilities() {
		GameObject ability;
		// Only ability names matching one of the three cases get a button, and other names are
		// skipped.
		foreach(Ability a in currentPawn.abilities) {
			switch(a.name) {
				case "Slash":
					ability = Instantiate(slash);
					ability.transform.SetParent(abilityBar.transform, false);
					ability.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(start);
					break;
				case "Hobble":
					ability = Instantiate(hobble);
					ability.transform.SetParent(abilityBar.transform, false);
					ability.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(start);
					break;
				case "Overhead Swing":
					ability = Instantiate(overheadSwing);
					ability.transform.SetParent(abilityBar.transform, false);
					ability.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(start);
					break;
			}
		}
		// A move button is always added after the pawn's own abilities.
		GameObject moveAbility = Instantiate(move);
		moveAbility.transform.SetParent(abilityBar.transform, false);
		moveAbility.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(start);
		abilitiesDisplayed = true;
	}

	/// <summary>
	/// Initiates a move or attack sequence
	/// </summary>
	public void abilityStart() {
		// The clicked button is found through the event system's selected object, so this must run
		// from a button click.
		abilityButtonName = EventSystem.current.currentSelectedGameObject.name;
		switch(abilityButtonName) {
			case "move button":
				// These guards stop a repeated click from refilling moves while already moving, or
				// from swapping the attack while targeting.
				if(currentState != PlayerStates.MOVE) {
					MovePawn.instance.fillPossibleMovesList();
					MovePawn.instance.chooseInitialMoveTarget();
					changeState(PlayerStates.MOVE);
                }
				break;
			case "slash button":
				if(currentState != PlayerStates.CHOOSETARGET) {
					Attack.instance.attack = AbilityLoader.getAbility("Slash");
					attackSelected = true;
				}
				break;
			case "hobble button":
				if(currentState != PlayerStates.CHOOSETARGET) {
					Attack.instance.attack = AbilityLoader.getAbility("Hobble");
					attackSelected = true;
				}
				break;
			case "overhead swing button":
				if(currentState != PlayerStates.CHOOSETARGET) {
					Attack.instance.attack = AbilityLoader.getAbility("Overhead Swing");
					attackSelected = true;
				}
				break;
		}
		Debug.Log("attack selected = " + attackSelected);
	}

	/// <summary>
	/// Method called by "end turn" button 
	/// </summary>
	public void endTurn() {
		endTurnRoutine();
	}

	/// <summary>
	/// Removes abilities from ability bar when player's turn ends
	/// </summary>
	public void removeAbilities() {
		// Destroy takes effect at the end of the frame, so childCount stays the same while this
		// loop runs.
		for(int i = 0; i < abilityBar.transform.childCount; i++) {
			Destroy(abilityBar.transform.GetChild(i).gameObject);
		}
		abilitiesDisplayed = false;
	}

	/// <summary>
	/// Ensures all ability buttons are enabled
	/// </summary>
	public void enableAllAbilities() {
		for(int i = 0; i < abilityBar.transform.childCount; i++) {
			abilityBar.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = true;
		}
	}

	/// <summary>
	/// Disables all ability buttons. Called when attack is selected or ap is less than lowest cost ability
	/// </summary>
	public void disableAllAbilities() {
		for(int i = 0; i < abilityBar.transform.childCount; i++) {
			abilityBar.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Disables abilities player cannot run due to too high ap cost
	/// </summary>
	public void disableAbilitiesWithTooHighApCost() {
		int cost = 0;
		for(int i = 0; i < abilityBar.transform.childCount; i++) {
			switch(abilityBar.transform.GetChild(i).GetChild(0).GetComponent<Button>().name) {
				case "slash button":
					cost = AbilityLoader.getAbility("Slash").cost;
					break;
				case "hobble button":
					cost = AbilityLoader.getAbility("Hobble").cost;
					break;
				case "overhead swing button":
					cost = AbilityLoader.getAbility("Overhead Swing").cost;
					break;
				case "move button":
					cost = AbilityLoader.getAbility("Move").cost;
					break;
			}
			// Only a strictly greater cost disables a button: with 2 ap, a button costing 3 is
			// disabled, while one costing 2 stays enabled.
			if(cost > CombatManager.instance.currentPawn.ap) {
				abilityBar.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = false;
			}
		}
	}

	public void endTurnRoutine() {
		// The flag is cleared and the bar emptied before whoseTurn hands control on.
		CombatStateMachine.instance.playerTurnStarted = false;
		removeAbilities();
		endTurnButton.gameObject.SetActive(false);
		CombatManager.instance.whoseTurn();
	}
}
