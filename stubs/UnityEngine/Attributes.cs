// Stand-in for the engine's inspector attributes: markers only.
using System;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute (string header) { this.header = header; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute (string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute (float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class ContextMenuItemAttribute : Attribute
	{
		public readonly string name, function;
		public ContextMenuItemAttribute (string name, string function) { this.name = name; this.function = function; }
	}
}
