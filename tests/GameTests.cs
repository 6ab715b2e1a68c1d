using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, on a PlayerPrefs file of its own, and drives it
/// with the start's commands.
/// </summary>
public class GameTests
{
    static readonly SecurityCode code = new SecurityCode();

    /// <summary>A first launch: fresh PlayerPrefs holding the given saved keys.</summary>
    static void Launch(params string[] saved)
    {
        PlayerPrefs.path = Path.GetTempFileName();
        for (int i = 0; i < saved.Length; i += 2) PlayerPrefs.SetString(saved[i], code.Encrypt(saved[i + 1]));
        MenuControl.isInitial = false;
        MenuControl.isShop = false;
        MapSelect.mapID = 1;
        Program.Start();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
    }

    static T Script<T>() where T : MonoBehaviour
    {
        return Engine.Behaviours().OfType<T>().First();
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }

    [Fact]
    public void SavedProgressComesBackAndAbsentKeysGiveDefaults()
    {
        Launch("zjb", "2500", "hlzd", "7", "sms", "5", "cjs", "3", "cjyi", "1555555210");
        Assert.Equal(2500, MenuControl.playerTotalGold);
        Assert.Equal(7, MenuControl.currentBRNum);
        Assert.Equal(5, MenuControl.MaxLifeNum);
        Assert.Equal(3, MenuControl.currentMaxLevel);
        Assert.Equal(1555555210, MenuControl.rankLevel1);

        Launch();
        Assert.Equal(100, MenuControl.playerTotalGold);
        Assert.Equal(3, MenuControl.MaxLifeNum);
        Assert.Equal(0, MenuControl.currentBRNum);
        Assert.Equal(1555555550, MenuControl.rankLevel1);
    }
}
