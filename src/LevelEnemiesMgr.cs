using UnityEngine;

/// <summary>
/// Counts an enemy killed through its health bar toward the goal that Player_Raycast holds.
/// </summary>
public class LevelEnemiesMgr : MonoBehaviour
{
    public GameObject Player;

    public void UpdateKillStatus()
    {
        Player_Raycast.Total_enemy_Killed++;
        Player.SendMessage("Check_LevelComplition");
    }
}
