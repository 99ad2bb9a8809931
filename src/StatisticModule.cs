/*
 * Counts the simulations played on each track url and logs each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatisticModule : MonoBehaviour, IModule
{
    private readonly Dictionary<string, int> simulations = new Dictionary<string, int>();

    public void RegisterSimulation(string pUrl)
    {
        int count;
        // For a new url TryGetValue leaves count at 0, so the first call logs 1 and a second call
        // for the same url logs 2.
        simulations.TryGetValue(pUrl, out count);
        simulations[pUrl] = ++count;
        Debug.Log(string.Format("[Stats] simulation {0} of {1}", count, pUrl));
    }

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr")
    {
        // Setup builds nothing and finishes on its first step.
        yield break;
    }

    public bool SetMode(int pMode)
    {
        // The mode is ignored and the result is always true.
        return true;
    }

    public void UpdateModule()
    {
    }

    public void UpdateLanguage()
    {
    }
}
