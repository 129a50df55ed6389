/*
 * Removes the player's bullet once it rises above the top panel on screen or collides with
 * anything; the panel comes from the GameHandler on the Player-tagged object.
 */
using UnityEngine; 

public class BulletHandler : MonoBehaviour { 

    private Transform _bullet; 
    private GameObject topPanel; 

    // Use this for initialization 
    void Start () { 
        _bullet = transform; 
        topPanel = GameObject.FindGameObjectWithTag("Player").GetComponent<GameHandler>().TopPanel; 
        if (topPanel == null) { 
            Debug.LogError(_bullet.gameObject.name+": Top Panel Not Found"); 
        } 
    } 

    // Update is called once per frame 
    void Update () { 
        if (topPanel == null) { 
            return; 
        } 
        // Both points are projected to screen pixels so only their vertical positions are
        // compared.
        Vector2 pos = Camera.main.WorldToScreenPoint(_bullet.position); 
        Vector2 panelPos = Camera.main.WorldToScreenPoint(topPanel.transform.position); 
        if (pos.y > panelPos.y) { 
            Destroy(gameObject); 
        } 
    } 

    void OnCollisionEnter2D(Collision2D collision) { 
        Destroy(gameObject); 
    } 
}
