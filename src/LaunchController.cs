using UnityEngine;

/// <summary>
/// Game settings. No store is in this code, so neither ads nor lives can be bought: NoAds and
/// IAPLife are always false.
/// </summary>
public class LaunchController : MonoBehaviour {

    public int levelCount = 6;

    public bool NoAds {
        get { return false; }
    }

    public bool IAPLife {
        get { return false; }
    }

    void Awake() {
        Locator.Add<LaunchController>(this, true);
    }
}
