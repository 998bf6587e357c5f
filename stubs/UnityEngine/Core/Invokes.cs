// Stand-in for Unity's delayed calls (MonoBehaviour.Invoke/InvokeRepeating) (UnityEngine), for running the game off-engine.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour Owner;
			public string Name;
			public float Due;
			public float Repeat;
			public bool Gone;
		}

		static readonly List<Entry> sEntries = new List<Entry>();

		internal static void Add(MonoBehaviour iOwner, string iName, float iTime, float iRepeat)
		{
			sEntries.Add(new Entry { Owner = iOwner, Name = iName, Due = Time.time + iTime, Repeat = iRepeat });
		}

		internal static void Cancel(MonoBehaviour iOwner, string iName)
		{
			foreach (Entry e in sEntries)
				if (e.Owner == (object)iOwner && (iName == null || e.Name == iName)) e.Gone = true;
			sEntries.RemoveAll(e => e.Gone);
		}

		internal static bool IsInvoking(MonoBehaviour iOwner, string iName)
		{
			return sEntries.Exists(e => !e.Gone && e.Owner == (object)iOwner && (iName == null || e.Name == iName));
		}

		internal static void RunDue()
		{
			foreach (Entry e in sEntries.ToArray())
			{
				if (e.Gone || e.Due > Time.time) continue;
				if (!Object.IsAlive(e.Owner)) { e.Gone = true; continue; }
				if (e.Repeat > 0f) e.Due += e.Repeat;
				else e.Gone = true;
				object aResult;
				if (!Engine.CallByName(e.Owner, e.Name, null, false, out aResult))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
			}
			sEntries.RemoveAll(e => e.Gone);
		}
	}
}
