// Stand-in for the Chartboost ad SDK: caching a location makes one interstitial ready there; showing prints it and uses it up.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation LevelComplete = new CBLocation("Level Complete");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location))
                Engine.Print("ad: Chartboost interstitial at " + location);
        }
    }
}
