/*
 * Shows an incident in the shared pop-up and chooses what OK does. For most incidents it just
 * closes. For combat it also sets the combat flag and loads the combat scene.
 */
using UnityEngine;
using UnityEngine.Events;

// wrapper for IncidentPopUp
public class CallIncidentPopUp
{
    UnityAction okActionNotCombat;
    UnityAction okActionCombat;
    IncidentPopUp incidentPopUp;

    /// <summary>
    /// Both delegates are built once and reused on every call.
    /// </summary>
    public CallIncidentPopUp() {
        incidentPopUp = IncidentPopUp.Instance();
        okActionNotCombat = new UnityAction(okPressedNotCombat);
        okActionCombat = new UnityAction(okPressedCombat);
    }

    public void callPopUp(Incident i) {
        // special case for the combat incident
        if (i.name.Equals("combat")) {
            incidentPopUp.PopUp(i.name, i.description, okActionCombat);
        }
        else{
            incidentPopUp.PopUp(i.name, i.description, okActionNotCombat);
        }
    }

    void okPressedNotCombat() {
        incidentPopUp.ClosePopUp();
    }

    void okPressedCombat() {
        incidentPopUp.ClosePopUp();
        GameController.instance.inCombat = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("combat");
    }
}
