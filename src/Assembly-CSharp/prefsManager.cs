/*
 * Static wrappers over Unity PlayerPrefs that store progress under fixed key names: level, rotator
 * count, scores, speed, chosen cannon and road texture, and per-item purchase flags. Getters call
 * GetInt without a default, so a key that was never set reads as 0.
 */
using UnityEngine;

public class prefsManager : MonoBehaviour
{
    private static string lastNumberOfRotatorKey = "lastNumberOfRotatorKey";
    private static string gameStatus = "GameStatusKey";
    private static string levelNoKey = "levelNokey";
    private static string scoreKey = "ScoreKey";
    private static string TotalScoreKey = "TotalScoreKeyKey";
    private static string LastSpeedKey = "LastSpeedKey";
    private static string itemStatus = "itemStatusKey";
    private static string lastUsedCanon = "LastUsedCanonKey";
    private static string lastUsedRoadTexture = "lastUsedRoadTextureKey";


    public static void SetlastUsedRoadTexture(int id)
    {
        PlayerPrefs.SetInt(lastUsedRoadTexture, id);
    }
    public static int GetLastUsedRoadTexture()
    {
        return PlayerPrefs.GetInt(lastUsedRoadTexture);
    }
    public static void SetlastUsedCanon(int id)
    {
        PlayerPrefs.SetInt(lastUsedCanon, id);
    }
    public static int GetLastUsedCanon()
    {
        return PlayerPrefs.GetInt(lastUsedCanon);
    }
    public static void SetLastRotator(int num)
    {
        PlayerPrefs.SetInt(lastNumberOfRotatorKey, num);
    }
    public static int GetLastRotator()
    {
        return PlayerPrefs.GetInt(lastNumberOfRotatorKey);
    }

    public static void SetGameStatus()
    {
        PlayerPrefs.SetInt(gameStatus,1);
    }
    /// <summary>
    /// True as soon as SetGameStatus has stored the key, whatever its value. GameController uses
    /// this to detect the first launch.
    /// </summary>
    public static bool GetGameStatus()
    {
        return PlayerPrefs.HasKey(gameStatus);
    }
    public static void SetLevelNo(int num)
    {
        PlayerPrefs.SetInt(levelNoKey, num);
    }
    public static int GetLevelNo()
    {
        return PlayerPrefs.GetInt(levelNoKey);
    }
    public static void SetScore(int num)
    {
        PlayerPrefs.SetInt(scoreKey, num);
    }
    public static int GetSocre()
    {
        return PlayerPrefs.GetInt(scoreKey);
    }
    public static void SetTotalScore(int num)
    {
        PlayerPrefs.SetInt(TotalScoreKey, num);
    }
    public static int GetTotalSocre()
    {
        return PlayerPrefs.GetInt(TotalScoreKey);
    }

    public static void SetSpeed(int num)
    {
        PlayerPrefs.SetInt(LastSpeedKey, num);
    }
    public static int GetSpeed()
    {
        return PlayerPrefs.GetInt(LastSpeedKey);
    }

    /// <summary>
    /// The key is the prefix plus type plus id, for example itemStatusKey + Road + 0 gives
    /// itemStatusKeyRoad0. It always stores 1, so this method can only mark an item as owned.
    /// </summary>
    public static void SetItemStatus(string itemtype,int id)
    {
        PlayerPrefs.SetInt(itemStatus+itemtype+id, 1);
    }

    /// <summary>
    /// Returns 1 for an item marked owned and 0 for one never marked, because unset keys read as 0.
    /// </summary>
    public static int GetItemStatus(string itemtype, int id)
    {
        return PlayerPrefs.GetInt(itemStatus + itemtype + id);
    }
}
