using System.Collections.Generic;
using UnityEngine;

public class BasePawn
{
    public GameObject sprite;
    public GameObject healthBar;
    public Sprite portrait;

    public Animator anim;

    public List<Effect> activeEffects = new List<Effect>();
    public List<Ability> abilities = new List<Ability>();
    public string spritePrefabPath = "Prefabs/character_template";

    public int attack { get; set; }
    public int maxAttack { get; set; }
    public float attackModifier { get; set; }
    public int magic { get; set; }
    public int physicalDefense { get; set; }
    public int maxPhysicalDefense { get; set; }
    public float physicalDefenseModifier { get; set; }
    public int magicDefense { get; set; }
    public int speed { get; set; }
    public int level { get; set; }

    public int maxHealth { get; set; }
    public int currentHealth { get; set; }

    // how much stored up ap the character has
    public int ap { get; set; }
    // controls how many times the enemy ai will mess around trying to decide what to do before it just passes its turn
    public int maxAbilityTries { get; set; }

    public Vector3 currentPosition { get; set; }

    // tile in battle grid that current char is on
    public Tile currentTile { get; set; }

    /// <summary>
    /// Every subclass constructor runs this first, so stats are rolled here and again if the
    /// subclass calls genStats itself.
    /// </summary>
    public BasePawn() {
        genStats();
    }

    /// <summary>
    /// genLevel must run first; every other roll loops once per level.
    /// </summary>
    public virtual void genStats() {
        genLevel();
        genAttack();
        genMagic();
        genPhysicalDefense();
        genMagicDefense();
        genSpeed();
        genHealth();
        ap = 0;
    }

    public virtual void genLevel() {
        // Range with ints excludes the upper bound, so level is 1 to 20.
        level = UnityEngine.Random.Range(1, 21);
    }
    
    // sum of a random number between 1 and 6 for every level
    // people might want different sides on their dice
    // so this should be overridden in subclasses that want it 
    public virtual void genAttack() {
        attack = 0;
        maxAttack = 0;
        for (int i = 0; i < level; i++) {
            attack += UnityEngine.Random.Range(1, 7);
            maxAttack += 6;
        }
        // With level 0 or less maxAttack is 0 and this divides 0 by 0 as floats, giving NaN rather
        // than throwing.
        attackModifier = (float)attack / maxAttack * attack;
    }

    public virtual void genMagic() {
        magic = 0;
        for (int i = 0; i < level; i++) {
            magic += UnityEngine.Random.Range(1, 7);
        }
    }

    public virtual void genPhysicalDefense() {
        physicalDefense = 0;
        maxPhysicalDefense = 0;
        for (int i = 0; i < level; i++) {
            physicalDefense += UnityEngine.Random.Range(1, 7);
            maxPhysicalDefense += 6;
        }
        // physicalDefense / 2 is integer division before the cast, e.g. 7 of max 12 gives 3 / 12 *
        // 7 = 1.75.
        physicalDefenseModifier = (float)(physicalDefense / 2) / maxPhysicalDefense * physicalDefense;
    }

    public virtual void genMagicDefense() {
        magicDefense = 0;
        for (int i = 0; i < level; i++) {
            magicDefense += UnityEngine.Random.Range(1, 7);
        }
    }

    public virtual void genSpeed() {
        speed = 0;
        for (int i = 0; i < level; i++) {
            speed += UnityEngine.Random.Range(1, 7);
        }
    }

    public virtual void genHealth() {
        maxHealth = 0;
        for (int i = 0; i < level; i++) {
            maxHealth += UnityEngine.Random.Range(1, 7);
        }
        // Pawns start at full health.
        currentHealth = maxHealth;
    }

    public virtual void assignAbilities() { }
}
