// Stand-in for Unity's AndroidJavaClass and the game's Android plug-in behind it (com.ralnozo.rollerpolar.Main:
// Google Analytics, AdMob, Play Games, billing, share and the exit dialog), services that are not rebuilt here.
// Each static call is printed with its arguments and kept in calls for tests to read. Nothing answers for the
// services: CallStatic<T> returns default(T), so the player is signed out, and removeAds buys nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>Every call made, as "class.method(arguments)".</summary>
		public static readonly List<string> calls = new List<string>();

		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			calls.Add(call);
			Console.WriteLine("[plug-in] " + call);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			return default(ReturnType);
		}
	}
}
