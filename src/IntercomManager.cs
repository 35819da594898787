/*
 * Runs story mode from a JSON resource of voice lines. Each entry has a speaker type, a shown flag
 * and a score limit, stored in parallel lists indexed by currentlyActiveLine. In story mode,
 * Update shows the current line once the score reaches its limit, swaps the portrait and sets an
 * EnemiesSpawner mode for that line. After readingDelay the index advances. Story index 21 ends
 * the run through ScoreManager, UIMAnager and PlayerController. In endless mode it only requests
 * spawner mode 7 whenever no endless wave is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class IntercomManager : MonoBehaviour
{
    /// <summary>
    /// Lines can show only while this is 0. Being static, it keeps its value across scene loads, so
    /// a later Start waits whatever value was last left here.
    /// </summary>
    public static float waitBeforeStart = 1.5f;
    public float readingDelay = 5f;

    /// <summary>
    /// Static so ScoreManager.GameOver can read it and mark the story beaten.
    /// </summary>
    public static bool gameWon = false;

    public GameObject theWholeCanvas;
    public GameObject portraitImage;
    public GameObject intercom;
    public Text storyText;

    /// <summary>
    /// JsonUtility maps these fields by name, so they must match the keys in the Texts resource.
    /// </summary>
    private class SaveMyData
    {
        public List<string> voiceLines = new List<string>();
        public List<string> type = new List<string>();
        public List<string> shown = new List<string>();
        public List<int> limits = new List<int>();
    }
    List<Sprite> spritesList = new List<Sprite>();
    List<string> voiceLinesList = new List<string>();
    List<string> typeList = new List<string>();
    List<string> shownList = new List<string>();
    List<int> limitsList = new List<int>();

    EnemiesSpawner es;
    string s;
    /// <summary>
    /// False while a line is on screen. Hiding the canvas and showing the next line both wait for
    /// it to become true.
    /// </summary>
    bool doneReading = true;
    int currentlyActiveLine = 0;

    Vector3 myTarget;

    // Start is called before the first frame update
    void Start()
    {
        gameWon = false;
        currentlyActiveLine = 0;
        es = GetComponent<EnemiesSpawner>();
        LoadSprites();
        myTarget = new Vector3(intercom.transform.position[0], intercom.transform.position[1], intercom.transform.position[2]);
        LoadTexts();
        StartCoroutine(WaitBeforeShowing());
    }
    void LoadSprites()
    {
        string filePath = "Portraits/Portraits";
        spritesList.AddRange(Resources.LoadAll<Sprite>(filePath));
    }

    IEnumerator WaitBeforeShowing()
    {
        yield return new WaitForSeconds(waitBeforeStart);
        // Zero opens the gate checked in Update, so the first line can appear only after this
        // delay.
        waitBeforeStart = 0f;
    }
    public void LoadTexts()
    {
        TextAsset t = Resources.Load<TextAsset>("TextLines/Texts");
        s = t.text;
        SaveMyData data = JsonUtility.FromJson<SaveMyData>(s);
        voiceLinesList = data.voiceLines;
        typeList = data.type;
        shownList = data.shown;
        limitsList = data.limits;
    }
    /// <summary>
    /// Advancing the index here, not when the line is shown, means each line stays up for
    /// readingDelay before the next limit is tested.
    /// </summary>
    IEnumerator waitBeforeContinue()
    {
        yield return new WaitForSeconds(readingDelay);
        currentlyActiveLine++;
        doneReading = true;
    }
    IEnumerator waitBeforeEnding()
    {
        yield return new WaitForSeconds(readingDelay);
        // This depends on an object named exactly "ThePlayer" that has a PlayerController.
        GameObject.Find("ThePlayer").GetComponent<PlayerController>().GameOver(1);
    }
    void moveIntercom(bool b)
    {
        if (b)
        {
            theWholeCanvas.SetActive(true);
        }
        else if (!b)
        {
            theWholeCanvas.SetActive(false);
        }
    }


    void ChangeImage()
    {
        int myInt = 0;
        // Maps the speaker to a portrait index. Unknown types fall back to 0, the same portrait as
        // "Rebel".
        switch (typeList[currentlyActiveLine])
        {
            case "Rebel":
                myInt = 0;
                break;
            case "Guard":
                myInt = 1;
                break;
            case "Police":
                myInt = 2;
                break;
            case "SSW":
                myInt = 3;
                break;
            case "Soldier":
                myInt = 4;
                break;
            case "Legion":
                myInt = 5;
                break;
            default:
                myInt = 0;
                break;
        }
        portraitImage.GetComponent<Image>().sprite = spritesList[myInt];
    }
    // Update is called once per frame
    void Update()
    {
        // Line 21 ends a story that the player survived; a death has already ended and paid the run.
        if (currentlyActiveLine == 21 && ScoreManager.gameType == 0 && !gameWon && PlayerController.playerHealth > 0)
        {
            StartCoroutine(waitBeforeEnding());
            es.SpawningEnemies(0);
            Debug.Log("ShowMeGameOver");
            if (PlayerController.playerHealth > 0)
            {
                gameWon = true;
            }
            GetComponent<UIMAnager>().ShowMeGameOver();
            GetComponent<ScoreManager>().GameOver();
        }

        if (ScoreManager.gameType == 0 && ScoreManager.isLoaded)
        {
            
            // A line shows once the score reaches its limit, it is not yet marked shown and the
            // start gate is open. For example, a limit of 300 triggers on the first frame with
            // Score at 300 or more.
            if (ScoreManager.Score >= limitsList[currentlyActiveLine] && shownList[currentlyActiveLine] != "true" && waitBeforeStart == 0f)
            {
                // The score-driven ending also sets storyBeaten directly, before GameOver saves
                // it.
                if(currentlyActiveLine == 21 && ScoreManager.gameType == 0 && !gameWon)
                {
                    StartCoroutine(waitBeforeEnding());
                    es.SpawningEnemies(0);
                    if (PlayerController.playerHealth > 0)
                    {
                        gameWon = true;
                    }
                    ScoreManager.storyBeaten = 1;
                    GetComponent<UIMAnager>().ShowMeGameOver();
                    GetComponent<ScoreManager>().GameOver();
                }
                else if (currentlyActiveLine < 21 && ScoreManager.gameType == 0)
                {
                    storyText.text = voiceLinesList[currentlyActiveLine];
                    // Marking the line shown stops it from firing again on later frames while the
                    // index waits for waitBeforeContinue.
                    shownList[currentlyActiveLine] = "true";

                    StartCoroutine(waitBeforeContinue());
                    doneReading = false;

                    moveIntercom(true);

                    ChangeImage();

                    // Chooses the spawner mode from the line just shown. Indexes 0 to 2 request
                    // mode 0, and 4, 8, 12, 16 and 19 request modes 2 to 6. Index 20 requests mode
                    // 0, and any other index, such as 3 or 5, requests mode 1. Setting
                    // waitBeforeStart to 1 stops further lines from showing while it stays
                    // nonzero.
                    if(currentlyActiveLine < 3)
                    {
                        es.SpawningEnemies(0);
                    }
                    else if(currentlyActiveLine == 4)
                    {
                        es.SpawningEnemies(2);
                        waitBeforeStart = 1f;
                    }
                    else if(currentlyActiveLine == 8)
                    {
                        es.SpawningEnemies(3);
                        waitBeforeStart = 1f;
                    }
                    else if (currentlyActiveLine == 12)
                    {
                        es.SpawningEnemies(4);
                        waitBeforeStart = 1f;
                    }
                    else if (currentlyActiveLine == 16)
                    {
                        es.SpawningEnemies(5);
                        waitBeforeStart = 1f;
                    }
                    else if (currentlyActiveLine == 19)
                    {
                        es.SpawningEnemies(6);
                        waitBeforeStart = 1f;
                    }
                    else if (currentlyActiveLine >= 20)
                    {
                        es.SpawningEnemies(0);
                        waitBeforeStart = 1f;
                    }
                    else
                    {
                        es.SpawningEnemies(1);
                    }
                    
                }
            }

            // Keeps the canvas hidden between lines.
            if (doneReading)
            {
                moveIntercom(false);
            }
        }
        else if (ScoreManager.gameType == 1 && ScoreManager.isLoaded && !EnemiesSpawner.endlessInProgress)
        {
            // Requested every frame until EnemiesSpawner.endlessInProgress turns true.
            es.SpawningEnemies(7);
        }
        else if(ScoreManager.isLoaded == false || doneReading == true)
        {
            moveIntercom(false);
        }
    }
}
