// Stand-in for Unity's ads service (UnityEngine.Advertisements): the scripts only name it, and a
// namespace is seen from another assembly only through a type in it.
namespace UnityEngine.Advertisements
{
    class Placeholder { }
}
