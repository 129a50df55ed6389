/*
 * Update moves the object at Speed while a side flag is held, keeps it within the view's
 * half-width, and launches an upward BulletPrefab copy at most once per FireDelay while fire is
 * held. CustomButtonDown and CustomButtonUp set the flags that Update reads.
 */
using UnityEngine;

/// <summary>
/// Moves and fires while the on-screen buttons are held: Key 1 left, 2 right, 3 fire.
/// </summary>
public class PlayerController : MonoBehaviour {
    public GameObject BulletPrefab;
    public float Speed = 5f;
    public float BulletSpeed = 8f;
    public float BulletOffset = 0.5f;
    public float FireDelay = 0.5f;

    /// <summary>
    /// Indexed by Key with slot 0 unused, so a key above 3 throws IndexOutOfRangeException.
    /// </summary>
    private bool[] Held = new bool[4];
    private float NextFire;

    // Update is called once per frame
    void Update () {
        Vector3 pos = transform.position;
        // This is half the view's width: 16 / 9 × 5 ≈ 8.89 with the stub camera's values.
        float bound = Camera.main.aspect * Camera.main.orthographicSize;
        if (Held[1]) {
            pos.x -= Speed * Time.deltaTime;
        }
        if (Held[2]) {
            pos.x += Speed * Time.deltaTime;
        }
        pos.x = System.Math.Clamp(pos.x, -bound, bound);
        transform.position = pos;
        if (Held[3] && Time.time > NextFire) {
            NextFire = Time.time + FireDelay;
            GameObject bullet = Instantiate(BulletPrefab);
            bullet.transform.position = pos + Vector3.up * BulletOffset;
            bullet.GetComponent<Rigidbody2D>().velocity = Vector3.up * BulletSpeed;
        }
    }

    public void CustomButtonDown(int Key) {
        Held[Key] = true;
    }

    public void CustomButtonUp(int Key) {
        Held[Key] = false;
    }
}
