// Stand-in for Photon's ExitGames.Client.Photon.Hashtable, the table of custom properties: a
// dictionary whose indexer answers null for a missing key.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		/// <summary>Sets the other table's keys here (a null value removes its key); answers what was set.</summary>
		internal Hashtable Merge(Hashtable other)
		{
			var changed = new Hashtable();
			foreach (KeyValuePair<object, object> pair in other.ToList())
			{
				if (pair.Value == null)
					Remove(pair.Key);
				else
					base[pair.Key] = pair.Value;
				changed.Add(pair.Key, pair.Value);
			}
			return changed;
		}
	}
}
