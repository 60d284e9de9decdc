using System;

namespace FA.Global
{
    /// <summary>The program's settings, one row per key in the options table.</summary>
    public static class Options
    {
        public static string Str(string key)
        {
            return Public.Get_String(Sql.Scalar(Public.cn, "SELECT val FROM options WHERE name = @p0", key));
        }

        public static int Int(string key)
        {
            return Public.Get_Int(Str(key));
        }
    }
}
