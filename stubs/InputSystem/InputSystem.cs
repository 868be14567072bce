// Stand-in for UnityEngine.InputSystem.InputSystem (Input System package): the frame hooks the host calls -- BeginFrame clears the devices' edges, RaiseActionEvents raises performed/canceled for enabled actions whose bound controls changed this frame.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
	public static class InputSystem
	{
		private static readonly List<InputAction> s_Enabled = new List<InputAction>();

		internal static void RegisterEnabled(InputAction action)
		{
			if (!s_Enabled.Contains(action))
			{
				s_Enabled.Add(action);
			}
		}

		internal static void UnregisterEnabled(InputAction action)
		{
			s_Enabled.Remove(action);
		}

		/// <summary>Disables every enabled action (for a fresh start).</summary>
		public static void DisableAllActions()
		{
			foreach (InputAction action in s_Enabled.ToArray())
			{
				action.Disable();
			}
			s_Enabled.Clear();
		}

		/// <summary>Starts a new frame: the press/release edges of Keyboard.current and Mouse.current are cleared (held keys stay held).</summary>
		public static void BeginFrame()
		{
			if (Keyboard.current != null)
			{
				Keyboard.current.ClearFrameEdges();
			}
			if (Mouse.current != null)
			{
				Mouse.current.ClearFrameEdges();
			}
		}

		/// <summary>
		/// The control a binding path names on the current devices ("&lt;Keyboard&gt;/upArrow", "/Keyboard/1",
		/// "&lt;Mouse&gt;/leftButton", "&lt;Mouse&gt;/scroll"), or null (gamepads and unknown paths).
		/// </summary>
		public static InputControl FindControl(string bindingPath)
		{
			if (string.IsNullOrEmpty(bindingPath))
			{
				return null;
			}
			string path = bindingPath.Trim();
			string device;
			string control;
			if (path.StartsWith("<"))
			{
				int close = path.IndexOf('>');
				if (close < 0)
				{
					return null;
				}
				device = path.Substring(1, close - 1);
				control = path.Substring(close + 1).TrimStart('/');
			}
			else
			{
				string[] parts = path.TrimStart('/').Split(new char[] { '/' }, 2);
				if (parts.Length < 2)
				{
					return null;
				}
				device = parts[0];
				control = parts[1];
			}
			if (string.Equals(device, "Keyboard", StringComparison.OrdinalIgnoreCase))
			{
				if (Keyboard.current == null)
				{
					return null;
				}
				Key key = Keyboard.KeyFromControlName(control);
				return key == Key.None ? null : Keyboard.current[key];
			}
			if (string.Equals(device, "Mouse", StringComparison.OrdinalIgnoreCase) || string.Equals(device, "Pointer", StringComparison.OrdinalIgnoreCase))
			{
				return Mouse.current != null ? Mouse.current.FindControl(control) : null;
			}
			return null;
		}

		/// <summary>
		/// For every enabled action and each of its bindings: a button pressed this frame raises performed (value 1f),
		/// one released this frame raises canceled (0f); a Vector2 control changed this frame raises performed with
		/// its value, or canceled when it went back to zero.
		/// </summary>
		public static void RaiseActionEvents()
		{
			foreach (InputAction action in s_Enabled.ToArray())
			{
				foreach (InputBinding binding in action.bindings)
				{
					InputControl control = FindControl(binding.path);
					ButtonControl button = control as ButtonControl;
					if (button != null)
					{
						if (button.wasPressedThisFrame)
						{
							action.RaisePerformed(button, 1f);
						}
						if (button.wasReleasedThisFrame)
						{
							action.RaiseCanceled(button, 0f);
						}
						continue;
					}
					Vector2Control vector = control as Vector2Control;
					if (vector != null && vector.changedThisFrame)
					{
						Vector2 value = vector.ReadValue();
						if (value.x != 0f || value.y != 0f)
						{
							action.RaisePerformed(vector, value);
						}
						else
						{
							action.RaiseCanceled(vector, value);
						}
					}
				}
			}
		}
	}
}
