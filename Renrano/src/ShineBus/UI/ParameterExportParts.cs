// Two small classes of the parameter export of UC_ParameterSetting (missing from the first commit):
// FuncActionEqualityComparer<T> is the key the rows are grouped by (equal when the values are equal;
// its text "{Value=...}" gives the table title after the last '='), Param2 the parameter item the
// template export reads its name from.
using System.Collections.Generic;

namespace ShineBus.UI
{
    public class FuncActionEqualityComparer<T>
    {
        public T Value { get; }

        public FuncActionEqualityComparer(T value)
        {
            Value = value;
        }

        public override bool Equals(object obj)
        {
            return obj is FuncActionEqualityComparer<T> other && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Value);
        }

        public override string ToString()
        {
            return "{Value=" + Value + "}";
        }
    }

    public class Param2
    {
        public string paraName { get; set; }
    }
}
