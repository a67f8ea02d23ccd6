/*
 * Shows the caravan's crew size, food, money and distance on this object's Text label, rebuilding
 * the text every frame from CaravanController's shared instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CaravanInfoManager : MonoBehaviour {

    Text text;

    void Awake() {
        text = GetComponent<Text> ();
    }

    void Update() {
        // Rewritten every frame, so the label picks up changes in the controller without any
        // event.
        text.text = "Heroes: " + CaravanController.instance.crewSize.ToString() +
            "\nFood: " + CaravanController.instance.amountOfFood.ToString() +
            "\nMoney: " + CaravanController.instance.money.ToString() +
            "\nMiles Travelled: " + CaravanController.instance.distanceTravelled.ToString();
    }
}
