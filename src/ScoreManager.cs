/*
 * Keeps run-wide static state: score, money earned this run, upgrade levels, game type and the
 * story flag. The saved fields are stored as one JSON integer list in PlayerPrefs under
 * "WholeSave1". Start clears the run's score and money, then loads the save. Update tints the
 * camera by EnemiesSpawner stage limits and starts a shake when one is pending. GameOver turns the
 * run into saved money and writes the save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour 
{
	public static bool isLoaded = false;
    public static int moneyInstance = 0;

    //gametypes
    public static int primaryWeapon;
    public static int seccondaryWeapon;
    public static int shield;
    public static int hull;
    public static int money;
    public static int gameType;
    public static int storyBeaten;

    /// <summary>
    /// Slots are, in order: 0 primary weapon, 1 secondary, 2 shield, 3 hull, 4 money, 5 game type,
    /// 6 story flag. Save writes by index, so it relies on Load having filled at least seven
    /// entries.
    /// </summary>
    List<int> upgrades = new List<int>();
    Color32 stage0c = new Color32(29, 29, 29, 255);
    Color32 stage1c = new Color32(31, 28, 48, 255);
    Color32 stage2c = new Color32(48, 28, 49, 255);
    Color32 stage3c = new Color32(63, 54, 0, 255);
    Color32 stage4c = new Color32(63, 0, 7, 255);

    // Start is called before the first frame update
    void Start()
    {
        Score = 0;
        moneyInstance = 0;
        mainCamera.backgroundColor = stage0c;
        SaveOrLoad(true);
        _initialPos = objectToShake.transform.localPosition;
        es = GetComponent<EnemiesSpawner>();
    }

    private Vector3 _initialPos;
    private float pendingShakeDuration = 0f;


    public static float ShakeRange = 0.1f;
    public GameObject objectToShake;

    private bool isShaking = false;

    EnemiesSpawner es;

    public static int Score = 0;
    public Camera mainCamera;
    void Update()
    {
        // Stacked shake requests are capped at 1.5 seconds.
        if(pendingShakeDuration > 1.5f)
        {
            pendingShakeDuration = 1.5f;
        }

        // The comparisons are strict, so a score exactly equal to a limit keeps the previous
        // colour. Scores at or below stage2Limit keep the stage 0 colour.
        if(Score > es.stage2Limit && Score < es.stage3Limit)
        {
            mainCamera.backgroundColor = stage1c;
        }
        else if(Score > es.stage3Limit && Score < es.stage4Limit)
        {
            mainCamera.backgroundColor = stage2c;
        }
        else if(Score > es.stage4Limit && Score < es.stage5Limit)
        {
            mainCamera.backgroundColor = stage3c;
        }
        else if(Score > es.stage5Limit)
        {
            mainCamera.backgroundColor = stage4c;
        }

        // The isShaking check stops a second coroutine from starting while one runs.
        if(pendingShakeDuration > 0 && !isShaking)
        {
            StartCoroutine(DoShake());
        }
    }
    //methods
    public void ShakeTheCam(float i)
    {
        if(i > 0)
        {
            pendingShakeDuration += i;
        }
    }
    private IEnumerator DoShake()
    {
        isShaking = true;

        float startTime = Time.realtimeSinceStartup;
        // Real time keeps the shake unaffected by timeScale. Because the duration is re-read on
        // each pass, requests made during a shake lengthen it.
        while (Time.realtimeSinceStartup < startTime + pendingShakeDuration)
        {
            // Each frame jumps to a random x and y within ±ShakeRange, 0.1 units by default, and
            // keeps the original depth.
            Vector3 randomPoint = new Vector3(Random.Range(-ShakeRange, ShakeRange), Random.Range(-ShakeRange, ShakeRange), _initialPos.z);
            objectToShake.transform.localPosition = randomPoint;
            yield return null;
        }

        // Clearing the duration and restoring position and range lets the next request start
        // fresh.
        pendingShakeDuration = 0f;
        objectToShake.transform.localPosition = _initialPos;
        isShaking = false;
        if(ShakeRange != 0.1f)
        {
            ShakeRange = 0.1f;
        }
    }
    /// <summary>
    /// Unlike ShakeTheCam, this can widen the range for the current shake. DoShake sets the range
    /// back to 0.1 when it ends.
    /// </summary>
    public void PlayerDoneShake(float i, float y)
    {
        if(y > 0)
        {
            ShakeRange = y;
        }
        if(i > 0)
        {
            pendingShakeDuration += i;
        }
    }

    public void SaveOrLoad(bool b)
    {
        if (b)
        {
            Load();
        }
        else if (!b)
        {
            Save();
        }
    }
    private void Save()
    {
        upgrades[0] = primaryWeapon;
        upgrades[1] = seccondaryWeapon;
        upgrades[2] = shield;
        upgrades[3] = hull;
        upgrades[4] = money;
        upgrades[5] = 0; //gameType should off, I dont want to change manually
        upgrades[6] = storyBeaten;

        string jsonString = JsonUtility.ToJson(new SaveMyData() { upgradesJ = this.upgrades });
        PlayerPrefs.SetString("WholeSave1", jsonString);

        // Reloading right after writing refreshes the statics from the save, so gameType becomes
        // the saved value.
        SaveOrLoad(true);
    }
    private void Load()
    {
        SaveMyData data = JsonUtility.FromJson<SaveMyData>(PlayerPrefs.GetString("WholeSave1"));
        this.upgrades = data.upgradesJ;

        primaryWeapon = upgrades[0];
        seccondaryWeapon = upgrades[1];
        shield = upgrades[2];
        hull = upgrades[3];
        money = upgrades[4];
        gameType = upgrades[5];
        storyBeaten = upgrades[6];

        isLoaded = true;
    }

    public void GameOver()
    {
        // Score is halved with integer division. For example, money 100, run money 20 and Score 75
        // give 100 + 20 + 37 = 157.
        money = money + moneyInstance + Score / 2;
        if (IntercomManager.gameWon)
        {
            storyBeaten = 1;
        }
        
        SaveOrLoad(false);
    }
    private class SaveMyData
    {
        public List<int> upgradesJ = new List<int>();
    }
}
