// Stand-in for UnityScript's runtime (UnityScript.Lang.dll, shipped with Unity, which can't be had here):
// the dynamic Array that the scripts use.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public void Add(object value) { items.Add(value); }
		public void Clear() { items.Clear(); }

		public System.Array ToBuiltin(System.Type type)
		{
			var a = System.Array.CreateInstance(type, items.Count);
			for (var i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return a;
		}
	}
}
