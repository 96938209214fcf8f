/*
 * Shared level and objective state, reachable through Instance once Awake has run.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int CurrentLevel, Objectives, CurrentObjective;
    public string GameStatus;

    private void Awake() => Instance = this;
}
