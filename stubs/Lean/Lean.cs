// Stand-in for the Lean libraries: the scripts only import Lean, so one type keeps the namespace present.
namespace Lean
{
    public static class LeanNamespace { }
}
