// Stand-in for the Unity engine, not a rebuilt one: the objects, components and transforms the
// scripts call, so that a host can build a scene of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Keeps the object when a scene loads: it does not get Start again.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Engine.kept.Add(target);
		}
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// As in Unity, a behaviour added to an inactive object wakes when the object is first shown.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value)
			{
				return;
			}
			activeSelf = value;
			Console.WriteLine(name + (value ? " shown" : " hidden"));
			if (value)
			{
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				{
					Engine.Wake(behaviour);
				}
			}
		}

		/// <summary>
		/// Sends Awake at once when the object is active, as Unity does.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			if (activeSelf && component is MonoBehaviour behaviour)
			{
				Engine.Wake(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();

		public Vector3 position;

		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
