using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The incident pop-up of a biome scene. It stays on an active object and shows or hides its
/// panel, so that it is found while the panel is hidden.
/// </summary>
public class IncidentPopUp : MonoBehaviour
{
    public GameObject panel;
    public Text title;
    public Text description;
    public Button okButton;
    static IncidentPopUp instance = null;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    public static IncidentPopUp Instance() {
        return instance;
    }

    /// <summary>
    /// Shows the panel and pauses the game; OK calls okAction only, replacing an earlier listener.
    /// </summary>
    public void PopUp(string title, string description, UnityAction okAction) {
        panel.SetActive(true);
        this.title.text = title;
        this.description.text = description;
        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(okAction);
        Time.timeScale = 0;
    }

    public void ClosePopUp() {
        panel.SetActive(false);
        Time.timeScale = 1;
    }
}
