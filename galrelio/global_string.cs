using System;

namespace galrelio
{
    /// <summary>
    /// Captions shared beyond one window. dataXml_mui writes them by ref from the string and
    /// tray_string sections of the language file; each starts empty like the captions there.
    /// </summary>
    class global_string
    {
        public static String WARNING = "";
        public static String START_BACKUP = "";

        public static String TRAY_STRING_1 = "";
        public static String TRAY_STRING_2 = "";
        public static String TRAY_STRING_3 = "";
        public static String TRAY_STRING_4 = "";
        public static String TRAY_STRING_5 = "";
        public static String TRAY_STRING_6 = "";
        public static String TRAY_STRING_7 = "";
        public static String TRAY_STRING_8 = "";
        public static String TRAY_STRING_9 = "";
    }
}
