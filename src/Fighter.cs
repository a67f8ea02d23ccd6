/*
 * A hero with twelve-sided attack dice, eight-sided defense dice and a fixed sword ability set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fighter : Hero
{
    public Fighter() {
        name = "Ted";
        // Hero's constructor has already rolled stats and cost under the name Bob. These calls
        // reroll both, so cost matches the final level.
        genStats();
        calcCostToHireAndSalary();
        assignAbilities();
        spritePrefabPath = "Prefabs/fighter";
        portrait = Resources.Load<Sprite>("Art/fighter");
    }

    public override void genAttack() {
        attack = 0;
        maxAttack = 0;
        for (int i = 0; i < level; i++) {
            attack += UnityEngine.Random.Range(1, 13);
            maxAttack += 12;
        }
        attackModifier = (float)attack / maxAttack * attack;
    }

    public override void genPhysicalDefense() {
        physicalDefense = 0;
        maxPhysicalDefense = 0;
        for (int i = 0; i < level; i++) {
            physicalDefense += UnityEngine.Random.Range(1, 9);
            maxPhysicalDefense += 8;
        }
        // Unlike the base formula, defense isn't halved first. At level 1, a roll of 6 of 8 gives
        // 6/8*6 = 4.5.
        physicalDefenseModifier = (float)physicalDefense / maxPhysicalDefense * physicalDefense;
    }

    public override void assignAbilities() {
        Ability slash = AbilityLoader.getAbility("Slash");
        Ability overhead = AbilityLoader.getAbility("Overhead Swing");
        Ability hobble = AbilityLoader.getAbility("Hobble");
        abilities.AddRange(new List<Ability>() { slash, overhead, hobble });
    }
}
