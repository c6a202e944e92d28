// Stand-in for Resources.StringTable, the class that hides the program's own strings. They stay
// hidden: each GetStringNN that GridBuilder calls returns only a neutral name made from its number.
namespace Resources
{
    /// <summary>
    /// Each call gives back the same constant every time, and no two of these methods share one, so
    /// GridBuilder always sees distinct, stable names.
    /// </summary>
    public static class StringTable
    {
        public static string GetString61() => "String61";
        public static string GetString64() => "String64";
        public static string GetString69() => "String69";
        public static string GetString72() => "String72";
        public static string GetString77() => "String77";
        public static string GetString78() => "String78";
        public static string GetString79() => "String79";
        public static string GetString80() => "String80";
        public static string GetString81() => "String81";
        public static string GetString82() => "String82";
        public static string GetString83() => "String83";
        public static string GetString84() => "String84";
        public static string GetString85() => "String85";
        public static string GetString86() => "String86";
        public static string GetString87() => "String87";
        public static string GetString88() => "String88";
        public static string GetString89() => "String89";
        public static string GetString90() => "String90";
        public static string GetString100() => "String100";
        public static string GetString101() => "String101";
        public static string GetString102() => "String102";
        public static string GetString103() => "String103";
        public static string GetString104() => "String104";
        public static string GetString105() => "String105";
    }
}
