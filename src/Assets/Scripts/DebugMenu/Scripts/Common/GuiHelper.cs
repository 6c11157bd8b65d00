/*
 * Declares a shared static slot for stack-trace source locations, stored as parallel lists of
 * script names and line numbers, with helpers for extracting such locations and for opening a
 * script.
 */
namespace DebugMethods
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class GuiHelper
    {
        public static StackTraceInfo stackTraceInfo = null;

        public class StackTraceInfo
        {
            /// <summary>
            /// Entry i of scriptName pairs with entry i of scriptLine, so both lists must stay the
            /// same length.
            /// </summary>
            public List<string> scriptName = null;
            public List<int> scriptLine = null;
        }
        public static StackTraceInfo ExtractSourceFileInfo(string stackTrace)
        {
            return null;
        }

        public static bool OpenInEditor(string scriptName, int scriptLine)
        {
            bool isSuccess = false;

            if (isSuccess == false)
            {
                Debug.LogWarning("Couldn't open script : " + scriptName);
            }

            return isSuccess;
        }
    }
}
