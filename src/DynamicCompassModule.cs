/*
 * The compass bar along the top of the 3D view; SetGeometry places it on the canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicCompassModule : MonoBehaviour, IModule
{
    private RectTransform bar;

    /// <summary>x, y: position of the bar; width, height: its size.</summary>
    public void SetGeometry(Rect pRect)
    {
        bar.anchoredPosition = new Vector2(pRect.x, pRect.y);
        bar.sizeDelta = new Vector2(pRect.width, pRect.height);
    }

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr")
    {
        bar = Utils.CreateObjectWithComponent<RectTransform>("DynamicCompass");
        bar.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
        SetGeometry(new Rect(500, 0, 1420, 75));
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
