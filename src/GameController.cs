using UnityEngine;

/// <summary>
/// Receives LevelCompleted from Player_Raycast and shows the level-complete panel.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject LevelComplete_Panel;

    void LevelCompleted()
    {
        LevelComplete_Panel.SetActive(true);
    }
}
