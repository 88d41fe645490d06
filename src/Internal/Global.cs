/*
 * Holds the process-wide state shared by all operations: the toolpath list and multi-axis
 * messages, the active instance and main view, fixed strings, and a trial end-date check. All
 * fields are static and mutable, so every operation reads and writes the same lists.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Views;
using System;
using System.Collections.Generic;

namespace Library_PM_FAC.Internal
{
    class PMStatic
    {
        public static List<string> TPErrorList = new List<string>();
        public static List<TPObject> TPList = new List<TPObject>();
        public static bool InitialTPCollectionDone = false;
    }

    public class AppLicenseHandler
    {
        /* trial license with a date cutoff */
        public static int CutOffYear = 2026;
        public static int CutOffMonth = 5;
        public static int CutOffDay = 1;
        /// <summary>
        /// Returns true only while local time is strictly before midnight at the start of the
        /// cutoff day, so on that day it already returns false. An invalid month and day
        /// combination makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public static bool VerifyValidateEndDate()
        {
            DateTime dtNow = DateTime.Now;
            DateTime cutOff = new DateTime(CutOffYear, CutOffMonth, CutOffDay);

            if (dtNow < cutOff)
            {
                return true;
            }
            return false;
        }
    }

    class InternalStatic
    {
        /// <summary>
        /// Log writes into this view's UIVisualLog, so it must be set before Log.Echo runs.
        /// </summary>
        public static MainUC _MainUC;
        public static PMObject ActivePMInstance { get; set; }

        /* hardcoded */
        public static string VisualSpaceLine = "------------------------------------------";
        /// <summary>
        /// Appended to a toolpath name when that name is added to TPErrorList.
        /// </summary>
        public static string PMMultiAxisMsgSuffix = " [multiaxis] no swap, please do manual operation";

        /* Open Browser */
        public static string evralixWeb = EVRALIXLinks.EVRALIXWeb;
        public static string evralixHelp = EVRALIXLinks.EVRALIXHelp;
        public static string knowledgeArticle = EVRALIXLinks.EVRALIXKnowledgeArticle;

        // all instances
        public static List<PMObject> PMInstanceList = new List<PMObject>();
    }

    public class EVRALIXLinks
    {
        public static string EVRALIXWeb = "https://www.vendor.example/";
        public static string EVRALIXHelp = "https://www.vendor.example/contact";
        public static string EVRALIXKnowledgeArticle = "https://kb.vendor.example/kb/pm-fixed-axis-control-application";
    }


}
