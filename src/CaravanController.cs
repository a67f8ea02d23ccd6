using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The caravan: its party, supplies and travel, kept across scenes. Only the first instance becomes
/// the static one.
/// </summary>
public class CaravanController : MonoBehaviour
{
    public static CaravanController instance = null;
    public const float baseWagonSpeed = 5f;     // miles a second
    public List<Hero> party = new List<Hero>();
    public int amountOfFood = 100;
    public int money = 100;
    public float distanceTravelled = 0f;
    public float wagonSpeed;
    float halfSpeedEndTime;

    public int crewSize
    {
        get { return party.Count; }
    }

    public int partyLevelSum
    {
        get { return party.Sum(hero => hero.level); }
    }

    public int partyLevelAvg
    {
        get { return partyLevelSum / party.Count; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
        party.AddRange(new List<Hero>() { new Fighter(), new Fighter(), new Fighter() });
    }

    /// <summary>
    /// Nothing moves in combat, and a paused game (timeScale 0) adds no distance.
    /// </summary>
    private void Update()
    {
        if (GameController.instance.inCombat)
            return;

        wagonSpeed = baseWagonSpeed * GameController.instance.currentBiome.getWagonSpeedMod();
        if (Time.time < halfSpeedEndTime)
            wagonSpeed /= 2;
        distanceTravelled += wagonSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Halves the wagon speed for the effect's duration in seconds of game time.
    /// </summary>
    public void applyHalfSpeed(HalfSpeed halfSpeed)
    {
        halfSpeedEndTime = Time.time + halfSpeed.duration;
    }
}
