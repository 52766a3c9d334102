// Stand-in for Unity's UnityEngine.Serialization: src/ imports the namespace and uses nothing in it.
namespace UnityEngine.Serialization;

internal class Namespace
{
}
