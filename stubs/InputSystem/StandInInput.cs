// Stand-in for the keyboard and mouse a player types on (Input System package devices): the host presses a key by name for one frame; it is released the frame after.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
	public static class StandInInput
	{
		private static readonly List<ButtonControl> s_ReleaseNext = new List<ButtonControl>();
		private static readonly List<ButtonControl> s_PressNext = new List<ButtonControl>();
		private static bool s_ResetScroll;

		/// <summary>Releases every key and button, forgets edges and pending presses, and disables every enabled action.</summary>
		public static void Reset()
		{
			s_ReleaseNext.Clear();
			s_PressNext.Clear();
			s_ResetScroll = false;
			InputSystem.DisableAllActions();
			Keyboard.current = new Keyboard();
			Mouse.current = new Mouse();
		}

		/// <summary>
		/// The control a typed name means: a Key name ("L", "Enter", "Escape", "Tab", "UpArrow", "Digit1"), a binding
		/// control name ("upArrow", "1"), Up/Down/Left/Right, Esc, Return, or MouseLeft/MouseRight/MouseMiddle; null if none.
		/// </summary>
		public static ButtonControl FindButton(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			switch (name.ToLowerInvariant())
			{
			case "up": return Keyboard.current[Key.UpArrow];
			case "down": return Keyboard.current[Key.DownArrow];
			case "left": return Keyboard.current[Key.LeftArrow];
			case "right": return Keyboard.current[Key.RightArrow];
			case "esc": return Keyboard.current[Key.Escape];
			case "return": return Keyboard.current[Key.Enter];
			case "mouseleft":
			case "leftclick":
			case "click": return Mouse.current.leftButton;
			case "mouseright":
			case "rightclick": return Mouse.current.rightButton;
			case "mousemiddle":
			case "middleclick": return Mouse.current.middleButton;
			}
			Key key = Keyboard.KeyFromControlName(name);
			return key == Key.None ? null : Keyboard.current[key];
		}

		/// <summary>
		/// Presses a key or mouse button for the coming frame ("WheelUp"/"WheelDown" scroll for one frame).
		/// A key still being released this frame is pressed the frame after. False when the name means nothing.
		/// </summary>
		public static bool Press(string name)
		{
			string lower = (name ?? "").ToLowerInvariant();
			if (lower == "wheelup" || lower == "wheeldown")
			{
				Mouse.current.scroll.SetValue(new Vector2(0f, lower == "wheelup" ? 120f : -120f));
				s_ResetScroll = true;
				return true;
			}
			ButtonControl button = FindButton(name);
			if (button == null)
			{
				return false;
			}
			Press(button);
			return true;
		}

		private static void Press(ButtonControl button)
		{
			if (button.wasReleasedThisFrame || (button.isPressed && s_ReleaseNext.Contains(button)))
			{
				if (!s_PressNext.Contains(button))
				{
					s_PressNext.Add(button);
				}
				return;
			}
			button.SetPressed(true);
			if (!s_ReleaseNext.Contains(button))
			{
				s_ReleaseNext.Add(button);
			}
		}

		/// <summary>
		/// Called after each frame: clears this frame's edges, then releases what was pressed for it and applies
		/// presses that had to wait; both show as edges in the next frame.
		/// </summary>
		public static void EndFrame()
		{
			InputSystem.BeginFrame();
			List<ButtonControl> release = new List<ButtonControl>(s_ReleaseNext);
			s_ReleaseNext.Clear();
			foreach (ButtonControl button in release)
			{
				button.SetPressed(false);
			}
			if (s_ResetScroll)
			{
				s_ResetScroll = false;
				Mouse.current.scroll.SetValue(Vector2.zero);
			}
			if (s_PressNext.Count > 0)
			{
				List<ButtonControl> press = new List<ButtonControl>(s_PressNext);
				s_PressNext.Clear();
				foreach (ButtonControl button in press)
				{
					if (button.wasReleasedThisFrame)
					{
						s_PressNext.Add(button);
						continue;
					}
					button.SetPressed(true);
					s_ReleaseNext.Add(button);
				}
			}
		}
	}
}
