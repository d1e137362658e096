// Stand-in for UnityEngine.LayerMask: a bit per layer; the layer names are a fixed table (Unity's built-in layers and the game's own).
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "FloorCollider", "WeaponTriggerKillRoom" };

		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : System.Array.IndexOf(_names, layerName);
		}
	}
}
