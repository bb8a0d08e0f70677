/*
 * Replays a text script of input against one screen and prints what each shown object displays.
 * Run groups the script's lines by their leading frame number, hands frame 0 to Screens.Open so it
 * runs before the screen activates, then calls Engine.Step once per later frame with that frame's
 * lines, and dumps at the end. Verbs reach the game either by reflection on components found by
 * type name (Set, Click) or by sending pointer events to a named object (Press), whose up and
 * click arrive later through the Release coroutine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: dotnet run --project example -- SCREEN [SCRIPT]. Opens the screen, plays the script's
/// lines ("FRAME VERB ARGS") on their frames and ends after the last one with a dump.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// With no screen argument it prints the screen names and exits with code 2; a missing
		// script file is not checked, so ReadAllLines throws.
		if (args.Length < 1)
		{
			Console.WriteLine("usage: SCREEN [SCRIPT]; SCREEN one of " + string.Join(", ", Screens.Names));
			return 2;
		}
		Run(args[0], args.Length > 1 ? File.ReadAllLines(args[1]) : new string[0]);
		return 0;
	}

	public static void Run(string screen, IEnumerable<string> script)
	{
		// Blank lines and lines starting with "#" are dropped, the first word must parse as an int
		// or int.Parse throws, and lines sharing a frame keep their file order within the lookup.
		ILookup<int, string[]> lines = script.Select(l => l.Trim())
			.Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			.ToLookup(w => int.Parse(w[0]));
		// Indexing a lookup with a frame that has no lines gives an empty sequence, so such frames
		// just step.
		void DoFrame(int frame) { foreach (string[] words in lines[frame]) Do(words); }
		Screens.Open(screen, () => DoFrame(0));
		// The run goes to the highest frame named, but at least to 1: lines at frames 0 and 5 give
		// 5, lines only at frame 0 (or none at all) give 1.
		int last = lines.Count > 0 ? Math.Max(lines.Max(l => l.Key), 1) : 1;
		// The loop relies on Engine.Step moving Time.frameCount forward; from frameCount 0 it runs
		// the lines labelled 1 in the next step, and so on up to last.
		while (Time.frameCount < last)
		{
			int frame = Time.frameCount + 1;
			Engine.Step(() => DoFrame(frame));
		}
		Dump();
	}

	static void Do(string[] words)
	{
		// Every line needs a verb after the frame number; a line with only a number throws here,
		// and set and mouse also need a fourth word.
		string verb = words[1];
		string arg = words.Length > 2 ? words[2] : null;
		if (verb == "set")
			Set(arg, words[3]);
		else if (verb == "mouse")
			Input.mousePosition = new Vector3(float.Parse(arg), float.Parse(words[3]));
		else if (verb == "release")
			Input.buttonUp = true;
		else if (verb == "press")
			Press(arg);
		else if (verb == "click")
			Click(arg, words.Length > 3 ? int.Parse(words[3]) : (int?)null);
		else if (verb == "dump")
			Dump();
		else
			throw new ArgumentException("no verb " + verb);
	}

	/// <summary>The first component of that type name, shown or not.</summary>
	public static Component Find(string type)
	{
		// Searches every engine object, inactive ones included, and returns the first component
		// whose simple type name matches, in Engine.Objects order.
		return Engine.Objects.SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type)
			?? throw new ArgumentException("no component " + type);
	}

	/// <summary>set Component.field VALUE: an int, or ints with commas for a list.</summary>
	public static void Set(string target, string value)
	{
		// The target is "Type.field", e.g. "CircleManager.limit"; GetField with a bare name finds
		// only public fields, and a missing one fails at field.FieldType.
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		FieldInfo field = c.GetType().GetField(parts[1]);
		List<int> ints = value.Split(',').Select(int.Parse).ToList();
		// "3,4,5" becomes the list itself for a List<int> field, an int[] for an array field, and
		// otherwise only the first value converted to the field's type, so a float field would get
		// 3 and the rest are ignored.
		object v = field.FieldType == typeof(List<int>) ? ints : field.FieldType == typeof(int[]) ? ints.ToArray() : Convert.ChangeType(ints[0], field.FieldType);
		field.SetValue(c, v);
	}

	/// <summary>click Component.Method [INT]: a button's OnClick as the scene wires it.</summary>
	public static void Click(string target, int? arg = null)
	{
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		// Picks the first public method with that name taking no parameter, or one when an int is
		// given; the int is boxed, so the parameter must accept an int.
		MethodInfo method = c.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
		method.Invoke(c, arg == null ? null : new object[] { arg.Value });
	}

	/// <summary>press NAME: pointer down on that object now, up and click ten frames later.</summary>
	public static void Press(string name)
	{
		// Only an object that is active in the hierarchy can be pressed, so frame 0, which runs
		// while the screen root is still inactive, cannot press screen objects.
		GameObject go = Engine.Objects.First(o => o.name == name && o.activeInHierarchy);
		PointerEventData data = new PointerEventData();
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
			h.OnPointerDown(data);
		((MonoBehaviour)go.GetComponents<Component>().First(c => c is MonoBehaviour)).StartCoroutine(Release(go, data));
	}

	static System.Collections.IEnumerator Release(GameObject go, PointerEventData data)
	{
		// Ten null yields before the up and click, matching the ten frames the summary names.
		for (int i = 0; i < 10; i++)
			yield return null;
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
			h.OnPointerUp(data);
		foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
			h.OnPointerClick(data);
	}

	/// <summary>Each shown object with what it shows.</summary>
	public static void Dump()
	{
		Console.WriteLine("--- frame " + Time.frameCount);
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			List<string> shows = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text t) shows.Add("\"" + t.text + "\" " + t.color);
				if (c is TextMesh tm) shows.Add("\"" + tm.text + "\" " + tm.color);
				if (c is SpriteRenderer sr) shows.Add(sr.color.ToString());
				if (c is Image img) shows.Add(img.color + " fill " + img.fillAmount.ToString("0.##"));
				if (c is CanvasGroup cg) shows.Add("alpha " + cg.alpha.ToString("0.##"));
				if (c is ParticleSystem ps) shows.Add("rate " + ps.rateOverTime + " size " + ps.startSize);
			}
			// Scales are compared by their printed form, so a scale that prints the same as (1, 1,
			// 1) is not listed.
			if (go.transform.localScale.ToString() != Vector3.one.ToString()) shows.Add("scale " + go.transform.localScale);
			// Only objects with a Collider2D report their world position, which covers the Monster
			// objects and bolts built by Screens.
			if (go.GetComponent<Collider2D>() != null) shows.Add("at " + go.transform.position);
			Console.WriteLine(go.name + " " + string.Join(", ", shows));
		}
	}
}
