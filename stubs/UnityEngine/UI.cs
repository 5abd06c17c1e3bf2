// Stand-in for the Unity engine's UI, not a rebuilt one: a label prints what it is set to.
using System;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		string value = string.Empty;

		public string text
		{
			get { return value; }
			set
			{
				this.value = value;
				Console.WriteLine(name + ": " + value);
			}
		}
	}
}
