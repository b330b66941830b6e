// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt: the value is kept XORed with a random key and converts like int.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        static readonly Random keys = new Random();
        int key, hidden;

        ObscuredInt(int value)
        {
            lock (keys) key = keys.Next(int.MinValue, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }
        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt((int)input + 1); }

        public bool Equals(ObscuredInt other) { return (int)this == (int)other; }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
        public override int GetHashCode() { return ((int)this).GetHashCode(); }
        public override string ToString() { return ((int)this).ToString(); }
    }
}
