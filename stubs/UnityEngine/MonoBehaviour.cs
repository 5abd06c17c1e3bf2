// Stand-in for the Unity engine, not a rebuilt one: behaviours with their timed calls and
// coroutines, and Engine, the host's part, which sends the messages Unity would send by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		public void Invoke(string methodName, float time)
		{
			Engine.Wait(this, methodName, null, time);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.waiting.RemoveAll(w => w.behaviour == this && w.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.waiting.Exists(w => w.behaviour == this && w.method == methodName);
		}

		/// <summary>
		/// Runs the routine up to its first yield at once, then a step each time its wait is over.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.waiting.RemoveAll(w => w.behaviour == this && w.routine != null);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host's part of the engine: frames, pauses and the live behaviours. Time is the real clock.
	/// </summary>
	public static class Engine
	{
		internal class Waiting
		{
			public MonoBehaviour behaviour;
			public string method;
			public IEnumerator routine;
			public DateTime due;
		}

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static readonly List<Waiting> waiting = new List<Waiting>();
		internal static readonly HashSet<Object> kept = new HashSet<Object>();

		/// <summary>
		/// Start to behaviours not yet started, Update to those whose object is active, then the
		/// Invokes and coroutine steps that are due.
		/// </summary>
		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (started.Add(behaviour))
				{
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.gameObject.activeSelf)
				{
					Send(behaviour, "Update");
				}
			}
			DateTime now = DateTime.Now;
			foreach (Waiting due in waiting.FindAll(w => w.due <= now))
			{
				if (!waiting.Remove(due))
				{
					continue;
				}
				if (due.routine == null)
				{
					Send(due.behaviour, due.method);
				}
				else
				{
					Step(due.behaviour, due.routine);
				}
			}
		}

		/// <summary>
		/// Runs frames about every 20 ms for that many seconds.
		/// </summary>
		public static void Run(double seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			do
			{
				Frame();
				Thread.Sleep(20);
			}
			while (DateTime.Now < end);
		}

		public static void Pause(bool pause)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				Send(behaviour, "OnApplicationPause", pause);
			}
		}

		/// <summary>
		/// Forgets every live object, so that a fresh scene can be built.
		/// </summary>
		public static void Clear()
		{
			behaviours.Clear();
			started.Clear();
			waiting.Clear();
			kept.Clear();
		}

		/// <summary>
		/// The first live behaviour of that type, or null.
		/// </summary>
		public static MonoBehaviour Find(Type type)
		{
			return behaviours.Find(type.IsInstanceOfType);
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviours.Contains(behaviour))
			{
				behaviours.Add(behaviour);
				Send(behaviour, "Awake");
			}
		}

		/// <summary>
		/// A loaded scene's objects start again, but for those kept with DontDestroyOnLoad.
		/// </summary>
		internal static void SceneLoaded()
		{
			started.RemoveWhere(b => !kept.Contains(b.gameObject));
		}

		internal static void Wait(MonoBehaviour behaviour, string method, IEnumerator routine, float seconds)
		{
			waiting.Add(new Waiting { behaviour = behaviour, method = method, routine = routine, due = DateTime.Now.AddSeconds(seconds) });
		}

		internal static void Step(MonoBehaviour behaviour, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Wait(behaviour, null, routine, wait == null ? 0f : wait.seconds);
			}
		}

		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}
}
