namespace Lormemex.Voxel
{
	internal static class VoxelNamespace
	{
	}
}
