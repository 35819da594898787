using UnityEngine;

/// <summary>
/// Slides the star object left in proportion to score.
/// </summary>
public class StarMovementManager : MonoBehaviour
{
    int limit = 1250;
    public GameObject star;
    public GameObject myCamera;
    float cameraSize, scoreProgress;
    Vector3 startPozice;

    // Start is called before the first frame update
    void Start()
    {
        startPozice = star.GetComponent<Transform>().position;
        cameraSize = myCamera.GetComponent<Camera>().orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        // Float division, since integer division would keep the offset at 0 until the score
        // reaches the limit.
        scoreProgress = (float)ScoreManager.Score / limit;
        // At Score 625 with orthographic size 5, x becomes -2.5; at 1250 it is a full size to the
        // left, and it keeps going past that.
        Vector3 mojePozice = new Vector3(cameraSize * scoreProgress * -1, startPozice[1], startPozice[2]);
        star.GetComponent<Transform>().position = mojePozice;
    }
}
