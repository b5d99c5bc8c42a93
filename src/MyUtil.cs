using System;

/// <summary>
/// 汎用の小さな関数
/// </summary>
public static class MyUtil
{
    /// <summary>
    /// Limits value to the range from min to max. min is checked first and nothing throws when min
    /// is above max: a value below min gives min, any other value above max gives max.
    /// </summary>
    public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
    {
        if (value.CompareTo(min) < 0)
        {
            return min;
        }
        if (value.CompareTo(max) > 0)
        {
            return max;
        }
        return value;
    }
}
