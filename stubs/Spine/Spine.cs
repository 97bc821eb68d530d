// Stand-in for the Spine runtime (Spine.Unity): Path.cs only names the namespace.
namespace Spine.Unity
{
	static class Unused
	{
	}
}
