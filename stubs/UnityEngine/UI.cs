// Stand-in for the namespace of Unity's uGUI package: the scripts import it but use none of its
// types, so it holds only this marker.
namespace UnityEngine.UI
{
	internal static class Namespace { }
}
