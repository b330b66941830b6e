// Stand-in for the Spine runtime: the scripts only import Spine.Unity, so one type keeps the namespace present.
namespace Spine.Unity
{
    public static class SpineNamespace { }
}
