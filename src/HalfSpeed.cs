/*
 * An effect named half speed, lasting a random 30 to 59.
 */
using UnityEngine;

public class HalfSpeed : Effect {
    public HalfSpeed() {
        name = "half speed";
        duration = UnityEngine.Random.Range(30, 60);
    }
}
