/*
 * Keeps one persistent instance holding the invulnerability duration in seconds. UseNewSettings
 * may overwrite the duration from a JSON object, and GetInvulnerabilityDuration reads it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balance values that A/B-test engagement parameters may override. Parameter names:
/// "BALANCE_INVULNERABILITYDURATION" - the continue panel's invulnerability duration in seconds.
/// </summary>
public class BalanceCentral : MonoBehaviour
{
    public static BalanceCentral instance;

    private const string InvulnerabilityDurationKey = "BALANCE_INVULNERABILITYDURATION";

    [SerializeField]
    private int invulnerabilityDuration = 3;

    void Awake()
    {
        // The first instance survives scene loads. Any later copy destroys its own GameObject, so
        // instance keeps pointing at the first.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void UseNewSettings(string json)
    {
        var settings = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        // Text that is not a JSON object leaves the current duration unchanged, as does an object
        // without the key.
        if (settings == null)
        {
            return;
        }
        object value;
        if (settings.TryGetValue(InvulnerabilityDurationKey, out value))
        {
            // For example, {"BALANCE_INVULNERABILITYDURATION": 5} sets 5. A fractional number is
            // rounded by Convert.ToInt32.
            invulnerabilityDuration = System.Convert.ToInt32(value);
        }
    }

    public int GetInvulnerabilityDuration()
    {
        return invulnerabilityDuration;
    }
}
