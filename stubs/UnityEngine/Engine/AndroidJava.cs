// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (UnityEngine), for running the game off-engine: there is no
// Java side here. Calls are logged and do nothing (but those the plug-in stand-ins in JavaPlugins answer); values come back as defaults, and a Java object asked for comes back
// as a stand-in object of this kind, so the calls made on it are logged too.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string mName;

		public AndroidJavaObject(string className, params object[] args) { mName = className; }

		internal AndroidJavaObject(string iName, bool iFromJava) { mName = iName; }

		static T Answer<T>(string iWhat)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(iWhat, true);
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(iWhat);
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (JavaPlugins.Call(mName, methodName, args)) return;
			Debug.Log("AndroidJavaObject " + mName + "." + methodName + ": no Java side here");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Answer<T>(mName + "." + methodName + "()");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + mName + "." + methodName + " (static): no Java side here");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			return Answer<T>(mName + "." + methodName + "()");
		}

		public T Get<T>(string fieldName) { return Answer<T>(mName + "." + fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(mName + "." + fieldName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
