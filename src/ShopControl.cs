using System;
using UnityEngine;

/// <summary>
/// Marks the shop rows that can no longer be bought: the suit once owned, the life row once
/// MaxLifeNum reaches 8.
/// </summary>
[Serializable]
public class ShopControl : MonoBehaviour
{
    public GameObject suitOwned;
    public GameObject lifeFull;

    public void FreshShopItem()
    {
        suitOwned.SetActiveRecursively(MenuControl.suitFlag != 0);
        lifeFull.SetActiveRecursively(MenuControl.MaxLifeNum >= 8);
    }
}
