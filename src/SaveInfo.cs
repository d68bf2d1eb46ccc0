using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved data: gems, unlocked skins, the chosen ball and the remove-ads purchase.
/// GameManager keeps it under the key "PlayerInfo", written and read by ES3Type_SaveInfo.
/// </summary>
[System.Serializable]
public class SaveInfo
{
    public int currency;
    [SerializeField]
    private List<int> unlockedItems = new List<int>();
    public int selectedBall;
    public bool noAds;
}
