using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the score and shows it in a UI Text.
/// </summary>
public class ScoreHandler : MonoBehaviour {
    public Text ScoreText;

    private int Score;

    // Use this for initialization
    void Start () {
        ScoreText.text = Score.ToString();
    }

    public void IncScore(int amount) {
        Score += amount;
        ScoreText.text = Score.ToString();
    }
}
