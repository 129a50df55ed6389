/*
 * Drives one alien of the formation. At either screen edge it asks the shared GameHandler to
 * reverse direction, and MoveTrigger fires the Move animation while it lives. A hit from a
 * Player-tagged collider starts the explosion, plays a sound and adds 10 points. The alien is then
 * deactivated rather than destroyed after AlienDestroyDelay seconds, so OnEnable can revive the
 * same object.
 */
using UnityEngine; 

public class AlienHandler : MonoBehaviour { 
    private Transform _alien; 
    private GameObject _player; 
    private GameHandler GameHandler; 
    private Animator animator; 
    private bool AlienAlive = true; 
    private float AlienKillTime; 
    private Vector3 AlienSize = Vector3.zero; 

    public float AlienDestroyDelay = 0.1f; 

    // Use this for initialization 
    void Start () { 
        animator = transform.GetComponent<Animator>(); 
        _alien = transform; 
        _player = GameObject.FindGameObjectWithTag("Player"); 
        GameHandler = _player.GetComponent<GameHandler>(); 
        AlienSize = _alien.GetComponent<Collider2D>().bounds.size; 
        if (animator == null) { 
            Debug.LogError("Failed To Find Animator"); 
        } 
    } 

    // Update is called once per frame 
    void Update () { 
        if (!gameObject.activeSelf) { 
            return; 
        } 
        // AlienKillTime is set on the hit, so the alien stays visible during the explosion before
        // it is switched off.
        if (!AlienAlive && Time.time > AlienKillTime) { 
            gameObject.SetActive(false); 
        } 
        if (GameHandler == null) { 
            return; 
        } 
        // The camera half-width in world units is aspect times orthographicSize, and the edge test
        // uses the alien's centre plus half its collider width. With aspect 16/9 and size 3 the
        // half-width is about 5.33, so a 1-wide alien at x 5 reaches 5.5 and asks the formation to
        // turn left.
        if ((_alien.position.x + AlienSize.x/2) > (Camera.main.aspect * Camera.main.orthographicSize)) { 
            GameHandler.SetDirectionToRight(false, AlienSize.x/2); 
        } 
        if ((_alien.position.x-AlienSize.x/2) < (-Camera.main.aspect * Camera.main.orthographicSize)) { 
            GameHandler.SetDirectionToRight(true, AlienSize.x/2); 
        } 
    } 

    void MoveTrigger() { 
        if (animator == null) { 
            return; 
        } 
        if (AlienAlive) { 
            animator.SetTrigger("Move"); 
        } 
    } 

    void OnCollisionEnter2D(Collision2D collision) { 
        if (_player == null) { 
            return; 
        } 
        if (AlienAlive && collision.transform.tag == "Player") { 
            AlienAlive = false; 
            animator.Play("Explode"); 
            AlienKillTime = Time.time + AlienDestroyDelay; 
            if (GameHandler.SoundManager != null) { 
                GameHandler.SoundManager.PlayAlienImpact(); 
            } 
            if (GameHandler.ScoreHandle != null) { 
                GameHandler.ScoreHandle.IncScore(10); 
            } 
        } 
    } 

    void OnEnable() { 
        AlienAlive = true; 
    } 

    public float posX { get { return transform.position.x; }} 
}
