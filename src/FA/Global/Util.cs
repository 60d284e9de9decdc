using System;

namespace FA.Global
{
    public static class Math
    {
        /// <summary>Rounds half away from zero to the given number of decimals.</summary>
        public static decimal Round(decimal value, int digits)
        {
            return System.Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }
    }

    public static class Strings
    {
        public static string Trim(string value)
        {
            return (value ?? "").Trim();
        }

        /// <summary>Whether item is one of the comma-separated entries of list.</summary>
        public static bool InList(string list, string item)
        {
            return Array.IndexOf((list ?? "").Split(','), item ?? "") >= 0;
        }
    }

    /// <summary>The user logged in by FA.Systems.Security.</summary>
    public static class Session
    {
        public static int CurrUserId;
        public static bool Is_Admin;
    }
}
