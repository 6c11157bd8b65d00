/*
 * Both Add overloads return at once when enabled is false and otherwise return without doing
 * anything. ScriptPoint holds a label and two pairs of script name and line number.
 */
using UnityEngine;

namespace DebugMethods
{
    /// <summary>
    /// どのスクリプトのどこから呼び出されているか調べるクラス.
    /// </summary>
    public class ScriptTrackSupportManager
    {
        #region スクリプトの呼出元をサポートする機能

        /// <summary>
        /// This is a compile-time constant set to true, so the early return in each Add is never
        /// taken.
        /// </summary>
        private const bool enabled = true;

        public static void Add(string label = "")
        {
            if (!enabled)
                return;
        }

        private static void Add(ScriptPoint point)
        {
            if (!enabled)
                return;

        }

        /// <summary>
        /// Plain data holder: a label with two script name and line pairs, and no behaviour of its
        /// own.
        /// </summary>
        public class ScriptPoint
        {
            public string label;
            public string scriptName1;
            public int scriptLine1;
            public string scriptName2;
            public int scriptLine2;
        }

        #endregion // スクリプトの呼出元をサポートする機能

    }
}
