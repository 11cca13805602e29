using System;

/// <summary>
/// Builds objects of the game's classes, also by the class names written in the config.
/// </summary>
public static class ClassUtils
{
    public static object createInstance(string className, object[] args)
    {
        return createInstance(typeof(ClassUtils).Assembly.GetType(className, true), args);
    }

    public static object createInstance(Type type, object[] args)
    {
        return Activator.CreateInstance(type, args);
    }
}
