/// <summary>
/// An effect with duration -1 that adds 50 food to the caravan.
/// </summary>
public class AddSupplies : Effect {
    public AddSupplies() {
        duration = -1;
        name = "add supplies";
    }

    public override void applyEffect() {
        CaravanController.instance.amountOfFood += 50;
    }
}
