/*
 * The start of the application: Awake creates the camera manager, the coordinate system, the world
 * manager, the canvas, the menu manager and the modules; Start runs each module's Setup in turn,
 * then sets it inactive: a module waits for its data (the simulation modules switch themselves on
 * in SetTrack).
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseApplication : MonoBehaviour
{
    private static BaseApplication instance;
    private readonly List<IModule> modules = new List<IModule>();

    /// <summary>Given to each module's Setup.</summary>
    public string Language = "fr";
    public CameraManager CameraMgr { get; private set; }
    public ICoordinatesSystem CoordSystem { get; private set; }
    public IWorldManager WorldMng { get; private set; }
    public GameObject MainCanvas { get; private set; }
    public MenuManager MenuMgr { get; private set; }

    public static BaseApplication GetInstance()
    {
        return instance;
    }

    public static bool GetModule<T>(out T pModule)
    {
        pModule = instance == null ? default(T) : instance.modules.OfType<T>().FirstOrDefault();
        return pModule != null;
    }

    void Awake()
    {
        instance = this;
        CameraMgr = Utils.CreateObjectWithComponent<CameraManager>("Main Camera");
        CoordSystem = new CoordinatesSystem();
        WorldMng = new WorldManager();
        MainCanvas = Utils.CreateObjectWithComponent<RectTransform>("Canvas").gameObject;
        MenuMgr = new MenuManager();
        modules.Add(Utils.CreateObjectWithComponent<SimulationModule>("SimulationModule"));
        modules.Add(Utils.CreateObjectWithComponent<SimulationModuleV2>("SimulationModuleV2"));
        modules.Add(Utils.CreateObjectWithComponent<StatisticModule>("StatisticModule"));
        modules.Add(Utils.CreateObjectWithComponent<DynamicCompassModule>("DynamicCompassModule"));
        modules.Add(Utils.CreateObjectWithComponent<Carto2DModule>("Carto2DModule"));
    }

    IEnumerator Start()
    {
        foreach (IModule module in modules)
        {
            yield return module.Setup(null, null, Language);
            module.SetMode(ModuleModes.inactive);
        }
    }
}
