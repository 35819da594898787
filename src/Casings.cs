using UnityEngine;

/// <summary>
/// Spent casing that gets one push to the right, spins 10 degrees per frame and is destroyed once
/// off screen.
/// </summary>
public class Casings : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(transform.right * 10f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, 10);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
