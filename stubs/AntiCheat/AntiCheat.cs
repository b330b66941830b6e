// Stand-in for the Anti-Cheat Toolkit: the scripts only import CodeStage.AntiCheat.ObscuredTypes, so one type keeps the namespace present.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredTypesNamespace { }
}
