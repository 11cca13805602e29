/// <summary>
/// Signs and random numbers. The random ranges accept their bounds in either order.
/// </summary>
public static class MathUtil
{
    private static readonly System.Random _random = new System.Random();

    /// <summary>
    /// -1, 0 or 1.
    /// </summary>
    public static int sign(float value)
    {
        if (value > 0)
        {
            return 1;
        }
        return value < 0 ? -1 : 0;
    }

    /// <summary>
    /// A whole number from min to max, both included.
    /// </summary>
    public static int random(int min, int max)
    {
        if (min > max)
        {
            return _random.Next(max, min + 1);
        }
        return _random.Next(min, max + 1);
    }

    /// <summary>
    /// A number between min and max.
    /// </summary>
    public static float random(float min, float max)
    {
        return min + (max - min) * (float)_random.NextDouble();
    }

    public static bool randomBool()
    {
        return _random.Next(2) == 0;
    }

    /// <summary>
    /// -1 or 1, each half of the time.
    /// </summary>
    public static int randomSign
    {
        get { return randomBool() ? 1 : -1; }
    }
}
