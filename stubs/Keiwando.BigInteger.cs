// Stand-in for Keiwando.BigInteger: an immutable whole number of any size, backed by
// System.Numerics.BigInteger. ToString gives plain decimal digits (and a leading '-' when negative);
// the class is deliberately not IFormattable, so string.Format("{0:N0}", x) also gives plain digits.
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace Keiwando.BigInteger
{
    public class BigInteger
    {
        private readonly Num value;

        private BigInteger(Num value) { this.value = value; }

        public BigInteger(long value) { this.value = value; }

        // Decimal digits with an optional sign, e.g. "0", "999999999", "-12"; anything else throws FormatException.
        public BigInteger(string digits)
        {
            if (digits == null) throw new System.ArgumentNullException("digits");
            string s = digits.Trim();
            int start = (s.StartsWith("-") || s.StartsWith("+")) ? 1 : 0;
            if (s.Length == start) throw new System.FormatException("Not a whole number: \"" + digits + "\"");
            for (int i = start; i < s.Length; i++)
                if (s[i] < '0' || s[i] > '9') throw new System.FormatException("Not a whole number: \"" + digits + "\"");
            value = Num.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int value) { return new BigInteger((Num)value); }
        public static implicit operator BigInteger(long value) { return new BigInteger((Num)value); }

        // int and long operands on either side reach these through the implicit conversions above.
        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        // Division truncates toward zero; dividing by zero throws DivideByZeroException.
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(Num.Divide(a.value, b.value)); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(Num.Remainder(a.value, b.value)); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
        public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.value + 1); }
        public static BigInteger operator --(BigInteger a) { return new BigInteger(a.value - 1); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

        // Equality by value; null equals only null.
        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.value == b.value;
        }
        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            return !ReferenceEquals(other, null) && value == other.value;
        }

        public override int GetHashCode() { return value.GetHashCode(); }

        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
    }
}
