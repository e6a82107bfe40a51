/*
 * Keeps one static instance per type argument; Instance stays null until SetIntance assigns it.
 */
using UnityEngine;

public abstract class EditorSettings<T> : ScriptableObject where T: ScriptableObject
{
    static T _instance; 
    public static void SetIntance(T ins)
    {
        _instance = ins;
    }
    public static T Instance
    {
        get
        {
            return _instance;
        }
    }
}
