using UnityEngine;

/// <summary>
/// Sits on the player; steps the invader formation, drops invader shots, brings the bonus ship back
/// and starts a new wave once every invader is hidden.
/// </summary>
public class GameHandler : MonoBehaviour {
    public GameObject TopPanel;
    public GameObject BottomPanel;
    public GameObject Aliens;
    public GameObject AlienBulletPrefab;
    public GameObject Ship;
    public GameObject Background;
    public OptionHandler Options;
    public SoundManager SoundManager;
    public ScoreHandler ScoreHandle;
    public float ShipMoveSpeed = 8f;
    public float ShipSpawnDelay = 5f;
    public float StepDelay = 0.25f;
    public float StepSize = 0.25f;
    public float FireDelay = 1f;
    public float AlienBulletSpeed = 4f;

    private Vector3 AliensStart;
    private bool MovingRight = true;
    private float NextStep;
    private float NextFire;
    private float NextShip;

    // Use this for initialization
    void Start () {
        AliensStart = Aliens.transform.position;
    }

    // Update is called once per frame
    void Update () {
        Background.SetActive(Options.Background);
        if (!Ship.activeSelf && Time.time > NextShip) {
            Ship.SetActive(true);
        }
        // The shooter is the lowest shown invader of the column nearest the player.
        AlienHandler shooter = null;
        foreach (Transform alien in Aliens.transform) {
            if (!alien.gameObject.activeSelf) {
                continue;
            }
            AlienHandler a = alien.GetComponent<AlienHandler>();
            if (shooter == null || Distance(a) < Distance(shooter)
                || (Distance(a) == Distance(shooter) && alien.position.y < shooter.transform.position.y)) {
                shooter = a;
            }
        }
        if (shooter == null) {
            Aliens.transform.position = AliensStart;
            foreach (Transform alien in Aliens.transform) {
                alien.gameObject.SetActive(true);
            }
            return;
        }
        if (Time.time > NextStep) {
            NextStep = Time.time + StepDelay;
            Aliens.transform.Translate((MovingRight ? Vector3.right : Vector3.left) * StepSize);
            if (Options.Movement) {
                Aliens.BroadcastMessage("MoveTrigger");
            }
        }
        if (Time.time > NextFire) {
            NextFire = Time.time + FireDelay;
            GameObject bullet = Instantiate(AlienBulletPrefab);
            bullet.transform.position = shooter.transform.position + Vector3.down * shooter.GetComponent<Collider2D>().bounds.size.y;
            bullet.GetComponent<Rigidbody2D>().velocity = Vector3.down * AlienBulletSpeed;
        }
    }

    float Distance(AlienHandler alien) {
        return System.Math.Abs(alien.posX - transform.position.x);
    }

    /// <summary>
    /// Called by every invader at an edge each frame; only a change of direction turns the
    /// formation, drops it a step and moves it back inside by offset.
    /// </summary>
    public void SetDirectionToRight(bool right, float offset) {
        if (right == MovingRight) {
            return;
        }
        MovingRight = right;
        Aliens.transform.Translate(Vector3.down * StepSize + (right ? Vector3.right : Vector3.left) * offset);
    }

    public void NextShipSpawn(float time) {
        NextShip = time + ShipSpawnDelay;
    }
}
