// Stand-in for Big.BigDouble, the game's big-number type (a plugin not in this repo): a double
// mantissa and a long base-10 exponent, normalized to 1 <= |mantissa| < 10, or 0.
using System;
using System.Globalization;

namespace Big
{
    public struct BigDouble : IComparable<BigDouble>
    {
        public readonly double mantissa;
        public readonly long exponent;

        BigDouble(double m, long e) { mantissa = m; exponent = e; }

        public static BigDouble create(double mantissa, long exponent)
        {
            if (mantissa == 0) return default;
            if (!double.IsFinite(mantissa)) return new BigDouble(mantissa, 0);
            long shift = (long)Math.Floor(Math.Log10(Math.Abs(mantissa)));
            double m = shift >= 0 ? mantissa / Math.Pow(10, shift) : mantissa * Math.Pow(10, -shift);
            if (Math.Abs(m) >= 10) { m /= 10; shift++; }
            if (Math.Abs(m) < 1) { m *= 10; shift--; }
            return new BigDouble(m, exponent + shift);
        }

        public static implicit operator BigDouble(int v) => create(v, 0);
        public static implicit operator BigDouble(long v) => create(v, 0);
        public static implicit operator BigDouble(double v) => create(v, 0);

        public static BigDouble operator +(BigDouble a, BigDouble b)
        {
            if (a.mantissa == 0) return b;
            if (b.mantissa == 0) return a;
            if (a.exponent < b.exponent) (a, b) = (b, a);
            long d = a.exponent - b.exponent;
            return d > 17 ? a : create(a.mantissa + b.mantissa / Math.Pow(10, d), a.exponent);
        }

        public static BigDouble operator *(BigDouble a, BigDouble b) => create(a.mantissa * b.mantissa, a.exponent + b.exponent);
        public static BigDouble operator *(BigDouble a, float b) => a * (BigDouble)b;

        public static bool operator <(BigDouble a, BigDouble b) => a.CompareTo(b) < 0;
        public static bool operator >(BigDouble a, BigDouble b) => a.CompareTo(b) > 0;
        public static bool operator <=(BigDouble a, BigDouble b) => a.CompareTo(b) <= 0;
        public static bool operator >=(BigDouble a, BigDouble b) => a.CompareTo(b) >= 0;
        public static bool operator ==(BigDouble a, BigDouble b) => a.Equals(b);
        public static bool operator !=(BigDouble a, BigDouble b) => !a.Equals(b);

        public int CompareTo(BigDouble o)
        {
            if (mantissa == 0 || o.mantissa == 0 || Math.Sign(mantissa) != Math.Sign(o.mantissa))
                return mantissa.CompareTo(o.mantissa);
            int c = exponent.CompareTo(o.exponent);
            return c == 0 ? mantissa.CompareTo(o.mantissa) : mantissa < 0 ? -c : c;
        }

        public bool Equals(BigDouble o) => mantissa == o.mantissa && exponent == o.exponent;
        public override bool Equals(object o) => o is BigDouble b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(mantissa, exponent);

        double ToDouble() => exponent >= 0 ? mantissa * Math.Pow(10, exponent) : mantissa / Math.Pow(10, -exponent);
        public int ToInt() => (int)Math.Round(ToDouble(), 6);
        public float ToFloat() => (float)ToDouble();

        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            if (exponent >= -5 && exponent < 15) return ToDouble().ToString("G15", c);
            return mantissa.ToString("G15", c) + "e" + exponent;
        }
    }
}
