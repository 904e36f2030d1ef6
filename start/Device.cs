// The device and screen stand-ins: reads one command a line and drives the frame loop, the touch screen and the back key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Device
{
	/// <summary>
	/// This caps how many frames wait-for runs, so a text that never appears reports a message
	/// instead of blocking the command stream.
	/// </summary>
	const int WaitForBound = 3000;
	readonly TextWriter m_Out;

	public Device(TextWriter output) { m_Out = output; }

	/// <summary>Runs one command; false on quit.</summary>
	public bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # do nothing and keep the loop going.
		if (line.Length == 0 || line.StartsWith("#")) return true;
		string cmd = line, arg = "";
		int sp = line.IndexOf(' ');
		// The command runs up to the first space and the trimmed rest is its argument. Because the
		// line is already trimmed, a space can never be at index 0.
		if (sp > 0) { cmd = line.Substring(0, sp); arg = line.Substring(sp + 1).Trim(); }
		switch (cmd)
		{
			case "frames": Host.RunFrames(int.Parse(arg)); break;
			case "wait-for":
				int n = 0;
				while (!OnScreen(arg) && n++ < WaitForBound) Host.RunFrame();
				if (!OnScreen(arg)) m_Out.WriteLine("wait-for: not on the screen after " + WaitForBound + " frames: " + arg);
				break;
			case "tap":
				GameObject go = FindObject(arg);
				if (go == null) { m_Out.WriteLine("tap: no active object " + arg); break; }
				Host.Tap(go);
				// Three frames run so the tap's effects show before the next command reads the
				// screen.
				Host.RunFrames(3);
				break;
			case "drag":
				string[] ends = arg.Split(' ');
				GameObject from = FindObject(ends[0]), to = ends.Length > 1 ? FindObject(ends[1]) : null;
				// The message names the first end if that one is missing, and otherwise the rest
				// of the argument.
				if (from == null || to == null) { m_Out.WriteLine("drag: no active object " + (from == null ? ends[0] : arg.Substring(ends[0].Length).Trim())); break; }
				Host.Drag(from, to);
				Host.RunFrames(3);
				break;
			case "hold":
				// The frame count comes after the last space, so the object path before it may
				// itself contain spaces.
				int sp3 = arg.LastIndexOf(' ');
				GameObject held = sp3 > 0 ? FindObject(arg.Substring(0, sp3)) : null;
				if (held == null) { m_Out.WriteLine("hold: no active object " + arg); break; }
				int frames = int.Parse(arg.Substring(sp3 + 1));
				Host.Hold(held, frames);
				// The command runs one frame more than the hold lasts, so the release is processed
				// too.
				Host.RunFrames(frames + 1);
				break;
			case "back": Host.PressBack(); Host.RunFrames(2); break;
			case "type":
				int sp2 = arg.IndexOf(' ');
				GameObject target = FindObject(sp2 > 0 ? arg.Substring(0, sp2) : arg);
				UIInput input = target != null ? target.GetComponent<UIInput>() : null;
				if (input == null) { m_Out.WriteLine("type: no input " + arg); break; }
				// The text after the first space replaces the input's text; an argument with no
				// space clears it.
				input.text = sp2 > 0 ? arg.Substring(sp2 + 1) : "";
				break;
			case "screen": m_Out.Write(Screen()); break;
			case "quit": return false;
			default: m_Out.WriteLine("unknown command: " + cmd); break;
		}
		m_Out.Flush();
		// This also returns false when the host asked to quit during the frames this command ran.
		return !Host.QuitRequested;
	}

	/// <summary>The renderer's stand-in: the active objects with their label texts and sprite names, indented.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in Host.RootObjects()) Print(sb, root.transform, 0);
		return sb.ToString();
	}

	static void Print(StringBuilder sb, Transform t, int depth)
	{
		// An inactive object hides its whole subtree from the printout.
		if (!t.gameObject.activeSelf) return;
		sb.Append(' ', depth * 2).Append(t.gameObject.name);
		UILabel label = t.GetComponent<UILabel>();
		// Newlines in labels are written as \n so that each object stays on one line.
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++) Print(sb, t.GetChild(i), depth + 1);
	}

	/// <summary>
	/// This is a substring match on the whole printout, so it can hit an object name, a sprite name
	/// or part of a label.
	/// </summary>
	public static bool OnScreen(string text) { return Screen().Contains(text); }

	/// <summary>The active object named PATH, or whose path ends with PATH ("a/b/c"); PATH#n: the n-th such (from 0).</summary>
	public static GameObject FindObject(string path)
	{
		int h = path.LastIndexOf('#'), n = 0;
		// A "#n" suffix is split off only when it parses as a number; otherwise the whole string
		// is the path and n is 0. For example, "Button#2" looks for the third object matching
		// "Button".
		if (h > 0 && int.TryParse(path.Substring(h + 1), out n)) path = path.Substring(0, h);
		else n = 0;
		// n is passed by ref, so the count of matches skipped carries over from one root to the
		// next.
		foreach (GameObject root in Host.RootObjects())
		{
			GameObject found = Find(root.transform, root.name, path, ref n);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Find(Transform t, string full, string path, ref int n)
	{
		// An inactive object and all its children are skipped, as in the screen printout.
		if (!t.gameObject.activeSelf) return null;
		// The search is depth-first and n counts down on each match until it reaches 0. A path
		// matches the full path or a suffix after a slash, so "Root/Panel/Ok" matches "Panel/Ok"
		// and "Ok" but not "k".
		if ((full == path || full.EndsWith("/" + path)) && n-- == 0) return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			GameObject found = Find(c, full + "/" + c.gameObject.name, path, ref n);
			if (found != null) return found;
		}
		return null;
	}
}
