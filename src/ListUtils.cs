using System.Collections;

/// <summary>
/// Random picks from lists.
/// </summary>
public static class ListUtils
{
    /// <summary>
    /// Removes a random element and returns it, or null for an empty list.
    /// </summary>
    public static object deleteRandomObjectFromList(IList list)
    {
        if (0 == list.Count)
        {
            return null;
        }
        int index = MathUtil.random(0, list.Count - 1);
        object item = list[index];
        list.RemoveAt(index);
        return item;
    }

    /// <summary>
    /// A random element, picked with the weight of the same index in probabilities. Elements
    /// past the end of the table are never picked; null when no element has a weight.
    /// </summary>
    public static object randomObjectWithProbabilityTableFromList(IList list, int[] probabilities)
    {
        int count = System.Math.Min(list.Count, probabilities.Length);
        int total = 0;
        for (int i = 0; i < count; i++)
        {
            total += probabilities[i];
        }
        if (total <= 0)
        {
            return null;
        }

        int value = MathUtil.random(0, total - 1);
        for (int i = 0; i < count; i++)
        {
            value -= probabilities[i];
            if (value < 0)
            {
                return list[i];
            }
        }
        return list[count - 1];
    }
}
