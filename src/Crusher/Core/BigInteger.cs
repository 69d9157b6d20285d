using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace Crusher.Core
{
    /// <summary>
    /// Money and costs of any size. A class, so callers may use ?. on it; the arithmetic hands on to
    /// System.Numerics.BigInteger. ToString gives the plain digits that the string constructor reads back.
    /// </summary>
    public class BigInteger
    {
        static readonly string[] Suffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

        readonly Numerics.BigInteger value;

        BigInteger(Numerics.BigInteger value)
        {
            this.value = value;
        }

        public BigInteger(int value) : this(new Numerics.BigInteger(value))
        {
        }

        /// <summary>The fraction is dropped, so 2.9 gives 2.</summary>
        public BigInteger(float value) : this(new Numerics.BigInteger(value))
        {
        }

        public BigInteger(string value) : this(Numerics.BigInteger.Parse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture))
        {
        }

        public static implicit operator BigInteger(int value) => new BigInteger(value);

        public static explicit operator BigInteger(float value) => new BigInteger(value);

        public static BigInteger operator +(BigInteger a, BigInteger b) => new BigInteger(a.value + b.value);

        public static BigInteger operator -(BigInteger a, BigInteger b) => new BigInteger(a.value - b.value);

        public static BigInteger operator *(BigInteger a, BigInteger b) => new BigInteger(a.value * b.value);

        public static bool operator <(BigInteger a, BigInteger b) => a.value < b.value;

        public static bool operator >(BigInteger a, BigInteger b) => a.value > b.value;

        public static bool operator <=(BigInteger a, BigInteger b) => a.value <= b.value;

        public static bool operator >=(BigInteger a, BigInteger b) => a.value >= b.value;

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Short form for the cost labels: under 1000 the plain digits, then two decimals at most, cut
        /// and not rounded, with K, M, B, T and on, so 1234 gives "1.23K" and 5000000 gives "5M".
        /// </summary>
        public string Compact()
        {
            var digits = Numerics.BigInteger.Abs(value).ToString(CultureInfo.InvariantCulture).Length;
            if (digits <= 3) return ToString();
            int group = Math.Min((digits - 1) / 3, Suffixes.Length - 1);
            var hundredths = value * 100 / Numerics.BigInteger.Pow(1000, group);
            return ((double)hundredths / 100).ToString("0.##", CultureInfo.InvariantCulture) + Suffixes[group];
        }
    }
}
