using System;
using UnityEngine;

/// <summary>
/// Creates and removes scene objects for scripts that are not where Instantiate is at hand.
/// </summary>
[Serializable]
public class Spawner : MonoBehaviour
{
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Instantiate(prefab, position, rotation);
    }
}
