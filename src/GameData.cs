using UnityEngine;

/// <summary>
/// One asset shared by every gate, time machine and the GameManager: the teleport cooldown flag
/// and the time zones.
/// </summary>
public class GameData : ScriptableObject
{
    public bool justTeleported;
    public int CurrentTimezone;
    public int TimeZones;
    public int CorrectTimezone;
    public int FragmentsCollected;
}
