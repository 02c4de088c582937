// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
using System;
using WelmeLio.Core.Measurement.Distance.Interface;

namespace WelmeLio.Core.Measurement.Distance
{
    /// <summary>A distance in a given unit.</summary>
    public class Length : ILength, ICloneable
    {
        public Length(double value, IDistanceUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public IDistanceUnit Unit { get; }

        public object Clone()
        {
            return new Length(Value, Unit);
        }

        public override bool Equals(object obj)
        {
            return obj is ILength other && Value == other.Value && Equals(Unit, other.Unit);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    /// <summary>A distance in the unit TUnit.</summary>
    public class Length<TUnit> : Length where TUnit : IDistanceUnit, new()
    {
        public Length(double value)
            : base(value, new TUnit())
        {
        }

        /// <summary>The distance converted to TUnit.</summary>
        public static Length<TUnit> FromLength(ILength length)
        {
            return new Length<TUnit>(LengthHelper.Convert(length, new TUnit()).Value);
        }
    }
}
