using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Lives on "GameManager". Places the gates at random spots and shows the current time zone.
/// </summary>
public class GameBehavior : MonoBehaviour
{
    public GameData data;
    public GameObject Teleport;
    public GameObject TimeMachine;
    public Vector3[] GateSpots;
    public TMP_Text TimezoneText;

    // Start is called before the first frame update
    void Start()
    {
        GenerateGates();
        TimeTravel();
    }

    public void TimeTravel()
    {
        TimezoneText.text = "Timezone: " + data.CurrentTimezone.ToString();
    }

    /// <summary>
    /// Teleport1..3 and TimeMachine1..2, each on its own spot. Teleport and TimeMachine find the
    /// gates by these names.
    /// </summary>
    public void GenerateGates()
    {
        List<Vector3> spots = new List<Vector3>(GateSpots);
        for (int i = 1; i <= 5; i++)
        {
            int spot = Random.Range(0, spots.Count);
            GameObject gate = Instantiate(i <= 3 ? Teleport : TimeMachine, spots[spot], Quaternion.identity);
            gate.name = i <= 3 ? "Teleport" + i.ToString() : "TimeMachine" + (i - 3).ToString();
            spots.RemoveAt(spot);
        }
    }

    public void DestroyTeleports()
    {
        DestroyTagged("Teleport");
    }

    public void DestroyTimeMachines()
    {
        DestroyTagged("TimeMachine");
    }

    void DestroyTagged(string tag)
    {
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag(tag))
        {
            Destroy(gameObject);
        }
    }
}
