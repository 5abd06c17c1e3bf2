using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AlneZo;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scene's objects, then carries out one line of standard
/// input a frame, as a click or a device change: "Type.Member [value]".
/// </summary>
public static class Program
{
	static readonly Assembly[] assemblies = { typeof(PhoenixAds).Assembly, typeof(GameObject).Assembly, typeof(BannerView).Assembly };

	public static void Main()
	{
		BuildScene();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == string.Empty || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				Execute(line);
				Engine.Frame();
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// The objects the game's scenes hold, wired as a scene wires them; then the first scene loads.
	/// </summary>
	public static void BuildScene()
	{
		GameObject ads = new GameObject("Ads");
		ads.AddComponent<PhoenixAds>();
		ads.AddComponent<GoogleAdsScript>();
		ads.AddComponent<PhoenixIAPManager>();
		ads.AddComponent<PhoenixAdblock>();
		ads.AddComponent<PhoenixAdblockActivated>();

		// Wired while hidden, so that Awake sees the fields as it does in a loaded scene.
		GameObject common = new GameObject("Common");
		common.SetActive(false);
		common.AddComponent<CommonScript>().Tools = new[] { new GameObject("Tool").transform };
		SoundManager sound = common.AddComponent<SoundManager>();
		sound.audioSource = common.AddComponent<AudioSource>();
		sound.buttonSound = new AudioClip("ButtonClick");
		common.AddComponent<UIMenuHandler>();
		common.AddComponent<FacebookLike>();
		common.SetActive(true);

		CustomPopUpScript popUp = new GameObject("PopUp").AddComponent<CustomPopUpScript>();
		popUp.GameCustomPopupPanel = Panel("PopUpPanel");
		popUp.TitleText = new GameObject("Title").AddComponent<Text>();
		popUp.PopUpText = new GameObject("Message").AddComponent<Text>();
		popUp.PopUpButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			popUp.PopUpButtons[i] = new GameObject("Button" + i);
			Text label = new GameObject("Button" + i + " label").AddComponent<Text>();
			label.transform.SetParent(popUp.PopUpButtons[i].transform);
		}

		new GameObject("Hud").AddComponent<HudScript>().HudPanel = Panel("HudPanel");

		SceneManager.LoadScene(PlayerManagment.SceneNames.SplashScene.ToString());
	}

	static GameObject Panel(string name)
	{
		GameObject panel = new GameObject(name);
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// Calls a public method with at most one argument, or sets a public field or property, on
	/// the live component of that type or statically.
	/// </summary>
	static void Execute(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string[] names = words[0].Split('.');
		string text = words.Length > 1 ? words[1].Trim() : null;
		Type type = names.Length == 2 ? assemblies.SelectMany(a => a.GetExportedTypes()).FirstOrDefault(t => t.Name == names[0]) : null;
		if (type == null)
		{
			Console.WriteLine("unknown type: " + words[0]);
			return;
		}
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		MethodInfo call = type.GetMethods(flags).FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
			?? type.GetProperty(names[1], flags)?.GetSetMethod();
		FieldInfo field = call == null ? type.GetField(names[1], flags) : null;
		if (call == null && field == null)
		{
			Console.WriteLine("unknown member: " + words[0]);
			return;
		}
		ParameterInfo parameter = call?.GetParameters().FirstOrDefault();
		Type valueType = field != null ? field.FieldType : parameter?.ParameterType;
		object value = null;
		try
		{
			if (valueType != null && text != null)
			{
				value = valueType.IsEnum ? Enum.Parse(valueType, text) : Convert.ChangeType(text, valueType, CultureInfo.InvariantCulture);
			}
			else if (valueType != null)
			{
				value = parameter != null && parameter.HasDefaultValue ? parameter.DefaultValue : throw new FormatException("a value is needed");
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
		{
			Console.WriteLine("cannot convert '" + text + "' for " + words[0] + ": " + e.Message);
			return;
		}
		bool isStatic = field != null ? field.IsStatic : call.IsStatic;
		object target = isStatic ? null : Engine.Find(type);
		if (!isStatic && target == null)
		{
			Console.WriteLine("no live " + type.Name);
			return;
		}
		if (field != null)
		{
			field.SetValue(target, value);
		}
		else
		{
			call.Invoke(target, BindingFlags.DoNotWrapExceptions, null, parameter == null ? null : new[] { value }, null);
		}
	}
}
