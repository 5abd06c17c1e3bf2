// Stand-in for the Android device that the scripts ask through JNI, not a rebuilt one: it answers
// only the calls made to list the installed packages, from names a host installs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly List<string> installedPackages = new List<string>();

		readonly object value;

		internal AndroidJavaObject(object value)
		{
			this.value = value;
		}

		public static void InstallPackage(string packageName)
		{
			installedPackages.Add(packageName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "getPackageManager":
					return (T)(object)new AndroidJavaObject("packageManager");
				case "getInstalledPackages":
					return (T)(object)new AndroidJavaObject(new List<string>(installedPackages));
				case "size":
					return (T)(object)((List<string>)value).Count;
				case "get":
					return (T)(object)new AndroidJavaObject(((List<string>)value)[(int)args[0]]);
			}
			throw new InvalidOperationException("no method " + methodName);
		}

		public T Get<T>(string fieldName)
		{
			if (fieldName != "packageName")
			{
				throw new InvalidOperationException("no field " + fieldName);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName != "currentActivity")
			{
				throw new InvalidOperationException("no field " + fieldName);
			}
			return (T)(object)new AndroidJavaObject("activity");
		}
	}
}
