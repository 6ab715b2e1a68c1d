using System;
using UnityEngine;

/// <summary>
/// The player's scores and lives. The spawners add each spawn's points to totalScore and count
/// currentBlueNumber; the enemies add to score as they die.
/// </summary>
[Serializable]
public class PlayerCollision : MonoBehaviour
{
    public int totalScore;
    public int currentBlueNumber;
    public int score;
    public bool isToTarget;
    public int playerLife;

    public void Start()
    {
        playerLife = MenuControl.MaxLifeNum;
    }

    public void addScore(int num)
    {
        score += num;
    }

    public void harmFromEnemy()
    {
        playerLife -= 1;
    }
}
