using System;
using UnityEngine;

/// <summary>
/// An enemy that an explosion can harm.
/// </summary>
[Serializable]
public abstract class enemyController : MonoBehaviour
{
    public abstract void playerHarm();
}
