/*
 * Tests of the battle scene, driven through Play. Each test starts the game with a fixed seed,
 * opens a battle through the combat pop-up and plays on until a hero's turn. It then steers the
 * battle with example commands (clicks, keys, waits), or by setting pawn fields and calling
 * CombatManager and Attack directly. Finally it asserts on named scene objects, printed text and
 * the combat state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Reads the bandits from the live turn order, so the result follows turn order and holds only
    /// bandits still in it.
    /// </summary>
    static List<Bandit> Bandits()
    {
        return CombatManager.instance.turnOrder.OfType<Bandit>().ToList();
    }

    /// <summary>
    /// Looks the button up by its scene object name on every call, so it reports the flag as it
    /// stands after the last update.
    /// </summary>
    static bool Interactable(string button)
    {
        return GameObject.Find(button).GetComponent<Button>().interactable;
    }

    [Fact]
    public void BattleSetupPlacesBothSidesAndOrdersTurnsBySpeed()
    {
        Play.ToCombat(1);
        CombatManager combat = CombatManager.instance;
        // Tile and pawn link both ways: each hero's tile hands back that same hero.
        Assert.All(CaravanController.instance.party, hero => Assert.Same(hero, hero.currentTile.getPawn()));
        Assert.All(CaravanController.instance.party, hero => Assert.Contains(hero.currentTile, combat.pGrid.tiles));
        Assert.NotEmpty(Bandits());
        Assert.All(Bandits(), bandit => Assert.Contains(bandit.currentTile, combat.eGrid.tiles));
        // The bandits' levels together stay within the party's level sum.
        Assert.True(Bandits().Sum(bandit => bandit.level) <= CaravanController.instance.partyLevelSum);
        // The turn order has one entry for each hero and bandit, counted together.
        Assert.Equal(CaravanController.instance.party.Count + Bandits().Count, combat.turnOrder.Count);
        // The round robin keeps the fastest-first order as a cycle: speed rises once at most.
        int rises = Enumerable.Range(0, combat.turnOrder.Count)
            .Count(i => combat.turnOrder[i].speed < combat.turnOrder[(i + 1) % combat.turnOrder.Count].speed);
        // For example, speeds 9, 7, 5 rotated once give 7, 5, 9: only 5 to 9 is a rise, and the
        // wrap from 9 back to 7 is not.
        Assert.True(rises <= 1);
        // The pawn whose turn it is sits last, because taking a turn moves the front pawn to the
        // end.
        Assert.Equal(combat.turnOrder.Last(), combat.currentPawn);
        // The indicator is found under its instantiated name, with the "(Clone)" suffix, and must
        // be active.
        Assert.True(GameObject.Find("turn indicator(Clone)").activeSelf);
    }

    [Fact]
    public void ASpeedZeroBanditTakesItsTurnAfterEveryFasterPawn()
    {
        // A party level sum of 4 gives bandits of level 0 or less, and so of speed 0.
        Play.ToCombat(387);
        CombatManager combat = CombatManager.instance;
        // The first turn moved the fastest pawn to the end; it goes back in front.
        List<BasePawn> order = combat.turnOrder.Take(combat.turnOrder.Count - 1).Prepend(combat.currentPawn).ToList();
        // The seed must yield at least one speed-0 bandit, or the ordering check below proves
        // nothing about them.
        Assert.Contains(order, pawn => pawn is Bandit && pawn.speed == 0);
        // OrderByDescending is a stable sort, so equality holds only if speeds never rise from one
        // pawn to the next.
        Assert.Equal(order.OrderByDescending(pawn => pawn.speed), order);
    }

    [Fact]
    public void PlayerAttackMissesOrHitsAChosenTarget()
    {
        Play.ToCombat(2);
        BasePawn hero = CombatManager.instance.currentPawn;
        // Four ap pays for two slashes at 2 ap each: 4 to 2 after the miss, then 2 to 0 after the
        // hit.
        hero.ap = 4;
        // With a speed of 1000, a bandit makes the first slash miss, since the chance is hero
        // speed over 2000.
        Bandits().ForEach(bandit => bandit.speed = 1000);
        Play.Do("click slash button");
        Tile first = Attack.instance.target;
        Assert.Equal(CombatManager.instance.attackSelectColor, first.quad.GetComponent<Renderer>().material.color);
        Assert.StartsWith("Chance to hit: ", GameObject.Find("hitchance").transform.GetChild(0).GetComponent<Text>().text);
        // Escape cancels targeting: the tile gets its default colour back and the hit-chance panel
        // is gone.
        Play.Do("key Escape");
        Assert.Equal(CombatManager.instance.defaultTileColor, first.quad.GetComponent<Renderer>().material.color);
        Assert.Null(GameObject.Find("hitchance"));

        // The wait gives the miss text time to appear and rise.
        string printed = Play.Do("click slash button", "key Return", "wait 0.7");
        Assert.Contains("Sound: sword hit", printed);
        Assert.Contains("MISS!", printed);
        Assert.True(GameObject.Find("miss text").transform.position.y > first.getPawn().currentPosition.y + 1);
        Assert.Equal(2, hero.ap);

        Bandit bandit = (Bandit)first.getPawn();
        // With the defender at speed 1, the chance is hero speed over 2, so any hero of speed 2 or
        // more is sure to hit.
        bandit.speed = 1;
        // Health of 100 makes the damage easy to read: 80 left means 20 damage.
        bandit.currentHealth = bandit.maxHealth = 100;
        // The wait lets the miss finish. Targeting may start on another tile; Tab moves to the
        // next one, and the assertion checks it reached the first.
        Play.Do("wait 1", "click slash button");
        if (Attack.instance.target != first)
            Play.Do("key Tab");
        Assert.Same(first, Attack.instance.target);
        Play.Do("key Return", "wait 1");
        Assert.Equal(80, bandit.currentHealth);
        // The bar fills to current over max health: 80 / 100 = 0.8.
        Assert.Equal(0.8f, bandit.healthBar.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
        Assert.Equal(0, hero.ap);
    }

    [Fact]
    public void PlayerMovesToAFreeNeighbouringTile()
    {
        Play.ToCombat(3);
        BasePawn hero = CombatManager.instance.currentPawn;
        Tile start = hero.currentTile;
        Play.Do("click move button");
        // Choosing move selects a target tile at once and paints it in the movement colour.
        Assert.Equal(CombatManager.instance.movementSelectColor, MovePawn.instance.moveTarget.quad.GetComponent<Renderer>().material.color);
        Play.Do("key Tab");
        Tile target = MovePawn.instance.moveTarget;
        // Tab picks another target, and it must be one of the start tile's possible moves.
        Assert.Contains(target, start.possibleMoves);
        Play.Do("key Return");
        Assert.Same(target, hero.currentTile);
        Assert.Same(hero, target.getPawn());
        Assert.False(start.isOccupied());
        // The sprite is placed at the new tile's quad.
        Assert.Equal(target.quad.transform.position.x, hero.sprite.transform.position.x);
        Assert.Equal(2, hero.ap);
        // After moving, control returns to choosing an ability.
        Assert.Equal(PlayerController.PlayerStates.CHOOSEABILITY, PlayerController.instance.currentState);
    }

    [Fact]
    public void EndTurnPassesTheTurnOn()
    {
        Play.ToCombat(4);
        BasePawn hero = CombatManager.instance.currentPawn;
        Play.Do("click end turn");
        Assert.NotSame(hero, CombatManager.instance.currentPawn);
        // Ending the turn sends the hero to the end; the next pawn then comes off the front to the
        // end too, leaving the hero second to last.
        Assert.Same(hero, CombatManager.instance.turnOrder[CombatManager.instance.turnOrder.Count - 2]);
    }

    [Fact]
    public void EnemyTurnAttacksOrMovesThenPassesTheTurn()
    {
        Play.ToCombat(5);
        List<BasePawn> turnOrder = CombatManager.instance.turnOrder;
        // This ends up to ten hero turns until a bandit stands at the front of the order, so it
        // acts next.
        for (int i = 0; i < 10 && !(turnOrder[0] is Bandit); i++)
        {
            Play.Do("click end turn");
            Play.Until(() => PlayerController.instance.isPlayerTurn);
        }
        BasePawn bandit = turnOrder[0];
        Tile tile = bandit.currentTile;
        int ap = bandit.ap;
        // Output is gathered from ending the turn until the bandit's turn is over.
        string printed = Play.Do("click end turn") + Play.Until(() => CombatManager.instance.currentPawn != bandit);
        Assert.Contains("Enemy making decision...", printed);
        Assert.True(bandit.ap < ap + 3);
        // The bandit either struck (the sword sound) or left its tile.
        Assert.True(printed.Contains("Sound: sword hit") || bandit.currentTile != tile);
    }

    [Fact]
    public void LastEnemyDownWinsAndTheJourneyGoesOn()
    {
        Play.ToCombat(6);
        // The distance is recorded so the check below can show travel resumed from 10, not from
        // zero.
        CaravanController.instance.distanceTravelled = 10;
        // Tough, fast heroes go first and cannot fall; bandits with 1 health drop to any hit.
        CaravanController.instance.party.ForEach(hero => { hero.currentHealth = 1000; hero.speed = 1000; });
        Bandits().ForEach(bandit => { bandit.currentHealth = 1; bandit.speed = 1; });
        string printed = "";
        Play.Until(() => {
            // The instance is checked first because the battle scene, and this controller with it,
            // goes away on the switch back to Grassland.
            if (PlayerController.instance && PlayerController.instance.isPlayerTurn)
                printed += Play.Do(CombatManager.instance.currentPawn.ap >= 2 ? "click slash button" : "click end turn", "key Return", "wait 1");
            return SceneManager.GetActiveScene().name == "Grassland";
        });
        Assert.Contains("You win!", printed);
        Assert.False(GameController.instance.inCombat);
        // Travel has resumed after the win, though by less than 10 miles.
        Assert.InRange(CaravanController.instance.distanceTravelled, 10, 19);
    }

    [Fact]
    public void LastHeroDownLosesAndTheBattleStaysLost()
    {
        Play.ToCombat(7);
        // Slow heroes with 1 health fall to the fast bandits' first hits.
        CaravanController.instance.party.ForEach(hero => { hero.currentHealth = 1; hero.speed = 1; });
        Bandits().ForEach(bandit => bandit.speed = 1000);
        Play.Until(() => {
            if (PlayerController.instance.isPlayerTurn)
                Play.Do("click end turn");
            return CombatStateMachine.instance.currentState == CombatStateMachine.BattleStates.LOSE;
        });
        // Six more seconds show the lost battle stays put: no further enemy decisions, no state
        // change and no scene change.
        string printed = Play.Do("wait 6");
        Assert.Contains("You lose!", printed);
        Assert.DoesNotContain("Enemy making decision", printed);
        Assert.Equal(CombatStateMachine.BattleStates.LOSE, CombatStateMachine.instance.currentState);
        Assert.Equal("combat", SceneManager.GetActiveScene().name);
        // Downed heroes are taken out of the turn order.
        Assert.Empty(CombatManager.instance.turnOrder.OfType<Hero>());
    }

    [Fact]
    public void TooltipShowsTheHoveredAbility()
    {
        Play.ToCombat(8);
        Play.Do("hover overhead swing button");
        // The tooltip gives the ability name and its cost on a second line.
        Assert.Equal("Overhead Swing\nCost: 3 ap", GameObject.Find("tooltip").transform.GetChild(0).GetComponent<Text>().text);
        Play.Do("leave overhead swing button");
        Assert.Null(GameObject.Find("tooltip"));
    }

    [Fact]
    public void MeleeTargetsOnlyTheFrontTileOfEachPairAndRangedTargetsAll()
    {
        Play.ToCombat(9);
        CombatManager combat = CombatManager.instance;
        Hero hero = CaravanController.instance.party[0];
        Bandit bandit = Bandits()[0];
        // Every tile is emptied, then one bandit and one hero are placed on several tiles at once,
        // just to mark those tiles occupied.
        foreach (Tile tile in combat.pGrid.tiles.Concat(combat.eGrid.tiles))
            tile.removePawn();
        combat.eGrid.tiles[0].addPawn(bandit);
        combat.eGrid.tiles[1].addPawn(bandit);
        combat.eGrid.tiles[3].addPawn(bandit);
        combat.pGrid.tiles[0].addPawn(hero);
        combat.pGrid.tiles[1].addPawn(hero);
        combat.pGrid.tiles[2].addPawn(hero);

        combat.currentPawn = hero;
        Attack.instance.attack = AbilityLoader.getAbility("Slash");
        Attack.instance.fillTargetList();
        // Enemy tiles 0 and 1 are both occupied, so only 0 can be targeted. Tile 3 is targetable
        // because tile 2 is empty.
        Assert.Equal(new[] { combat.eGrid.tiles[0], combat.eGrid.tiles[3] }, Attack.instance.possibleTargets);
        Attack.instance.attack = AbilityLoader.getAbility("Hobble");
        Attack.instance.fillTargetList();
        // Hobble ignores positions and reaches all three occupied enemy tiles.
        Assert.Equal(3, Attack.instance.possibleTargets.Count);

        combat.currentPawn = bandit;
        Attack.instance.attack = AbilityLoader.getAbility("Slash");
        Attack.instance.fillTargetList();
        // On the player grid, 1 is chosen over 0 from the occupied pair, and 2 is reachable alone.
        Assert.Equal(new[] { combat.pGrid.tiles[1], combat.pGrid.tiles[2] }, Attack.instance.possibleTargets);
    }

    [Fact]
    public void ChanceToHitIsSpeedOverTwiceTheDefendersCappedAtOne()
    {
        Play.ToCombat(10);
        Hero attacker = new Fighter { speed = 6 };
        // 6 / (2 × 5) = 0.6.
        Assert.Equal(0.6f, Attack.instance.calcChanceToHit(attacker, new Fighter { speed = 5 }));
        attacker.speed = 12;
        // 12 / (2 × 5) = 1.2, capped to 1.
        Assert.Equal(1f, Attack.instance.calcChanceToHit(attacker, new Fighter { speed = 5 }));
    }

    [Fact]
    public void TurnsGoRoundRobinAndTheLastSideStandingDecides()
    {
        Play.ToCombat(11);
        CombatManager combat = CombatManager.instance;
        BasePawn first = combat.turnOrder[0];
        // nextTurn returns the front pawn and moves it to the end.
        Assert.Same(first, combat.nextTurn());
        Assert.Same(first, combat.turnOrder.Last());

        combat.turnOrder.RemoveAll(pawn => pawn is Enemy);
        combat.checkIfWinOrLose();
        Assert.Equal(CombatStateMachine.BattleStates.WIN, CombatStateMachine.instance.currentState);
        // With no pawns at all the result is LOSE, so losing the heroes outweighs losing the
        // enemies.
        combat.turnOrder.Clear();
        combat.checkIfWinOrLose();
        Assert.Equal(CombatStateMachine.BattleStates.LOSE, CombatStateMachine.instance.currentState);
    }

    [Fact]
    public void AbilitiesCostingMoreThanTheApLeftAreDisabled()
    {
        Play.ToCombat(12);
        CombatManager.instance.currentPawn.ap = 2;
        // The wait lets an update refresh the buttons from the new ap.
        Play.Do("wait 0.1");
        Assert.True(Interactable("slash button"));
        // Overhead Swing costs 3 ap, more than the 2 left; Slash fits.
        Assert.False(Interactable("overhead swing button"));
        CombatManager.instance.currentPawn.ap = 1;
        Play.Do("wait 0.1");
        // With 1 ap, Hobble costs more than is left, while move costs at most 1.
        Assert.False(Interactable("hobble button"));
        Assert.True(Interactable("move button"));
        CombatManager.instance.currentPawn.ap = 0;
        Play.Do("wait 0.1");
        Assert.False(Interactable("move button"));
    }

    [Fact]
    public void PawnStatsFollowTheirLevel()
    {
        Play.Start(14);
        Fighter fighter = new Fighter();
        Assert.InRange(fighter.level, 1, 20);
        // For example, level 4 gives a max attack of 48, a hiring cost of 200 and a salary of 20.
        Assert.Equal(12 * fighter.level, fighter.maxAttack);
        Assert.InRange(fighter.attack, fighter.level, fighter.maxAttack);
        Assert.InRange(fighter.physicalDefense, fighter.level, 8 * fighter.level);
        Assert.InRange(fighter.speed, fighter.level, 6 * fighter.level);
        Assert.InRange(fighter.maxHealth, fighter.level, 6 * fighter.level);
        Assert.Equal(fighter.maxHealth, fighter.currentHealth);
        Assert.Equal(50 * fighter.level, fighter.costToHire);
        Assert.Equal(5 * fighter.level, fighter.salary);
        Assert.Equal(new[] { "Slash", "Overhead Swing", "Hobble" }, fighter.abilities.Select(a => a.name));

        Bandit bandit = new Bandit(10);
        // A bandit's level falls within 2 of the level it is given.
        Assert.InRange(bandit.level, 8, 12);
        Assert.InRange(bandit.speed, bandit.level, 8 * bandit.level);
        Assert.InRange(bandit.xpValue, 0, 6 * bandit.level);
        Assert.InRange(bandit.goldDropped, 0, 10 * bandit.level);
        Assert.InRange(bandit.maxAbilityTries, 3, 5);
        Assert.Equal(new[] { "Slash", "Overhead Swing", "Move" }, bandit.abilities.Select(a => a.name));
    }

    [Fact]
    public void AnUnknownAbilityNameThrows()
    {
        Play.Start(13);
        Assert.Equal("physical attack", AbilityLoader.getAbility("Hobble").effect);
        // A name with no ability behind it throws instead of returning null.
        Assert.Throws<ArgumentOutOfRangeException>(() => AbilityLoader.getAbility("Fireball"));
    }
}
