/*
 * Enemy pawns get xp and gold rewards, a retry limit for ability choice, and levels rolled around
 * the party's average level.
 */
using UnityEngine;

public class Enemy : BasePawn
{
    public int xpValue { get; set; }
    public int goldDropped { get; set; }

    public Enemy() {
        // Random.Range with int bounds excludes the upper bound, so this gives 3 to 5.
        maxAbilityTries = Random.Range(3, 6);
    }

    public Enemy(int playerLevelAvg) {
        // BasePawn's constructor has already rolled stats at a level from 1 to 20. These are
        // overwritten here.
        genStats(playerLevelAvg);
        maxAbilityTries = Random.Range(3, 6);
    }

    /// <summary>
    /// Overloads rather than overrides BasePawn.genStats, so only calls with a level argument
    /// reach it.
    /// </summary>
    public void genStats(int playerLevelAvg) {
        genLevel(playerLevelAvg);
        genAttack();
        genMagic();
        genPhysicalDefense();
        genMagicDefense();
        genSpeed();
        genHealth();
        ap = 0;
    }

    public void genLevel(int playerLevelAvg) {
        // Gives the average minus 2 to the average plus 2, so 5 yields 3 to 7. An average of 1 can
        // yield -1 to 3. At a level of 0 or below, every per-level loop runs zero times.
        level = Random.Range(playerLevelAvg - 2, playerLevelAvg + 3);
    }

    public virtual void calcXpValue() {
        xpValue = 0;
        for (int i = 0; i < level; i++) {
            xpValue += Random.Range(0, 7);
        }
    }

    public virtual void calcGoldDropped() {
        goldDropped = 0;
        for (int i = 0; i < level; i++) {
            goldDropped += Random.Range(0, 11);
        }
    }
}
