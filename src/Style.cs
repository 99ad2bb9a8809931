/*
 * Style information by key: a value is either a string or a 3D object supplied with the data.
 */
using System.Collections.Generic;
using UnityEngine;

public class Style
{
    private readonly Dictionary<string, object> infos;

    public Style(Dictionary<string, object> pInfos = null)
    {
        infos = pInfos ?? new Dictionary<string, object>();
    }

    public bool InfoExistAndNotNullOrEmpty(string pKey)
    {
        object value;
        return infos.TryGetValue(pKey, out value) && value != null && !(value is string s && s.Length == 0);
    }

    public string GetString(string pKey)
    {
        object value;
        return infos.TryGetValue(pKey, out value) ? value as string : null;
    }

    public GameObject Get3DObject(string pKey)
    {
        object value;
        return infos.TryGetValue(pKey, out value) ? value as GameObject : null;
    }
}
