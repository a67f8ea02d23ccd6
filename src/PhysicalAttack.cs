public class PhysicalAttack : Effect {
    public PhysicalAttack(int amount, int duration) {
        name = "physical attack";
        this.amount = amount;
        this.duration = duration;
    }

    public override void applyEffect() {
        // The pawn on the chosen target tile loses amount health, which can leave it below zero.
        Attack.instance.target.getPawn().currentHealth -= amount;
    }
}
