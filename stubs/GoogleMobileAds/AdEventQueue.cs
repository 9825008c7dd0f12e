// Stands in for the Google Mobile Ads plugin's hand-over of SDK callbacks to the main thread: they are
// queued and delivered from a hidden object's Update on a later frame, never inside the call that caused them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
    internal class AdEventQueue : MonoBehaviour {
        private class Item {
            public int frame;
            public float time;
            public Action action;
        }

        private static readonly List<Item> items = new List<Item>();
        private static AdEventQueue dispatcher;

        // Runs the action on a later frame, once delay seconds of real time have passed.
        public static void Post(float delay, Action action) {
            if (dispatcher == null) {
                // First use, or the world was reset: callbacks queued for the old world are dropped.
                items.Clear();
                GameObject go = new GameObject("GoogleMobileAdsEvents");
                DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<AdEventQueue>();
            }
            items.Add(new Item { frame = Time.frameCount, time = Time.realtimeSinceStartup + delay, action = action });
        }

        void Update() {
            List<Item> due = items.FindAll(i => i.frame != Time.frameCount && Time.realtimeSinceStartup >= i.time);
            items.RemoveAll(due.Contains);
            foreach (Item i in due)
                i.action();
        }
    }
}
