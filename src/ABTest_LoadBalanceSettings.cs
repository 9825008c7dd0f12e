/*
 * Starts the DeltaDNA SDK in Awake using the inspector-set environment key and URLs, then requests
 * an engagement in Start. If the response carries "parameters", that part is serialized again to
 * JSON and handed to BalanceCentral.instance.UseNewSettings. Otherwise the settings object, hidden
 * at start, is activated. The engagement request itself is not guarded by HasStarted.
 */
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;

public class ABTest_LoadBalanceSettings : MonoBehaviour
{

    [SerializeField]
    private GameObject loadBalanceSettings;
    private GameObject loadBalanceSettingsParent;

    [SerializeField]
    string ENVIRONMENT_KEY = string.Empty;

    [SerializeField]
    string COLLECT_URL = string.Empty;

    [SerializeField]
    string ENGAGE_URL = string.Empty;

    private void Awake()
    {
        DDNA.Instance.ClientVersion = "1.0.0";
        // The three strings are passed exactly as set in the inspector and default to empty.
        DDNA.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);
    }

    void Start()
    {
        // With nothing assigned in the inspector, the object is found as the first descendant of
        // the object named LoadBalanceSettingsParent. Index 0 is the parent's own Transform, and
        // the true argument includes inactive children.
        if (loadBalanceSettings == null)
        {
            loadBalanceSettingsParent = GameObject.Find("LoadBalanceSettingsParent");
            Transform[] loadBalanceSettingsComponents = loadBalanceSettingsParent.GetComponentsInChildren<Transform>(true);
            loadBalanceSettings = loadBalanceSettingsComponents[1].gameObject;
            loadBalanceSettings.SetActive(false);
        }

        BalanceEngagement();

    }

    void BalanceEngagement()
    {
        Engagement _engagement = new Engagement("logoScreenShowed");
        _engagement.AddParam("decision_logoScreenNumber", 1);
        // A response's "parameters" are passed to BalanceCentral; the settings object is shown
        // when no parameters come back.
        DDNA.Instance.RequestEngagement(_engagement, delegate (Dictionary<string, object> response) {
            var jsonTxt = MiniJSON.Json.Serialize(response);
            if (response != null && response.ContainsKey("parameters"))
            {
                var dict = MiniJSON.Json.Deserialize(jsonTxt) as Dictionary<string, object>;
                var paramjsontxt = string.Empty;
                foreach (KeyValuePair<string, object> p in dict)
                {
                    if (p.Key == "parameters")
                    {
                        paramjsontxt = MiniJSON.Json.Serialize(p.Value);
                    }
                }
                BalanceCentral.instance.UseNewSettings(paramjsontxt);
            }
            else
            {
                loadBalanceSettings.SetActive(true);
            }
        });
    }

}
