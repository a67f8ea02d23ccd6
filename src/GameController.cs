using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The journey: the current biome, the biome changes and the incidents on the way, kept across
/// scenes. Only the first instance becomes the static one.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance = null;
    public const float milesBetweenIncidents = 20f;
    public bool inCombat = false;
    public Biome currentBiome;
    static string[] incidentNames = { "broken wheel", "add supplies", "muddy trail", "combat" };
    float biomeStartDistance = 0f;
    float nextIncidentDistance = milesBetweenIncidents;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        currentBiome = new Grassland();
        loadCurrentBiome();
    }

    /// <summary>
    /// Nothing happens in combat or while a pop-up pauses the game.
    /// </summary>
    private void Update()
    {
        if (inCombat || Time.timeScale == 0)
            return;

        float distance = CaravanController.instance.distanceTravelled;
        if (distance - biomeStartDistance >= currentBiome.getLength())
        {
            biomeStartDistance = distance;
            enterNextBiome();
        }
        else if (distance >= nextIncidentDistance)
        {
            nextIncidentDistance += milesBetweenIncidents;
            // Only the incidents that the biome lists can happen in it.
            string incidentName = incidentNames[Random.Range(0, incidentNames.Length)];
            if (currentBiome.isIncidentPresent(incidentName))
                startIncident(incidentName);
        }
    }

    public void loadCurrentBiome()
    {
        SceneManager.LoadScene(currentBiome.GetType().Name);
    }

    void enterNextBiome()
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                currentBiome = new Grassland();
                break;
            case 1:
                currentBiome = new Desert();
                break;
            case 2:
                currentBiome = new Swamp();
                break;
            default:
                currentBiome = new Badlands(Random.Range(150, 300));
                break;
        }
        loadCurrentBiome();
    }

    /// <summary>
    /// Applies the incident's effect, then shows it; combat has no effect until OK is pressed.
    /// </summary>
    void startIncident(string incidentName)
    {
        switch (incidentName)
        {
            case "add supplies":
                new AddSupplies().applyEffect();
                break;
            case "broken wheel":
            case "muddy trail":
                CaravanController.instance.applyHalfSpeed(new HalfSpeed());
                break;
        }
        new CallIncidentPopUp().callPopUp(new Incident(incidentName));
    }
}
