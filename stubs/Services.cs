// Stand-ins for outside services that are not rebuilt: analytics (prints the event), rewarded video
// ads (reports a video watched to the end) and the store (answers unpaid; only a test's own call
// sets a purchase).
using System;
using System.Collections.Generic;

namespace Services
{
    public static class Analytics
    {
        public static void LogEvent(string name, string parameter, string value)
        {
            Console.WriteLine("[analytics stand-in] " + name + " " + parameter + "=" + value);
        }
    }

    public static class RewardedVideo
    {
        public static void Show(Action<bool> onClosed)
        {
            Console.WriteLine("[ad stand-in] rewarded video watched to the end");
            onClosed(true);
        }
    }

    public static class Store
    {
        static HashSet<string> purchased = new HashSet<string>();

        public static bool IsPurchased(string product) { return purchased.Contains(product); }

        /// <summary>For tests only: nothing in the program calls it.</summary>
        public static void SetPurchasedForTest(string product, bool bought)
        {
            if (bought) purchased.Add(product); else purchased.Remove(product);
        }
    }
}
