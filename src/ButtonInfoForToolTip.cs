/*
 * Shows the player's Tooltip, keyed by this object's name, while the pointer is over it and hides
 * it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonInfoForToolTip : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler {

	private Tooltip tooltip;

	void Awake(){
		tooltip = PlayerController.instance.GetComponent<Tooltip> ();
	}
	public void OnPointerEnter(PointerEventData eventData){
		tooltip.activate (gameObject.name);
	}

	public void OnPointerExit(PointerEventData eventData){
		tooltip.deactivate ();
	}
}
