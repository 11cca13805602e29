using System;

/// <summary>
/// Array helpers; rndObjectInArray is also called as an extension method.
/// </summary>
public static class ArrayUtils
{
    /// <summary>
    /// A random element, or null for an empty array.
    /// </summary>
    public static object rndObjectInArray(this Array array)
    {
        if (0 == array.Length)
        {
            return null;
        }
        return array.GetValue(MathUtil.random(0, array.Length - 1));
    }

    /// <summary>
    /// A new array of newLength holding the first elements of array; extra places stay default.
    /// </summary>
    public static T[] resizeArray<T>(T[] array, int newLength)
    {
        T[] result = new T[newLength];
        Array.Copy(array, result, Math.Min(array.Length, newLength));
        return result;
    }
}
