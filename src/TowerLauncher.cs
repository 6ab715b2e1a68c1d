using System;
using UnityEngine;

/// <summary>
/// Holds the towers as its children, switched off until a spawner calls setTowerActive.
/// </summary>
[Serializable]
public class TowerLauncher : MonoBehaviour
{
    public int towerPower;
    public float towerTime;

    public void setTowerActive(int power, float time)
    {
        towerPower = power;
        towerTime = time;
        gameObject.SetActiveRecursively(true);
    }
}
