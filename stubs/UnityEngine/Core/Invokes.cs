// Stand-in for Unity's delayed calls (MonoBehaviour.Invoke) (UnityEngine), for running the game off-engine.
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
			public bool Gone;
		}

		static readonly List<Entry> sEntries = new List<Entry>();

		internal static void Add(MonoBehaviour iOwner, string iName, float iTime)
		{
			sEntries.Add(new Entry { Owner = iOwner, Name = iName, Due = Time.time + iTime });
		}

		// the owner is destroyed or cancels its calls
		internal static void Cancel(MonoBehaviour iOwner)
		{
			foreach (Entry e in sEntries)
				if (e.Owner == (object)iOwner) e.Gone = true;
			sEntries.RemoveAll(e => e.Gone);
		}

		// the calls that are due, in the order they were asked for
		internal static void RunDue()
		{
			foreach (Entry e in sEntries.ToArray())
			{
				if (e.Gone || e.Due > Time.time) continue;
				e.Gone = true;
				if (!Object.IsAlive(e.Owner)) continue;
				object aResult;
				if (!Engine.CallByName(e.Owner, e.Name, null, false, out aResult))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
			}
			sEntries.RemoveAll(e => e.Gone);
		}
	}
}
