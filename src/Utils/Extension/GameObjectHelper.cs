/*
 * Creates or finds controller components and returns them typed as T. AddController makes a new
 * named object, optionally persistent, and adds the concrete type. The three-argument overloads
 * add or find V; the two-argument ones use U. FindController returns the first matching loaded
 * object, or null.
 */
using H.Framework.Utils;
using UnityEngine;

public static class GameObjectHelper
{
    public static T AddController<T, U, V>(string gameObjectName, bool persistent = true)
        where U : Component, T
        where V : Component, T
    {
        GameObject gameObject = new GameObject(gameObjectName);
        // On a fresh root object, DontDestroyOnLoad keeps the controller alive across scene loads.
        if (persistent)
            gameObject.AddComponent<DontDestroyOnLoad>();
        return gameObject.AddComponent<V>();
    }
    
    public static T FindController<T, U, V>()
        where U : Component, T
        where V : Component, T
    {
        return Object.FindObjectOfType<V>();
    }
    
    public static T FindController<T, U>() where  U : Component, T
    {
        return Object.FindObjectOfType<U>();
    }
    
    public static T AddController<T, U>(string gameObjectName, bool persistent = true)
        where U : Component, T
    {
        GameObject gameObject = new GameObject(gameObjectName);
        if (persistent)
            gameObject.AddComponent<DontDestroyOnLoad>();
        return gameObject.AddComponent<U>();
    }
}
