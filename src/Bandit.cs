/*
 * Builds an enemy near the party's level that rolls twelve-sided attack and eight-sided speed dice
 * and gets abilities from AbilityLoader.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bandit : Enemy {
    public Bandit(int playerLevelAvg) {
        // The implicit base constructors have already rolled stats through BasePawn.genStats. This
        // call rerolls them near the party average and overwrites them.
        genStats(playerLevelAvg);
        calcXpValue();
        calcGoldDropped();
        assignAbilities();
        spritePrefabPath = "Prefabs/bandit";
        portrait = Resources.Load<Sprite>("Art/bandit");
    }

    public override void genAttack() {
        attack = 0;
        maxAttack = 0;
        for (int i = 0; i < level; i++) {
            attack += UnityEngine.Random.Range(1, 13);
            maxAttack += 12;
        }
        // Example: at level 2 with rolls 8 and 4, attack is 12 and max is 24, so the modifier is
        // 12/24*12 = 6.
        attackModifier = (float)attack / maxAttack * attack;
    }

    public override void genSpeed() {
        speed = 0;
        for (int i = 0; i < level; i++) {
            speed += UnityEngine.Random.Range(1, 9);
        }
    }

    public override void assignAbilities() {
        Ability slash = AbilityLoader.getAbility("Slash");
        Ability overhead = AbilityLoader.getAbility("Overhead Swing");
        Ability hobble = AbilityLoader.getAbility("Hobble");
        Ability move = AbilityLoader.getAbility("Move");
        abilities.AddRange(new List<Ability>() { slash, overhead, move });
    }
}
