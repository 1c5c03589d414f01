// Stand-in for a tween library (DG.Tweening): the scripts only name it, and a namespace is seen
// from another assembly only through a type in it.
namespace DG.Tweening
{
    class Placeholder { }
}
