/*
 * String keys for stored coins, purchases, profile, level progress, scores and collectibles; the
 * fields are static but not readonly, so any code can reassign them.
 */
using UnityEngine;

public static class GameEnums
{
    public static string totalCoins = "totalCoins";
    /// <summary>
    /// The key text differs from the field name.
    /// </summary>
    public static string charactersBought = "vehicleBought";
    public static string skinsBought = "skinsBought";
    public static string ProfileName = "_ProfileName";
    public static string ProfilePic = "_ProfilePic";
    public static string levelsCompleted = "challangesDone";
    public static string InputFiledCount = "InputFiledCount";
    public static string helpShowed = "helpShowed";
    public static string levelsKey = "levelsUnlocked";
    public static string bestScore = "_bestScore";
    public static string keysCollected = "_keysCollected";
    public static string fishesAvailable = "_fishesAvail";
}
