using System;

/// <summary>
/// Receives every event AdMobAdNetwork forwards to its one client.
/// </summary>
public interface AdMobEventClient {
    void OnAdMobEvent(AdMobAdEvent eventType, EventArgs args);
}
