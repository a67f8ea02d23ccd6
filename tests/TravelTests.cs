/*
 * Tests of the travel scenes, driven through Play with fixed seeds. They start in Grassland and
 * let time pass with waits, then check the wagon's speed and distance, the scene objects it moves
 * and the incident pop-ups. Travel must pause while a pop-up is open and resume after ok. The
 * checks cover biome changes at the end of a biome's length and pixel snapping as the show command
 * prints it. The last test calls the biome classes directly, without the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TravelTests
{
    [Fact]
    public void JourneyStartsInGrasslandWithTheCaravanInfo()
    {
        Play.Start(1);
        Play.Do("wait 0.1");
        Assert.Equal("Grassland", SceneManager.GetActiveScene().name);
        Assert.IsType<Grassland>(GameController.instance.currentBiome);
        Assert.Equal(3, CaravanController.instance.party.OfType<Fighter>().Count());
        string info = GameObject.Find("caravan info").GetComponent<Text>().text;
        // The miles figure at the end is left out because it changes as the wagon travels.
        Assert.StartsWith("Heroes: 3\nFood: 100\nMoney: 100\nMiles Travelled: ", info);
    }

    [Fact]
    public void TravelMovesAtTheBiomeSpeedAndAPopUpPausesIt()
    {
        Play.Start(1);
        GameController.instance.currentBiome = new Desert();
        Transform wagon = GameObject.Find("wagon").transform;
        Transform background = GameObject.Find("background").transform;
        float miles = CaravanController.instance.distanceTravelled;
        float wagonX = wagon.position.x;
        Play.Do("wait 1");
        // Full speed is 5, times the Desert modifier: 5 × 0.75 = 3.75.
        Assert.Equal(3.75f, CaravanController.instance.wagonSpeed);
        Assert.Equal(miles + 3.75f, CaravanController.instance.distanceTravelled, 2);
        // The wagon's x falls by the distance covered, 3.75 in one second.
        Assert.Equal(wagonX - 3.75f, wagon.position.x, 2);
        Assert.NotEqual(0f, background.position.y);

        Play.UntilIncident("add supplies");
        miles = CaravanController.instance.distanceTravelled;
        wagonX = wagon.position.x;
        float backgroundY = background.position.y;
        // With the pop-up open, a second passes without moving the distance, the wagon or the
        // background.
        Play.Do("wait 1");
        Assert.Equal(miles, CaravanController.instance.distanceTravelled);
        Assert.Equal(wagonX, wagon.position.x);
        Assert.Equal(backgroundY, background.position.y);
    }

    [Fact]
    public void AddSuppliesGivesFiftyFoodAndOkResumes()
    {
        Play.Start(2);
        int food = CaravanController.instance.amountOfFood;
        Play.UntilIncident("add supplies");
        // The food is added as soon as the pop-up appears, before ok is clicked.
        Assert.Equal(food + 50, CaravanController.instance.amountOfFood);
        Assert.Contains("50 food", GameObject.Find("incident description").GetComponent<Text>().text);
        Transform canvas = GameObject.Find("Canvas").transform;
        // The panel is the Canvas's last child, so it is drawn over the other UI.
        Assert.Equal("incident panel", canvas.GetChild(canvas.childCount - 1).name);
        Play.Do("click ok");
        Assert.Null(Play.PopUpTitle());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HalfSpeedLastsItsDurationThenFullSpeed()
    {
        Play.Start(3);
        Play.UntilIncident("muddy trail");
        Play.Do("click ok", "wait 1");
        // The muddy trail halves full speed: 5 to 2.5.
        Assert.Equal(2.5f, CaravanController.instance.wagonSpeed);
        // A fresh half speed lasting 2 seconds: still 2.5 after 1.5 seconds, and back to 5 once
        // 2.5 seconds have passed.
        CaravanController.instance.applyHalfSpeed(new HalfSpeed { duration = 2 });
        Play.Do("wait 1.5");
        Assert.Equal(2.5f, CaravanController.instance.wagonSpeed);
        Play.Do("wait 1");
        Assert.Equal(5f, CaravanController.instance.wagonSpeed);
    }

    [Fact]
    public void CombatIncidentOpensTheBattle()
    {
        Play.Start(4);
        Play.UntilIncident("combat");
        string printed = Play.Do("click ok");
        Assert.True(GameController.instance.inCombat);
        Assert.Equal("combat", SceneManager.GetActiveScene().name);
        Assert.Contains("-- scene combat --", printed);
    }

    [Fact]
    public void JourneyPassesIntoTheNextBiomeAfterItsLength()
    {
        Play.Start(5);
        Biome grassland = GameController.instance.currentBiome;
        // Reaching the biome's length changes the biome on the next update.
        CaravanController.instance.distanceTravelled = grassland.getLength();
        Play.Do("wait 0.1");
        Assert.NotSame(grassland, GameController.instance.currentBiome);
        // The new scene is named after the new biome's class.
        Assert.Equal(GameController.instance.currentBiome.GetType().Name, SceneManager.GetActiveScene().name);
        Assert.InRange(GameController.instance.currentBiome.getLength(), 150, 299);
    }

    [Fact]
    public void PixelSnapDrawsOnThePixelGridAndPutsTheSpriteBack()
    {
        Play.Start(6);
        Play.Do("wait 0.1");
        string printed = Play.Do("show");
        Match drawn = Regex.Match(printed, @"wagon \((-?[\d.]+), (-?[\d.]+)");
        float x = float.Parse(drawn.Groups[1].Value, CultureInfo.InvariantCulture);
        float actual = GameObject.Find("wagon").transform.position.x;
        // The drawn x is a whole number of sixteenths, so 16 pixels make up one unit.
        Assert.Equal(Math.Round(x * 16), x * 16, 3);
        Assert.NotEqual(actual, x);
        // The true position differs from the drawn one by at most half a pixel, 1/32, and is kept
        // afterwards.
        Assert.InRange(Math.Abs(actual - x), 0, 1 / 32f);

        // An object with a renderer but no sprite snaps to the assets' pixels.
        GameObject marker = new GameObject("marker");
        marker.transform.position = new Vector3(1.03f, 0.5f, 0);
        marker.AddComponent<Renderer>();
        marker.AddComponent<PixelSnap>();
        Play.Do("wait 0.1");
        printed = Play.Do("show");
        Assert.DoesNotContain("Exception", printed);
        // 1.03 × 16 = 16.48 rounds to 16, giving 1; 0.5 × 16 = 8, giving 0.5.
        Assert.Contains("marker (1, 0.5, 0)", printed);
        Assert.Equal(1.03f, marker.transform.position.x);
    }

    [Fact]
    public void BiomesHoldTheirSpeedIncidentsAndEnemies()
    {
        Dictionary<Biome, float> speeds = new Dictionary<Biome, float> {
            { new Grassland(), 1f }, { new Desert(), 0.75f }, { new Swamp(), 0.85f }, { new Badlands(200), 1f } };
        foreach (KeyValuePair<Biome, float> biome in speeds)
        {
            Assert.Equal(biome.Value, biome.Key.getWagonSpeedMod());
            Assert.Equal("bandit", biome.Key.pickEnemyForEncounter());
            Assert.True(biome.Key.isIncidentPresent("broken wheel"));
            // Incident names match only in their exact case.
            Assert.False(biome.Key.isIncidentPresent("Broken Wheel"));
            Assert.Equal(biome.Key is Grassland, biome.Key.isIncidentPresent("combat"));
            Assert.Equal(!(biome.Key is Desert), biome.Key.isIncidentPresent("muddy trail"));
        }
        Assert.Equal(200, new Badlands(200).getLength());
        // The base Biome has no enemies to pick from, so asking for one throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => new Biome().pickEnemyForEncounter());
    }
}
