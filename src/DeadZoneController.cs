/*
 * Runs a timed hazard: after a warning period from Remote Settings it retags itself DeathZone,
 * stops its animator and tints its sprite, then after the death period destroys itself and sets
 * SpawnerDeadZone.Link.respawn. Touching a WarningZone trigger destroys it early, without setting
 * respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadZoneController : MonoBehaviour {

    private SpriteRenderer sprite;
    public float timeWarningZone;
    public float timeDeathZone;

    // Use this for initialization
    void Start () {
        RemoteSettings.Updated += HandleRemoteSettings;
        timeWarningZone = RemoteSettings.GetFloat("timeWarningPhase");
        timeDeathZone = RemoteSettings.GetFloat("timeDeathPhase");
        sprite = GetComponent<SpriteRenderer>();
        StartCoroutine(startDeathPhase(timeWarningZone));
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteSettings;
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.tag == "WarningZone")
        {
            Destroy(gameObject);
        }
    }

    void ActivateDeadFase()
    {
        gameObject.tag = "DeathZone";
        GetComponent<Animator>().enabled = false;
        sprite.color = new Color(0.2f,0,0.4f,0.5f);
    }

    IEnumerator startDeathPhase(float time)
    {
        yield return new WaitForSeconds(time);
        ActivateDeadFase();
        // timeDeathZone is read only now, so a Remote Settings update during the warning period
        // still applies to the death period.
        StartCoroutine(endDeathPhase(timeDeathZone));
    }

    IEnumerator endDeathPhase(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);     
        // Destroy takes effect at the end of the frame, so this line still runs.
        SpawnerDeadZone.Link.respawn = true;   
    }

    void HandleRemoteSettings()
    {
        timeWarningZone = RemoteSettings.GetFloat("timeWarningPhase");
        timeDeathZone = RemoteSettings.GetFloat("timeDeathPhase");
    }
}
