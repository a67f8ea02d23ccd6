/// <summary>
/// Pairs an incident name with the text the pop-up shows; GameController makes one for each
/// incident it starts. A name other than the four listed leaves description null.
/// </summary>
public class Incident
{
    public string name;
    public string description;

    public Incident(string name) {
        this.name = name;
        switch (name) {
            case "broken wheel":
                description = "A wheel of the wagon breaks, and the caravan crawls on until it is mended.";
                break;
            case "add supplies":
                description = "The caravan comes across an abandoned cart and adds 50 food to its supplies.";
                break;
            case "muddy trail":
                description = "The trail turns to mud, and the wagon slows down for a while.";
                break;
            case "combat":
                description = "Bandits block the road ahead. Prepare for battle!";
                break;
        }
    }
}
