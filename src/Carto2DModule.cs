/*
 * The 2D map; its toggle on the canvas switches between the 2D map and the 3D view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Carto2DModule : MonoBehaviour, IModule
{
    public Toggle lToggle;
    public bool IsDisplaying2D => lToggle.isOn;

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr")
    {
        lToggle = Utils.CreateObjectWithComponent<Toggle>("Toggle2D");
        lToggle.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
        yield break;
    }

    public bool SetMode(int pMode)
    {
        return true;
    }

    public void UpdateModule()
    {
    }

    public void UpdateLanguage()
    {
    }
}
