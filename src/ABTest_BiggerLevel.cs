/*
 * Requests a DeltaDNA engagement on start and reads one boolean A/B test flag from its parameters.
 * It exposes that flag, plus the inspector-set enemy count and time limits, through read-only
 * properties. Awake keeps the first instance, marks it to survive scene loads, and destroys later
 * copies. The engagement response is serialized, parsed again, and its "parameters" entry is
 * serialized once more to JSON. GetTestValue then parses that JSON with a second JSON parser.
 */
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;

public class ABTest_BiggerLevel : MonoBehaviour
{

    public static ABTest_BiggerLevel instance;

    [SerializeField]
    private int numberOfEnemies;
    [SerializeField]
    private int secondsToBeat;
    [SerializeField]
    private int minutesToBeat;

	/// <summary>
	/// Starts false. It is set only inside the engagement callback, so it stays false if the SDK
	/// has not started or the response lacks parameters.
	/// </summary>
	private bool isBiggerLevel1;

	public bool IsBiggerLevel1
	{
		get { return isBiggerLevel1; }
	}

	public int NumberOfEnemies
	{
		get { return numberOfEnemies; }
	}

	public int SecondsToBeat
	{
		get { return secondsToBeat; }
	}
	public int MinutesToBeat
	{
		get { return minutesToBeat; }
	}

    void Awake()
    {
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

	// Use this for initialization
	void Start () 
	{
		LoadTest();
	}

	void LoadTest()
	{
        if (DDNA.Instance.HasStarted)
        {
            Engagement _engagement = new Engagement("logoScreenShowed");
            _engagement.AddParam("decision_logoScreenNumber", 2);
            // The flag is assigned only inside this callback, so reads made before the callback
            // runs see false.
            DDNA.Instance.RequestEngagement(_engagement, delegate (Dictionary<string, object> response) {
                var jsonTxt = MiniJSON.Json.Serialize(response);
                Debug.Log("GAMEPLAY: " + jsonTxt);
                if (response != null && response.ContainsKey("parameters"))
                {
                    var dict = MiniJSON.Json.Deserialize(jsonTxt) as Dictionary<string, object>;
                    // Stays empty if no "parameters" key is found in the re-parsed dictionary.
                    var paramjsontxt = string.Empty;
                    foreach (KeyValuePair<string, object> p in dict)
                    {
                        if (p.Key == "parameters")
                        {
                            paramjsontxt = MiniJSON.Json.Serialize(p.Value);
                            Debug.Log(paramjsontxt);
                        }
                    }
                    GetTestValue(paramjsontxt);
                }
                else
                {
					isBiggerLevel1 = false;
                }
            });
        }
	}
    void GetTestValue(string jsonTxt)
    {
        var dict = MiniJSON2.Json.Deserialize(jsonTxt) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> p in dict)
        {
            // Keys are matched without regard to case by upper-casing them. The value for
            // GEOMETRY_ISBIGGERLEVEL1 is cast straight to bool, so it must arrive as a boxed bool.
            switch (p.Key.ToUpper())
            {
                case "GEOMETRY_ISBIGGERLEVEL1":
                    isBiggerLevel1 = (bool)p.Value;
                    break;
            }
        }
    }
}
