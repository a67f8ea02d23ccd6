using UnityEngine;

public class Effect
{
    public int duration { get; set; }
    public string name { get; set; }
    public int amount { get; set; }		// used for various effects like +/- attack, speed, critChance etc.

    public Effect() {
        // Defaults mean no duration, empty name and no change until a subclass sets them.
        duration = 0;
        name = "";
        amount = 0;
    }

    public virtual void applyEffect() { }
}
