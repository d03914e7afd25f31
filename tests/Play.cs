using System.IO;
using MergeAndRun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as the start does: one game server and hub for the whole run, a
/// scene loaded anew for each test, and what the game prints kept for its assertions.
/// </summary>
public static class Play
{
    public static readonly string Url = Game.Boot(true);
    public static GameObject Manager = Game.Make_Manager(Url);
    static readonly float[] respawn = GamePlaydatas.ANGEL_RESPAWN_TIME_Arr;
    static StringWriter printed;

    public static string Printed => printed.ToString();

    /// <param name="respawn_Time">The attackers' respawn time, when not the game's own.</param>
    public static void Load(string scene, float respawn_Time = 0)
    {
        GamePlaydatas.isUsingBooster_1 = false;
        GamePlaydatas.isUsingBooster_2 = false;
        GamePlaydatas.ANGEL_RESPAWN_TIME_Arr = respawn_Time > 0 ? new[] { respawn_Time } : respawn;
        printed = new StringWriter();
        System.Console.SetOut(printed);
        SceneManager.LoadScene(scene);
        Host.Run(0);
    }

    public static void Send(string name, string method) => GameObject.Find(name).SendMessage(method);

    /// <summary>Whether an object of that name is active.</summary>
    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static string Trigger(Component c) => c.GetComponent<Animator>().LastTrigger;
}
