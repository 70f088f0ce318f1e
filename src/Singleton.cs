/*
 * Holds one shared instance of T, created on first use of Singleton<T>; Clear swaps in a fresh
 * instance.
 */
using System;

public abstract class Singleton<T> where T : class, new()
{
    public static T Instance { get; private set; }

    static Singleton()
    {
        if (Instance == null)
            Instance = Activator.CreateInstance<T>();
    }

    public virtual void Clear()
    {
        Instance = null;
        Instance = Activator.CreateInstance<T>();
    }
}
