// Stand-in for the TouchControlsKit on-screen controls asset: InputManager.GetAxis gives what the host set for the coming frame.
using System.Collections.Generic;
using UnityEngine;

namespace TouchControlsKit
{
	public static class InputManager
	{
		static readonly Dictionary<string, (int frame, float horizontal, float vertical)> axes = new Dictionary<string, (int, float, float)>();

		public static float GetAxis(string controllerName, string axisName)
		{
			(int frame, float horizontal, float vertical) a;
			if (!axes.TryGetValue(controllerName, out a) || a.frame != Time.frameCount) return 0f;
			return axisName == "Horizontal" ? a.horizontal : axisName == "Vertical" ? a.vertical : 0f;
		}

		// Stand-in only: the controller's axes during the next Engine.Step only.
		public static void SetAxes(string controller, float horizontal, float vertical)
		{
			axes[controller] = (Time.frameCount + 1, horizontal, vertical);
		}
	}
}
