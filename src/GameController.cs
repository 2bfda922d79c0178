using System;
using UnityEngine;

/// <summary>
/// Holds the lives and the score, and tells the UI when either changes.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    /// <summary>
    /// Sends the lives held before the hit: 3, then 2, then 1.
    /// </summary>
    public static event Action<int> DamageCount;
    public static event Action<int> sendCurrentScore;

    private int lives = 3;
    private int score;

    private void Awake()
    {
        instance = this;
    }

    public void TakeDamage()
    {
        if (lives == 0)
            return;
        DamageCount?.Invoke(lives);
        lives--;
    }

    public void AddScore(int points)
    {
        score += points;
        sendCurrentScore?.Invoke(score);
    }
}
