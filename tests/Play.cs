using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does, with its scenes and commands, and reads what it prints.
/// </summary>
static class Play
{
    static StringWriter output;

    public static void Start(int seed)
    {
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start(seed);
    }

    /// <summary>
    /// Runs example commands and returns what they printed.
    /// </summary>
    public static string Do(params string[] commands)
    {
        int start = output.ToString().Length;
        foreach (string command in commands)
            Program.Execute(command);
        return output.ToString().Substring(start);
    }

    public static string PopUpTitle()
    {
        return GameObject.Find("incident title")?.GetComponent<Text>().text;
    }

    /// <summary>
    /// Travels until the incident pops up; other pop-ups are closed without their action.
    /// </summary>
    public static void UntilIncident(string name)
    {
        for (int i = 0; i < 400 && PopUpTitle() != name; i++)
        {
            if (PopUpTitle() != null)
                IncidentPopUp.Instance().ClosePopUp();
            Do("wait 0.5");
        }
        Assert.Equal(name, PopUpTitle());
    }

    /// <summary>
    /// Opens a battle through a combat pop-up and plays on until a hero's turn.
    /// </summary>
    public static void ToCombat(int seed)
    {
        Start(seed);
        new CallIncidentPopUp().callPopUp(new Incident("combat"));
        Do("click ok");
        Until(() => PlayerController.instance.isPlayerTurn);
    }

    /// <summary>
    /// Plays on half a second at a time until the condition holds; returns what was printed.
    /// </summary>
    public static string Until(Func<bool> condition)
    {
        string printed = "";
        for (int i = 0; i < 200 && !condition(); i++)
            printed += Do("wait 0.5");
        Assert.True(condition());
        return printed;
    }
}
