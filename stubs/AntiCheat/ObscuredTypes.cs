// Stand-in for Code Stage's Anti-Cheat Toolkit obscured types: each value is kept XOR-ed with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKey
    {
        public static int Next()
        {
            int key;
            do
            {
                key = Random.Shared.Next(int.MinValue, int.MaxValue);
            }
            while (key == 0);
            return key;
        }
    }

    /// <summary>
    /// Keeps only the key and the XOR-ed value and reads it back unchecked, unlike the toolkit's
    /// ObscuredInt, which also keeps a plain decoy value that its ObscuredCheatingDetector uses to
    /// notice memory edits; nothing here detects tampering.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        private int key;
        private int hidden;

        private ObscuredInt(int value)
        {
            key = ObscuredKey.Next();
            hidden = value ^ key;
        }

        private int Value => hidden ^ key;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.Value;
        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.Value + 1);
        public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt(value.Value - 1);
        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.Value == b.Value;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.Value != b.Value;

        public bool Equals(ObscuredInt other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObscuredInt other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ObscuredInt other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
    }

    /// <summary>
    /// As with ObscuredInt here, there is no decoy value and no tamper detection, unlike the
    /// toolkit's ObscuredBool.
    /// </summary>
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private int key;
        private int hidden;

        private ObscuredBool(bool value)
        {
            key = ObscuredKey.Next();
            hidden = (value ? 1 : 0) ^ key;
        }

        private bool Value => (hidden ^ key) != 0;

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.Value;
        public static bool operator ==(ObscuredBool a, ObscuredBool b) => a.Value == b.Value;
        public static bool operator !=(ObscuredBool a, ObscuredBool b) => a.Value != b.Value;

        public bool Equals(ObscuredBool other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObscuredBool other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// As with ObscuredInt here, there is no decoy value and no tamper detection, unlike the
    /// toolkit's ObscuredDecimal.
    /// </summary>
    [Serializable]
    public struct ObscuredDecimal : IEquatable<ObscuredDecimal>, IComparable<ObscuredDecimal>
    {
        private int key;
        private int hidden0;
        private int hidden1;
        private int hidden2;
        private int hidden3;

        private ObscuredDecimal(decimal value)
        {
            int[] bits = decimal.GetBits(value);
            key = ObscuredKey.Next();
            hidden0 = bits[0] ^ key;
            hidden1 = bits[1] ^ key;
            hidden2 = bits[2] ^ key;
            hidden3 = bits[3] ^ key;
        }

        private decimal Value => new decimal(new[] { hidden0 ^ key, hidden1 ^ key, hidden2 ^ key, hidden3 ^ key });

        public static implicit operator ObscuredDecimal(decimal value) => new ObscuredDecimal(value);
        public static implicit operator decimal(ObscuredDecimal value) => value.Value;
        public static ObscuredDecimal operator ++(ObscuredDecimal value) => new ObscuredDecimal(value.Value + 1);
        public static ObscuredDecimal operator --(ObscuredDecimal value) => new ObscuredDecimal(value.Value - 1);
        public static bool operator ==(ObscuredDecimal a, ObscuredDecimal b) => a.Value == b.Value;
        public static bool operator !=(ObscuredDecimal a, ObscuredDecimal b) => a.Value != b.Value;

        public bool Equals(ObscuredDecimal other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObscuredDecimal other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ObscuredDecimal other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
    }
}
