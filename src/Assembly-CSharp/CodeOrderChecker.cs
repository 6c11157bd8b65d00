/*
 * Static debug helper in DebugMethods that keeps a string-to-int dictionary, with -1 as its
 * default order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DebugMethods
{
    public static class CodeOrderChecker
    {

		private const int DEFAULT_ORDER = -1;

		/// <summary>
		/// The dictionary is static, so its entries last for the whole app session.
		/// </summary>
		public static Dictionary<string, int> dic = new Dictionary<string, int>();

		private static void Log(object message)
        {
        }

        public static void Call(int order)
        {
            string key = string.Empty;
        }

		public static void Reset()
		{
		}
    }
}
