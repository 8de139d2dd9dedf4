/*
 * Handles two time machines: pressing W inside one moves data.CurrentTimezone by one, TimeMachine1
 * backward and TimeMachine2 forward, each turning round at the ends of the 1 to TimeZones range.
 * Landing in data.CorrectTimezone spawns a fragment at a random spot, coloured by how many
 * fragments have been collected, and landing anywhere else destroys all Fragment-tagged objects.
 * Each trip then asks the GameManager's GameBehavior to destroy teleports and time machines,
 * generate gates and run its own TimeTravel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class TimeMachine : MonoBehaviour
{
    public GameData data;
    private bool inTimeMachine;
    public GameObject Fragment;
    private float RandomY;
    private float RandomX;
    private Color FragmentColor;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("w") && inTimeMachine == true)
        {
            TimeTravel();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")

        {
            inTimeMachine = true;
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")

        {
            inTimeMachine = false;
        }
    }

    void TimeTravel()
    {
        // TimeMachine1 at zone 1 cannot go back, so it goes forward to 2 instead.
        if (gameObject.name == "TimeMachine1" && data.CurrentTimezone > 1)
        {
            TimeBackward();            
        }
        else if(gameObject.name == "TimeMachine1")
        {
            TimeForward();            
        }

        // TimeMachine2 at the last zone goes back one instead.
        if (gameObject.name == "TimeMachine2" && data.CurrentTimezone < data.TimeZones)
        {
            TimeForward();            
        }
        else if(gameObject.name == "TimeMachine2")
        {
            TimeBackward();
        }
        GameObject.Find("GameManager").GetComponent<GameBehavior>().TimeTravel();
    }
    
    void TimeBackward()
    {
        // Each trip rolls a new spot for the fragment.
        roll_random();
        data.CurrentTimezone -= 1;

        // Only the correct zone gets a fragment, and each arrival there spawns a new one.
        if (data.CurrentTimezone == data.CorrectTimezone)
        {
            GameObject fragment = Instantiate(Fragment, new Vector3(RandomX, RandomY, 0), Quaternion.identity);
            SelectFragmentColor();
            fragment.GetComponent<SpriteRenderer>().color = FragmentColor;
        }

        else
        {
            DestroyFragments();
        }

        // These run after the fragment step on every trip, whichever direction was taken.
        GameObject.Find("GameManager").GetComponent<GameBehavior>().DestroyTeleports();
        GameObject.Find("GameManager").GetComponent<GameBehavior>().DestroyTimeMachines();
        GameObject.Find("GameManager").GetComponent<GameBehavior>().GenerateGates();
    }

    void TimeForward()
    {
        roll_random();
        data.CurrentTimezone += 1;

        if (data.CurrentTimezone == data.CorrectTimezone)
        {
            GameObject fragment = Instantiate(Fragment, new Vector3(RandomX, RandomY, 0), Quaternion.identity);
            SelectFragmentColor();
            fragment.GetComponent<SpriteRenderer>().color = FragmentColor;
        }

        else
        {
            DestroyFragments();
        }

        GameObject.Find("GameManager").GetComponent<GameBehavior>().DestroyTeleports();
        GameObject.Find("GameManager").GetComponent<GameBehavior>().DestroyTimeMachines();
        GameObject.Find("GameManager").GetComponent<GameBehavior>().GenerateGates();
    }

    void roll_random()
    {
        // The integer overload excludes the maximum, which gives whole numbers from -17 to 16.
        RandomX = Random.Range(-17, 17);

        // Picks one of four height bands, 0 to 3, with equal chance.
        int RandomPlace = Random.Range(0, 4);

        if (RandomPlace == 0)
        {
            RandomY = Random.Range(5.5f, 9.5f);
        }

        if (RandomPlace == 1)
        {
            RandomY = Random.Range(0.5f, 3.5f);
        }

        if (RandomPlace == 2)
        {
            // The float overload includes both ends, so this band spans -7.5 to -1.5.
            RandomY = Random.Range(-7.5f, -1.5f);
        }

        if (RandomPlace == 3)
        {
            RandomY = Random.Range(-9.5f, -7.5f);
        }
    }

    void SelectFragmentColor()
    {
        // Cycles five colours by count: 7 collected gives 7 % 5 = 2, which is blue; a count that
        // matches no case leaves the previous colour.
        switch (data.FragmentsCollected % 5)
        {
            case 0:
                FragmentColor = new Color(1, 0, 0, 1);
                break;

            case 1:
                FragmentColor = new Color(0, 1, 0, 1);
                break;

            case 2:
                FragmentColor = new Color(0, 0, 1, 1);
                break;

            case 3:
                FragmentColor = new Color(1, 1, 1, 1);
                break;

            case 4:
                FragmentColor = new Color(0, 0, 0, 1);
                break;
        }
    }

    void DestroyFragments()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Fragment");

            // The loop variable hides the component's own gameObject property inside the loop, so
            // only the found fragments are destroyed.
            foreach (GameObject gameObject in gameObjects)
            {
                Destroy(gameObject);
            }        
    }
}
