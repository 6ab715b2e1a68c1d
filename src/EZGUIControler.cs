using System;
using UnityEngine;

/// <summary>
/// The level HUD's values, set by the spawners.
/// </summary>
[Serializable]
public class EZGUIControler : MonoBehaviour
{
    public float thisBestTime;
    public int thisBasicGold;
    public int thisWave;
    public bool isFinalActive;
    public bool isWaveActive;
    public bool isHugeActive;
}
