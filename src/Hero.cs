/*
 * Hire cost is 50 per level and salary is a tenth of it, so level 3 gives 150 and 15.
 */
using UnityEngine;

public class Hero : BasePawn
{
    public int costToHire { get; set; }

    public int salary { get; set; }

    public string name { get; set; }

    public Hero() {
        name = "Bob";
        genStats();
        calcCostToHireAndSalary();
    }

    public virtual void calcCostToHireAndSalary() {
        costToHire = 50 * level;
        salary = costToHire / 10;
    }
}
