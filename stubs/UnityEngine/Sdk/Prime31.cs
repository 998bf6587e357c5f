// Stand-in for the Prime31 plug-ins' shared parts (P31Error and the event managers' base), for running the game
// off-engine. The plug-ins answer through a manager object's events, one frame after the call, as the Java side does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public sealed class P31Error
	{
		public string message { get; set; }
		public string domain { get; set; }
		public int code { get; set; }

		internal P31Error(string iMessage, string iDomain, int iCode)
		{
			message = iMessage;
			domain = iDomain;
			code = iCode;
		}

		public override string ToString() { return string.Format("{0} (domain: {1}, code: {2})", message, domain, code); }
	}

	// A plug-in's manager lives on its own object named after it; its events are raised from its Update.
	public abstract class AbstractManager : MonoBehaviour
	{
		static readonly Dictionary<Type, AbstractManager> sManagers = new Dictionary<Type, AbstractManager>();
		readonly Queue<Action> mPending = new Queue<Action>();

		static T Get<T>() where T : AbstractManager
		{
			AbstractManager aManager;
			if (!sManagers.TryGetValue(typeof(T), out aManager) || aManager == null)
			{
				aManager = new GameObject(typeof(T).Name).AddComponent<T>();
				sManagers[typeof(T)] = aManager;
			}
			return (T)aManager;
		}

		// Raises an event of manager T in the next frame.
		internal static void Answer<T>(Action iRaise) where T : AbstractManager
		{
			Get<T>().mPending.Enqueue(iRaise);
		}

		void Update()
		{
			int aCount = mPending.Count;
			for (int i = 0; i < aCount; i++)
			{
				Action aRaise = mPending.Dequeue();
				try
				{
					aRaise();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
				}
			}
		}
	}
}
