/*
 * A part of the application that BaseApplication sets up once, then switches on and off with
 * SetMode and tells when the language changes.
 */
using System.Collections;
using System.Collections.Generic;

public interface IModule
{
    IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr");
    bool SetMode(int pMode);
    void UpdateModule();
    void UpdateLanguage();
}
