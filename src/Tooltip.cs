/*
 * Shows a text tooltip that follows the mouse. activate maps a cloned ability button's name to its
 * ability, writes the ability's name and ap cost into the tooltip's first child Text, and shows
 * it, while deactivate hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {
	private Ability ability;
	private string data;
	public GameObject tooltip;

	private void Awake() {
		deactivate();
	}

	private void Update() {
		if(tooltip.activeSelf) {
			tooltip.transform.position = Input.mousePosition;
		}
	}

	public void activate(string abilityName) {
		switch(abilityName) {
			case "slash (Clone)":
				ability = AbilityLoader.getAbility("Slash");
				break;
			case "hobble(Clone)":
				ability = AbilityLoader.getAbility("Hobble");
				break;
			case "overhead swing(Clone)":
				ability = AbilityLoader.getAbility("Overhead Swing");
				break;
		}
		constructDataString();
		tooltip.SetActive(true);
	}

	public void deactivate() {
		tooltip.SetActive(false);
	}

	public void constructDataString() {
		// For example, a cost of 2 gives a second line that reads "Cost: 2 ap".
		data = ability.name + "\n" + "Cost: " + ability.cost + " ap";
		tooltip.transform.GetChild(0).GetComponent<Text>().text = data;
	}
}
