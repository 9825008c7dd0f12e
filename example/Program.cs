/*
 * Wires an AdMobTestAdDriver into a screen hierarchy built in code. It then advances the engine
 * host by single frames and by timed runs, and prints both buttons and the prize after each step,
 * so you can see how the driver reacts to presses and to elapsed time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The start: plays the engine host on an Android device and prints the test-ad screen as the ad events reach it.
public static class Program {
    public static void Main() {
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.Android;
        EngineHost.Boot(typeof(AdCentral).Assembly);

        GameObject screen = new GameObject("AdMobTestAdScreen");
        // The screen stays inactive while the driver's fields are filled. Under Unity's rules its
        // Awake and OnEnable then run only at SetActive(true), after every reference it needs is
        // set.
        screen.SetActive(false);
        AdMobTestAdDriver driver = screen.AddComponent<AdMobTestAdDriver>();
        driver.rewardedAdButton = Add<Button>(screen, "RewardedAdButton");
        driver.rewardedButtonText = Add<Text>(driver.rewardedAdButton.gameObject, "Text");
        driver.interstitialAdButton = Add<Button>(screen, "InterstitialAdButton");
        driver.interstitialAdText = Add<Text>(driver.interstitialAdButton.gameObject, "Text");
        driver.rewardedObject = new GameObject("Prize");
        driver.rewardedObject.transform.SetParent(screen.transform);
        driver.rewardedText = Add<Text>(driver.rewardedObject, "Text");
        screen.SetActive(true);

        EngineHost.Frame();
        Print("First frame", driver);
        EngineHost.RunFor(1f);
        Print("After one second", driver);
        driver.ShowRewardedAd();
        EngineHost.RunFor(0.1f);
        Print("Rewarded button pressed", driver);
        driver.ShowInterstitialAd();
        EngineHost.RunFor(0.1f);
        Print("Interstitial button pressed", driver);
        EngineHost.RunFor(1f);
        Print("After one second", driver);
    }

    /// <summary>
    /// Creates a named child under parent and returns the new component of type T on it.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static void Print(string step, AdMobTestAdDriver driver) {
        Console.WriteLine("== " + step);
        // The "on " label has a trailing space so it lines up with "off" inside the
        // three-character brackets.
        Console.WriteLine("  [{0}] {1}", driver.rewardedAdButton.interactable ? "on " : "off", driver.rewardedButtonText.text);
        Console.WriteLine("  [{0}] {1}", driver.interstitialAdButton.interactable ? "on " : "off", driver.interstitialAdText.text);
        if (driver.rewardedObject.activeSelf)
            Console.WriteLine("  Prize: " + driver.rewardedText.text);
    }
}
