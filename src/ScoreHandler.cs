/*
 * Holds the current run's score and the persisted totals (high score, special coins, games played,
 * selected ball, unlocked balls). Awake loads them from PlayerPrefs and changes are written back
 * with Set calls, leaving the flush to disk to a later Save. Ordinary points also count toward the
 * next ambient colour change in LightManager.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{

    public int Score;
    public int HighScore;
    public int SpecialScore;
    public int GamesPlayed;
    public static int ChangeColorEachXPoints = 0;
    public int ColorChangeValue;


    public LightManager lightManager;

    public int CurrentUsingBallID;

    /// <summary>
    /// Comma-terminated list of unlocked ball IDs; ball 0 is unlocked by default and BuyItem
    /// appends "id,".
    /// </summary>
    public string Balls_Unlocked = "0,";

    private void Awake()
    {
        // Missing keys read as 0, so a first launch has no coins and ball 0 selected.
        HighScore = PlayerPrefs.GetInt("HighScore");
        SpecialScore = PlayerPrefs.GetInt("SpecialScore");
        GamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        CurrentUsingBallID = PlayerPrefs.GetInt("UsingBall");
        Load_BallsUnlocked();
    }

    private void Update()
    {
        if(Score > HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt("HighScore", HighScore);
        }
    }

    public void AssignPoint()
    {
        Score++;
        ColorChangeValue++;

        // The check is strict, so with ChangeColorEachXPoints at 10 the colour changes on the 11th
        // point and then every 11 points.
        if(ColorChangeValue > ChangeColorEachXPoints)
        {
            ColorChangeValue = 0;
            lightManager.ChangeTargetColor();
        }
    }

    public void AssignSpecialPoint()
    {
        Score ++;
        SpecialScore++;
        PlayerPrefs.SetInt("SpecialScore", SpecialScore);
    }

    public void GamesPlayed_AddScore()
    {
        GamesPlayed++;
        PlayerPrefs.SetInt("GamesPlayed", GamesPlayed);
    }

   public void SetChangeColorXValues(int value)
    {
        ChangeColorEachXPoints = value;
    }

    public void BuyItem(int value, int itemId)
    {
        // The balance is not checked here; ShopItem.BuyObject checks SpecialScore before calling.
        SpecialScore -= value;
        PlayerPrefs.SetInt("SpecialScore", SpecialScore);
        Balls_Unlocked += itemId + ",";
        Save_BallsUnlocked();
    }

    public void Save_BallsUnlocked()
    {
        PlayerPrefs.SetString("Balls_Unlocked",Balls_Unlocked);
    }

    public void Load_BallsUnlocked()
    {
        string temporary = PlayerPrefs.GetString("Balls_Unlocked");

        // With no stored key GetString returns an empty string, and the default "0," is kept.
        if(temporary != string.Empty)
        {
            Balls_Unlocked = temporary;
        }
    }

    public void SaveUsingBallID(int id)
    {
        CurrentUsingBallID = id;
        PlayerPrefs.SetInt("UsingBall", CurrentUsingBallID);
    }

}
