/*
 * Holds the game's progress and settings in static fields that other scripts read (MissileLauncher
 * reads currentBBID) and drives the main menu screen. Start reads each value from PlayerPrefs
 * through SecurityCode.Decrypt and uses a default whenever the result is "N/A". The menu buttons
 * set isAdventure or isShop and then load the "map" scene, which sees the choice through these
 * statics. Update turns the Escape key into either closing the tu1/tu2 panels or quitting, using
 * isInTur and tempTimeEscape, which it shares with ShowTu1, ShowTu2 and BackTu.
 */
using System;
using UnityEngine;


[Serializable]
public class MenuControl : MonoBehaviour
{
    /// <summary>
    /// ClickCircle sets this to true and ClickSurvival sets it to false, each just before the map
    /// scene loads.
    /// </summary>
    public static bool isAdventure = true;
    public static bool isShop = false;
    /// <summary>
    /// These initial values match the fallbacks Start uses when a saved value reads as "N/A", for
    /// example 100 gold and level 1.
    /// </summary>
    public static int playerTotalGold = 100;
    public static int currentMaxLevel = 1;

    /// <summary>
    /// rankLevelNew and rankLevel1 share one default and rankLevel2 and rankLevel3 share another,
    /// and Start restores the same values when nothing is saved.
    /// </summary>
    public static int maxRankNum = 1;
    public static int rankLevelNew = 1555555550;
    public static int rankLevel1 = 1555555550;
    public static int rankLevel2 = 1555555555;
    public static int rankLevel3 = 1555555555;

    /// <summary>
    /// Final wave and best score are kept per slot (New, 1, 2 and 3), and each is loaded from its
    /// own PlayerPrefs key in Start.
    /// </summary>
    public static int finalWaveNew = 0;
    public static int highestScoreNew = 0;

    public static int finalWave1 = 0;
    public static int highestScore1 = 0;

    public static int finalWave2 = 0;
    public static int highestScore2 = 0;

    public static int finalWave3 = 0;
    public static int highestScore3 = 0;

    public static int MaxLifeNum = 3;

    public static int currentBRNum = 0;
    public static int currentFireNum = 0;
    public static int currentWaveNum = 0;
    public static int currentGreenNum = 0;
    public static int currentSandanNum = 0;

    public static int ShowRateGameNum = 0;

    public static int suitFlag = 0;
    /// <summary>
    /// MissileLauncher.Start passes this to changeWeapon, so it must be a valid index into that
    /// launcher's projectile array.
    /// </summary>
    public static int currentBBID = 0;

    public Transform tu1;
    public Transform tu2;

    private string tempStr;

    /// <summary>
    /// True while tu1 or tu2 is shown; Update then sends Escape to BackTu instead of quitting.
    /// </summary>
    private bool isInTur = false;
    /// <summary>
    /// Time since level load of the last BackTu; Escape can quit only once 0.8 s have passed after
    /// it.
    /// </summary>
    private float tempTimeEscape = 0;

    public static bool isInitial = false;
    public static bool isPPYinit = false;
    public static int isLastInitOK = 0;
    private float PPYlastTime = 2;

    /// <summary>
    /// Created at the top of Start and used for every saved value, so it is null before Start runs.
    /// </summary>
    private SecurityCode Decode;

    //************************************
    // 启动 start
    //************************************
    public void Start()
    {
        Decode = new SecurityCode();

        adControl.showAd(1);


        // The load block runs while isInitial is false, and every key follows the same steps: read
        // the stored string, decrypt it, replace "N/A" with a default, then int.Parse the result
        // into the matching static.
        if (!isInitial)
        {
            tempStr = Decode.Decrypt(PlayerPrefs.GetString("jbzd"));
            // Example: if this key decrypts to "N/A", currentBBID becomes 0, which is the first
            // projectile slot.
            if (tempStr == "N/A") tempStr = "0";
            currentBBID = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("hlzd"));
            if (tempStr == "N/A") tempStr = "0";
            currentBRNum = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("hyzd"));
            if (tempStr == "N/A") tempStr = "0";
            currentFireNum = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("bgzd"));
            if (tempStr == "N/A") tempStr = "0";
            currentWaveNum = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("lszd"));
            if (tempStr == "N/A") tempStr = "0";
            currentGreenNum = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("sdzd"));
            if (tempStr == "N/A") tempStr = "0";
            currentSandanNum = int.Parse(tempStr);


            tempStr = Decode.Decrypt(PlayerPrefs.GetString("sdtz"));
            if (tempStr == "N/A") tempStr = "0";
            suitFlag = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("sms"));
            // Unlike the counters above, a missing life count falls back to 3 rather than 0.
            if (tempStr == "N/A") tempStr = "3";
            MaxLifeNum = int.Parse(tempStr);

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zjb"));
            if (tempStr == "N/A") tempStr = "100";
            playerTotalGold = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("cjs"));
            if (tempStr == "N/A") tempStr = "1";
            currentMaxLevel = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zdg"));
            if (tempStr == "N/A") tempStr = "1";
            maxRankNum = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("pfz"));
            if (tempStr == "N/A") tempStr = "0";
            ShowRateGameNum = (int.Parse(tempStr));


            //********************** 无尽
            tempStr = Decode.Decrypt(PlayerPrefs.GetString("cjxi"));
            // In the endless-mode section the rank values fall back to the large defaults, while
            // waves and scores fall back to 0.
            if (tempStr == "N/A") tempStr = "1555555550";
            rankLevelNew = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("cjyi"));
            if (tempStr == "N/A") tempStr = "1555555550";
            rankLevel1 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("cjer"));
            if (tempStr == "N/A") tempStr = "1555555555";
            rankLevel2 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("cjsa"));
            if (tempStr == "N/A") tempStr = "1555555555";
            rankLevel3 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zhxi"));
            if (tempStr == "N/A") tempStr = "0";
            finalWaveNew = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zgxi"));
            if (tempStr == "N/A") tempStr = "0";
            highestScoreNew = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zhyi"));
            if (tempStr == "N/A") tempStr = "0";
            finalWave1 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zgyi"));
            if (tempStr == "N/A") tempStr = "0";
            highestScore1 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zher"));
            if (tempStr == "N/A") tempStr = "0";
            finalWave2 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zger"));
            if (tempStr == "N/A") tempStr = "0";
            highestScore2 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zhsa"));
            if (tempStr == "N/A") tempStr = "0";
            finalWave3 = (int.Parse(tempStr));

            tempStr = Decode.Decrypt(PlayerPrefs.GetString("zgsa"));
            if (tempStr == "N/A") tempStr = "0";
            highestScore3 = (int.Parse(tempStr));

            // This call comes after every saved value has been loaded and sits inside the same
            // block, so it shares the isInitial condition.
            adControl.iniAdControl();


        }
    }


    //************************************
    // 更新 Update
    //************************************
    public void Update()
    {
        // Escape has no effect during the first 0.7 s after the scene loads.
        if (Time.timeSinceLevelLoad > 0.7f)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                // Example: if BackTu ran at t = 5.0 and Escape is held at t = 5.5, 5.5 is not past
                // 5.8, so BackTu runs again and moves tempTimeEscape to 5.5. Holding the key keeps
                // pushing the window forward this way; quitting needs a press more than 0.8 s
                // after the last BackTu.
                if (isInTur == false && Time.timeSinceLevelLoad > tempTimeEscape + 0.8f)
                {
                    Application.Quit();
                }
                else
                {
                    BackTu();
                }
            }
        }
    }




    //************************************
    // 按钮响应  BottonResponse
    //************************************
    public void ClickCircle() //点击冒险模式 点击无尽模式
    {
        isAdventure = true;
        // Static fields keep their values across Application.LoadLevel, which is how the map scene
        // reads isAdventure.
        Application.LoadLevel("map");
    }

    public void ClickSurvival()
    {
        isAdventure = false;
        Application.LoadLevel("map");
    }

    public void ClickShop() //点击m按钮
    {
        // This loads the same map scene with isShop set to true; isAdventure keeps whatever value
        // it last had.
        isShop = true;
        Application.LoadLevel("map");
    }

    public void DeleteData()
    {
        // This removes every PlayerPrefs key, but the statics already in memory keep their current
        // values.
        PlayerPrefs.DeleteAll();
    }



    //************************************
    // 菜单界面动画
    //************************************
    public void ShowTu1()
    {
        // Only y changes, and x and z are kept; BackTu hides the panel again by setting y to 10.
        Vector3 _newPos = tu1.position;
        _newPos.y = 1.65f;
        tu1.position = _newPos;
        isInTur = true;
    }


    public void ShowTu2()
    {
        // This works the same way as ShowTu1, but for tu2 at y 1.8.
        Vector3 _newPos = tu2.position;
        _newPos.y = 1.8f;
        tu2.position = _newPos;
        isInTur = true;
    }



    public void BackTu()
    {
        // Both panels go back to y 10, the position ShowTu1 and ShowTu2 move them from. Recording
        // the time at the end starts the 0.8 s window that Update checks before Escape can quit.
        Vector3 _newPos = tu2.position;
        _newPos.y = 10;
        tu2.position = _newPos;

        _newPos = tu1.position;
        _newPos.y = 10;
        tu1.position = _newPos;
        isInTur = false;
        tempTimeEscape = Time.timeSinceLevelLoad;
    }

    public void More()
    {
        // Opens a fixed store search link with Application.OpenURL and logs that the call was
        // made.
        Application.OpenURL(@"market://search?q=pub:JalteFen");
        Debug.Log("Application.OpenURL");
    }

    public void Share()
    {
        adControl.share();
    }

  }
