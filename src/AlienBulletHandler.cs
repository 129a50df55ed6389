/*
 * Removes an alien bullet once it drops below the bottom panel on screen or hits anything; the
 * panel comes from the GameHandler on the Player-tagged object.
 */
using UnityEngine; 

public class AlienBulletHandler : MonoBehaviour { 

    private Transform _bullet; 
    private GameObject bottomPanel; 

    // Use this for initialization 
    void Start () { 
        _bullet = transform; 
        bottomPanel = GameObject.FindGameObjectWithTag("Player").GetComponent<GameHandler>().BottomPanel; 
        if (bottomPanel == null) { 
            Debug.LogError(_bullet.gameObject.name+": Top Panel Not Found"); 
        } 
    } 

    // Update is called once per frame 
    void Update () { 
        // Without a panel there is no floor to compare against, so the bullet is left alone until
        // it collides.
        if (bottomPanel == null) { 
            return; 
        } 
        Vector2 pos = Camera.main.WorldToScreenPoint(_bullet.position); 
        Vector2 panelPos = Camera.main.WorldToScreenPoint(bottomPanel.transform.position); 
        if (pos.y < panelPos.y) { 
            Destroy(gameObject); 
        } 
    } 

    void OnCollisionEnter2D(Collision2D collision) { 
        Destroy(gameObject); 
    } 
}
