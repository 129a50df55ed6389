/*
 * Runs the bonus ship across the top of the screen. OnEnable places it at a random edge just under
 * the top panel. Update steps it a fixed distance every 1/ShipMoveSpeed seconds, and FixedUpdate
 * turns it back once at the far edge, then deactivates it when it reaches its starting edge. A
 * Player-tagged hit explodes it, adds 100 points and deactivates it after AlienDestroyDelay.
 * OnDisable then has GameHandler schedule the next spawn.
 */
using UnityEngine; 

public class AlienShipHandler : MonoBehaviour { 

    private Transform ship; 
    private GameObject _player; 
    private Animator Animator; 
    private GameHandler GameHandler; 
    private bool shipAlive; 
    private float shipKillTime; 
    private float ShipNextMove; 
    private bool MovingLeft = true; 
    private float ShipMoveInterval; 
    /// <summary>
    /// Random.Range with ints gives 0 to 99. Above 50 the ship enters from the right, and the same
    /// value later decides at which edge it turns back and at which it is switched off.
    /// </summary>
    private int chance = 100; 
    private bool Returning = false; 
    private Vector2 CameraBounds = Vector2.zero; 
    private Vector3 ShipSize = Vector3.zero; 

    public float AlienDestroyDelay = 0.1f; 
    // Use this for initialization 
    void Start () { 
        ship = transform; 
        Animator = transform.GetComponentInChildren<Animator>(); 
        _player = GameObject.FindGameObjectWithTag("Player"); 
        GameHandler = _player.GetComponent<GameHandler>(); 
        ShipSize = ship.GetComponent<Collider2D>().bounds.size; 
        ShipMoveInterval = 1.0f/GameHandler.ShipMoveSpeed; 
        CameraBounds = new Vector2(Camera.main.aspect*Camera.main.orthographicSize,Camera.main.orthographicSize); 
        chance = Random.Range(0,100); 
        if (Animator == null) { 
            Debug.LogError("Failed To Find Animator"); 
        } 
    } 

    // Update is called once per frame 
    void Update () { 
        if (!shipAlive && Time.time > shipKillTime) { 
            gameObject.SetActive(false); 
        } 
        if (!shipAlive) { 
            return; 
        } 
        if (gameObject.activeSelf) { 
            ShipMove(); 
        } 
    } 

    void FixedUpdate() { 
        if (!MovingLeft) { 
            Vector3 shipPos = ship.position; 
            // Example with chance 30, entering from the left: past the right edge Returning is
            // set, and on the next check the ship turns left. When it later passes the left edge
            // it is deactivated.
            if ( shipPos.x - ShipSize.x > Camera.main.aspect*Camera.main.orthographicSize) { 
                if (Returning && chance > 50) { 
                    gameObject.SetActive(false); 
                } 
                if (chance <= 50 && !Returning) { 
                    Returning = true; 
                } else { 
                    MovingLeft = true; 
                } 
            } 
        } 
        if (MovingLeft) { 
            if (ship.position.x + ShipSize.x < -Camera.main.aspect*Camera.main.orthographicSize) 
            { 
                if (Returning && chance <= 50) { 
                    gameObject.SetActive(false); 
                } 
                if (chance > 50 && !Returning) { 
                    Returning = true; 
                } else { 
                    MovingLeft = false; 
                } 
            } 
        } 
    } 

    void ShipMove() 
    { 
        if (ShipNextMove > Time.time || !shipAlive || !gameObject.activeSelf) 
        { 
            return; 
        } 
        ShipNextMove = Time.time + ShipMoveInterval; 
        // The movement sound plays only on the first pass, not on the way back.
        if (!Returning) { 
            GameHandler.SoundManager.PlayShipMove1(); 
        } 
        // Each step is one world unit divided by the camera half-width, so with a half-width of 5
        // the ship moves 0.2 units per interval.
        ship.Translate((MovingLeft)?Vector3.left/CameraBounds.x:Vector3.right/CameraBounds.x); 
    } 


    void OnCollisionEnter2D(Collision2D collision) { 
        if (_player == null) { 
            return; 
        } 
        if (shipAlive && collision.transform.tag == "Player") { 
            shipAlive = false; 
            Animator.Play("Explode"); 
            shipKillTime = Time.time + AlienDestroyDelay; 
            if (GameHandler.SoundManager != null) { 
                GameHandler.SoundManager.PlayShipKilled(); 
            } 
            if (GameHandler.ScoreHandle != null) { 
                GameHandler.ScoreHandle.IncScore(100); 
            } 
        } 
    } 

    void OnEnable() { 
        // Before Start has run, ship and CameraBounds are still unset, so placement is skipped.
        if (ship == null) { 
            return; 
        } 
        chance = Random.Range(0, 100); 
        if (chance > 50) { 
            ship.position = new Vector3(CameraBounds.x, GameHandler.TopPanel.transform.position.y-0.2f); 
            MovingLeft = true; 
        } else { 
            ship.position = new Vector3(-CameraBounds.x, GameHandler.TopPanel.transform.position.y-0.2f); 
            MovingLeft = false; 
        } 
        shipAlive = true; 
        Returning = false; 
    } 

    void OnDisable() { 
        // Both a kill and leaving the screen deactivate the ship, so this is the single place
        // where the next spawn is requested.
        GameHandler.NextShipSpawn(Time.time); 
    } 
}
