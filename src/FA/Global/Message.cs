using System;
using System.Collections.Generic;
using System.Data;

namespace FA.Global
{
    /// <summary>
    /// Texts of the program's subsystem (Public.SysID), loaded once by InitMessage from the
    /// messages table; the language follows Public.M_LAN ("V" Vietnamese, else the second text).
    /// </summary>
    public static class Message
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        public static void InitMessage(string sysId)
        {
            texts = Load(sysId);
        }

        public static string Str(string id)
        {
            string s;
            return texts.TryGetValue(id, out s) ? s : "";
        }

        internal static Dictionary<string, string> Load(string sysId)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (DataRow dr in Sql.Query(Public.cn, "SELECT id, bar, bar2 FROM messages WHERE sysid = @p0", sysId).Rows)
                d[Public.Get_String(dr["id"])] = Public.Get_Lan(dr, "bar");
            return d;
        }
    }

    /// <summary>Texts shared by every subsystem: the messages rows of sysid 'SYS'.</summary>
    public static class SysMessage
    {
        private static Dictionary<string, string> texts;

        public static string Str(string id)
        {
            if (texts == null) texts = Message.Load("SYS");
            string s;
            return texts.TryGetValue(id, out s) ? s : "";
        }
    }
}
