using UnityEngine;

/// <summary>
/// Lazily creates one shared T the first time instance is read and returns that same object
/// afterwards. The private constructor keeps ISingleton itself from being created.
/// </summary>
public class ISingleton<T> where T : new()
{
    private ISingleton() {}
    public static T instance
    {
        get {
            // instantiate
            if(_inst == null)
                _inst = new T();
            return _inst;
        }
    }

    private static T _inst;
}
