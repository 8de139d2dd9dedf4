/*
 * Moves the player between teleporters named Teleport1 to Teleport3 in a cycle when W is pressed
 * inside one of them. A jump sets data.justTeleported for three seconds, which blocks every
 * teleporter sharing that GameData. It also shows a countdown label that fades in, counts down
 * each frame and fades out before the block lifts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Teleport : MonoBehaviour
{
    public GameData data;
    private bool inTeleporter;
    private TMP_Text TpCooldown;
    private float TpCooldownTime;
    private float fadeTime = 0.3f;
    /// <summary>
    /// The loop in Teleportation runs i from 1 to 3, so three teleporters form the cycle.
    /// </summary>
    private int TeleportCount = 4;

    // Start is called before the first frame update
    void Start()
    {
        TpCooldown = GameObject.Find("TpCooldown").GetComponent<TMP_Text>();
        data.justTeleported = false;
        // A negative time keeps Update from writing the countdown text.
        TpCooldownTime = -1;
        TpCooldown.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("w") && inTeleporter == true && data.justTeleported == false)
        {
            Teleportation();
            // Set before the coroutines start, because TeleportCoolDown reads it at once: its
            // first wait is 3 - 0.3 = 2.7 s.
            TpCooldownTime = 3;
            StartCoroutine(FadeInText());
            StartCoroutine(TeleportCoolDown());
        }

        if (TpCooldownTime >= 0)
        {
            // Shows whole seconds, so 2.4 shows as 2; TeleportCoolDown clears the text at the end.
            TpCooldown.text = "Teleportation Cooldown: " + Mathf.Round(TpCooldownTime).ToString() + "s";
            TpCooldownTime -= Time.deltaTime;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")

        {
            inTeleporter = true;
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")

        {
            inTeleporter = false;
        }
    }

    IEnumerator TeleportCoolDown()
    {
        data.justTeleported = true;
        yield return new WaitForSeconds(TpCooldownTime - fadeTime);
        StartCoroutine(FadeOutText());
        yield return new WaitForSeconds(fadeTime);
        data.justTeleported = false;
        TpCooldown.text = "";
    }

    IEnumerator FadeInText()
    {
        TpCooldown.color = new Color(TpCooldown.color.r, TpCooldown.color.g, TpCooldown.color.b, 0);
        while (TpCooldown.color.a < 1.0f)
        {
            // Alpha grows by deltaTime / 0.3 each frame, so the label is fully visible after about
            // 0.3 s.
            TpCooldown.color = new Color(TpCooldown.color.r, TpCooldown.color.g, TpCooldown.color.b, TpCooldown.color.a + (Time.deltaTime / fadeTime));
            yield return null;
        }
    }

    IEnumerator FadeOutText()
    {
        TpCooldown.color = new Color(TpCooldown.color.r, TpCooldown.color.g, TpCooldown.color.b, 1);
        while (TpCooldown.color.a > 0f)
        {
            TpCooldown.color = new Color(TpCooldown.color.r, TpCooldown.color.g, TpCooldown.color.b, TpCooldown.color.a - (Time.deltaTime / fadeTime));
            yield return null;
        }
    }

    void Teleportation()
    {
        for (int i = 1; i < TeleportCount; i++)
        {
            int j = i;
            string teleport = "Teleport" + j.ToString();

            // The last index wraps to 1: Teleport3 sends the player to Teleport1, and Teleport1
            // sends to Teleport2.
            if (i == TeleportCount - 1)
            {
                j = 1;
            }
            else
            {
                j += 1;
            }
            string nextTeleport = "Teleport" + j.ToString();

            if (gameObject.name == teleport)
            {
                // Only the x and y of the target are used; z is fixed at -1.
                GameObject.Find("Player").transform.position = new Vector3(GameObject.Find(nextTeleport).transform.position.x, GameObject.Find(nextTeleport).transform.position.y, (-1));
            }
        }
    }
}
