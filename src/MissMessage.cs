/*
 * Shows a floating miss label above the attacked pawn. activate creates the prefab under the
 * canvas and sets isMoving, and Update then drifts the newest label upward each frame. At the same
 * time a coroutine fades the label's text to transparent over duration seconds and then destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissMessage : MonoBehaviour {
	public GameObject missMessageCanvas;
	GameObject missMessage;
	Vector3 direction;
	float duration;
	float speed;
	bool isMoving; // to control movement of message

	private void Start() {
		duration = 0.7f;
		speed = 1.5f;
		direction = new Vector3(0, 1, 0);
		isMoving = false;
	}

	private void Update() {
		if(isMoving) {
			// At speed 1.5, a frame of 0.02 seconds moves the label 0.03 units up.
			float distance = speed * Time.deltaTime;
			missMessage.transform.Translate(direction * distance);
		}
	}

	IEnumerator fadeMessage(GameObject message) {
		float origAlpha = message.transform.GetChild(0).GetComponent<Text>().color.a;
		// progress grows by rate times frame time, so with a duration of 0.7 the rate is about
		// 1.43 and the fade takes about 0.7 seconds.
		float rate = 1 / duration;
		float progress = 0;
		Color origColor;
		while(progress < 1) {
			origColor = message.transform.GetChild(0).GetComponent<Text>().color;
			message.transform.GetChild(0).GetComponent<Text>().color = new Color(origColor.r, origColor.g, origColor.b, Mathf.Lerp(origAlpha, 0, progress));
			progress += rate * Time.deltaTime;
			yield return null;
		}
		// Update moves only the newest message; an older one ending here leaves it moving.
		if(message == missMessage) {
			isMoving = false;
		}
		Destroy(message);
	}

	private void moveMessage() {
		isMoving = true;
	}

    public void activate() {
		missMessage = Instantiate(Resources.Load("Prefabs/miss message")) as GameObject;
		missMessage.transform.SetParent(missMessageCanvas.transform, false);
		missMessage.SetActive(true);
		// The label is placed one unit above the target pawn's current position.
		missMessage.transform.position = new Vector3(Attack.instance.target.getPawn().currentPosition.x, Attack.instance.target.getPawn().currentPosition.y + 1, 0);
		moveMessage();
		StartCoroutine(fadeMessage(missMessage));
	}
}
