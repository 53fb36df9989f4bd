// Stand-in for the ad service: always ready, and showing an ad only prints that it did.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static void Show() { Console.WriteLine("ad shown"); }
    }
}
