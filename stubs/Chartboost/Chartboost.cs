// Stand-in for the Chartboost ads SDK (namespace ChartboostSDK): no ad service is reached. Caching
// marks a location as cached; showing raises didDisplayMoreApps and uses the cache up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cachedMoreApps = new HashSet<CBLocation>();

        public static event Action<CBLocation> didDisplayMoreApps;

        public static void cacheMoreApps(CBLocation location)
        {
            cachedMoreApps.Add(location);
        }

        public static bool hasMoreApps(CBLocation location)
        {
            return cachedMoreApps.Contains(location);
        }

        public static void showMoreApps(CBLocation location)
        {
            cachedMoreApps.Remove(location);
            didDisplayMoreApps?.Invoke(location);
        }
    }
}
