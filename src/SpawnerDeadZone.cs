/*
 * Spawns death-zone prefabs at random points across the world field, outside a central
 * cross-shaped area. The number spawned comes from a time-based formula whose coefficients arrive
 * through Unity Remote Settings. Update advances a timer and, when respawn is set or amount drops
 * to zero or below, destroys the current zones, recomputes amount and spawns that many.
 * PlayerController's death handler calls DeleteDeadZone and then ResetTimer, leaving one zone to
 * be spawned and the timer at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerDeadZone : MonoBehaviour
{
    public static SpawnerDeadZone Link;
    public bool respawn;
    public GameObject deadZone;
    public Transform parentTransform;

    /// <summary>
    /// Zones to create on the next spawn. DeleteDeadZone and ResetTimer both set it to 1.
    /// </summary>
    public int amount;

    /// <summary>
    /// Coefficients of amount = a*t*cos(b*t) + c*t + d, where t is timer in seconds.
    /// </summary>
    public float a;
    public float b;
    public float c;
    public float d;

    [SerializeField]
    private float timer;
    /// <summary>
    /// Tracks the zones SpawnDeadZone creates so DeleteDeadZone can destroy them.
    /// </summary>
    private List<GameObject> zones = new List<GameObject>();
    public int limitOfZones = 200;

    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        HandleRemoteSettings();
        // Later fetches update the coefficients too. The handler is removed in OnDestroy so the
        // static event stops calling this object.
        RemoteSettings.Updated += HandleRemoteSettings;
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteSettings;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (amount <= 0)
        {

            respawn = true;
        }
        if (respawn)
        {
            DeleteDeadZone();
            ReCalculateAmountOfZones();
            SpawnDeadZone();

            respawn = false;
        }
    }

    public void SpawnDeadZone()
    {
        for (int i = 0; i < amount; i++)
        {
            Vector3 vector_position;
            // Redraws until both |x| > 3 and |y| > 4: (5, 1) is rejected and (5, 6) accepted. The
            // field must be wider than 6 and taller than 8, or no point can pass.
            do
            {
                vector_position = new Vector3(Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)), Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), 0.1f);
            } while (!CheckRespawnPlayer(vector_position));
            GameObject zone = Instantiate(deadZone, vector_position, Quaternion.identity);
            zone.transform.SetParent(parentTransform);
            zones.Add(zone);
        }
    }

    public void DeleteDeadZone()
    {
        for (int i = 0; i < zones.Count; i++)
        {
            Destroy(zones[i]);
        }
        zones.Clear();
        amount = 1;
    }

    private void SpawnOneZone()
    {
        Vector3 vector_position = new Vector3(Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)), Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), 0.1f);
        GameObject zone = Instantiate(deadZone, vector_position, Quaternion.identity);
        zone.transform.SetParent(parentTransform);
    }

    void HandleRemoteSettings()
    {
        // Expects four comma-separated numbers with a decimal point. With fewer entries (settings
        // not fetched yet) the formula and the limit keep their values.
        string[] parsedValues = RemoteSettings.GetString("DeathZonesFormulaCoefficients").Split(',');
        if (parsedValues.Length < 4)
        {
            return;
        }
        // Invariant culture keeps "1.5" parsing the same on devices whose locale uses a decimal
        // comma.
        a = float.Parse(parsedValues[0], System.Globalization.CultureInfo.InvariantCulture);
        b = float.Parse(parsedValues[1], System.Globalization.CultureInfo.InvariantCulture);
        c = float.Parse(parsedValues[2], System.Globalization.CultureInfo.InvariantCulture);
        d = float.Parse(parsedValues[3], System.Globalization.CultureInfo.InvariantCulture);
        limitOfZones = RemoteSettings.GetInt("limitOfZones");
    }

    bool CheckRespawnPlayer(Vector3 point)
    {
        if (point.x > 3 || point.x < -3)
        {
            if (point.y > 4 || point.y < -4)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void ReCalculateAmountOfZones()
    {
        // Once amount reaches the limit it is no longer recomputed. Example: a=2, b=0.1, c=1, d=3
        // at t=10 gives 20*cos(1) + 10 + 3, about 23.8, which truncates to 23.
        if (amount < limitOfZones)
        {
            float newAmountF = (a * timer * Mathf.Cos(b * timer)) + (c * timer) + d;
            amount = (int)newAmountF;
        }

        // The result is clamped to 1..limitOfZones, so negative formula values still give one
        // zone.
        if (amount < 1)
        {
            amount = 1;
        }
        if (amount > limitOfZones)
        {
            amount = limitOfZones;
        }
    }

    public void ResetTimer()
    {
        timer = 0;
        amount = 1;
    }
}
