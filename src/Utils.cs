/*
 * Small helpers shared by the modules.
 */
using UnityEngine;

public static class Utils
{
    public static T CreateObjectWithComponent<T>(string pName) where T : Component
    {
        return new GameObject(pName).AddComponent<T>();
    }
}
