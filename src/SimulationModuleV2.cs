/*
 * Plays a simulated trip along a simulable track: a walker moves along the TrackUtils path each
 * frame, and the camera follows an empty target placed further along the path. There is no profile
 * panel or slider here. Covered distance and elevation are exposed as properties computed from the
 * current fraction. On first play, the speed factor is chosen from the track length. Playing turns
 * off the 2D map display, and stopping makes its toggle interactable again. When normal playback
 * passes the end of the track, simulationEnded is raised before the automatic Stop. Setup must run
 * first, then SetTrack, then Play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SimulationModuleV2 : MonoBehaviour,IModule
{
    public bool isPlaying;
    public Transform walker;
    private Transform walker_camera;
    private ICoordinatesSystem coordSystem;
    private CameraManager cam;
    private TrackUtils mTrackUse;
    /// <summary>
    /// Fraction of TotalLength, normally 0..1; it is public, so other code can move the walker by
    /// writing it.
    /// </summary>
    public float animationFrac = 0.0f; // Pourcentage avancé depuis le départ
    public float speedFactor { get; private set; } = 1.0f;
    public bool cameraMoving = false;
    private DataNode mCurrentData; // data in use
    public bool Paused { get; private set; } = true;
    private bool firstPlay = true;
    private Vector3 savePos;
    private Quaternion saveRot;
    private Vector3 lSavePosition;

    public float baseSpeed = 140f;
    private float speedInMeterPerSecond => baseSpeed * speedFactor;

    private float viewDistance;
    private float lookAtDistance;

    /// <summary>
    /// Raised with null arguments only when playback runs past the end, not on a manual Stop.
    /// </summary>
    public event EventHandler<EventArgs> simulationEnded;

    public float CurrentElevation
    {
        get
        {
            Vector3 dir;
            // Reads the interpolated point's height and converts it to meters: y 3000 with Scale 2
            // gives 1500.
            return mTrackUse.GetPosOnTrack(animationFrac, out dir).y / BaseApplication.GetInstance().CoordSystem.Scale;
        }
    }
    public float CoveredDistanceInKilometers => CoveredDistanceInMeters * 0.001f;
    /// <summary>
    /// Fraction 0.5 of a 12000-unit track with Scale 1 gives 6000 m, or 6 km.
    /// </summary>
    public float CoveredDistanceInMeters => animationFrac * mTrackUse.TotalLength / coordSystem.Scale;

    //mettre le parcours en non simulable
    public void UnsetTrack(DataNode pNode)
    {
        // Stop does nothing unless playback is running, but the track display is switched off and
        // the module deactivated either way.
        if (mCurrentData == pNode)
        {
            Stop();
            mCurrentData.MapObject.SetMode(Track.Mode.UNSELECTED); // display off
            Deactivate();
        }
    }

    //SETUP
    public void SetTrack(DataNode data)
    {
        if (!(data.MapObject is Track) || !((Track)data.MapObject).Simulable)
            return;

        // The track loaded before is unloaded first, stopping its simulation and walker.
        if (mCurrentData != null)
            UnsetTrack(mCurrentData);
        mCurrentData = data;
        
        firstPlay = true;
        Paused = true;
        animationFrac = 0.0f;
        // The points are used in the track's own order, with no downhill reversal.
        mTrackUse = new TrackUtils(((Track)data.MapObject).Points);

        mCurrentData.MapObject.SetMode(Track.Mode.FPobject);

        Activate();

        UpdateLanguage();
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        Paused = true;
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }


    public void SetProgression(float progression)
    {
        progression = Mathf.Min(Mathf.Max(progression, 0), 1);
        animationFrac = progression;
    }

    public void Play()
    {
        if (!cam.alignmentCompleted)
            return;

        mCurrentData.MapObject.SetMode(Track.Mode.FPobject_density);
        if (isPlaying)
        {
            Paused = false;
            cam.SetCamMode(CamMode.FollowTarget, walker_camera);
            isPlaying = true;
        }
        Carto2DModule carto2DMod;
        // Switching the 2D toggle off leaves the 3D view for the simulation.
        if (BaseApplication.GetModule<Carto2DModule>(out carto2DMod))
        {
            if (carto2DMod.IsDisplaying2D)
                carto2DMod.lToggle.isOn = false;
        }

        if (firstPlay)
            StartCoroutine(FirstPlay());
    }

    private IEnumerator FirstPlay()
    {
        cameraMoving = true;

        CreateWalker();

        //adapter la vitesse a la longueur du trace
        float km = (mTrackUse.TotalLength / BaseApplication.GetInstance().CoordSystem.Scale) * 0.001f;
        // Track length picks the factor: under 6 km x1, under 12 km x2, under 24 km x4, under 36
        // km x8, otherwise x16; a 10 km track runs at x2, 160 m/s, so it takes about 62.5 s.
        if (km < 6.0f)
        {
            SetSpeedFactor(1);
        }
        else
        {
            if (km < 12.0f)
            {
                SetSpeedFactor(2);
            }
            else
            {
                if (km < 24.0f)
                {
                    SetSpeedFactor(4);
                }
                else
                {
                    if (km < 36.0f)
                    {
                        SetSpeedFactor(8);
                    }
                    else
                    {
                        SetSpeedFactor(16);
                    }
                }
            }
        }

        MoveWalker(true);
        // Unlike SimulationModule, the alignment is called with true here.
        cam.AlignWithTrackBegining(walker_camera, true);

        savePos = cam.GetPos();
        saveRot = cam.GetRot();

        firstPlay = false;

        StatisticModule mStats;
        if (BaseApplication.GetModule<StatisticModule>(out mStats))
            mStats.RegisterSimulation(mCurrentData.Url);

        //attendre la fin du setup de la cam
        yield return null;
        while (!cam.alignmentCompleted)
            yield return null;

        // The walker starts moving only after the camera has finished aligning.
        Paused = false;
        cam.SetCamMode(CamMode.FollowTarget, walker_camera);
        isPlaying = true;
        cameraMoving = false;
    }

    public void Stop()
    {
        // Manual stops before playback has fully started are ignored.
        if (walker == null || !isPlaying || !cam.alignmentCompleted)
            return;

        isPlaying = false;
        Carto2DModule carto2DMod;
        if (BaseApplication.GetModule<Carto2DModule>(out carto2DMod))
        {
            // Only restores interactability; this method does not turn the 2D display back on.
            carto2DMod.lToggle.interactable = true;
        }
        mCurrentData.MapObject.SetMode(Track.Mode.FPobject);

        animationFrac = 0.0f;
        walker.position = mTrackUse.track[0];
        walker_camera.position = mTrackUse.track[0];
        Paused = true;


        cam.GoTo(savePos, saveRot, false, CamMode.Basic);
        cam.RectView = cam.BaseRect;

        firstPlay = true;

        if (walker != null && walker.gameObject != null)
            Destroy(walker.gameObject);
    }

    public void Pause()
    {
        if (!cam.alignmentCompleted)
            return;
        Paused = true;        
        cam.SetCamMode(CamMode.RotateAround);
    }


    void Update()
    {
        UpdateModule();
    }

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr")
    {        
        cam = BaseApplication.GetInstance().CameraMgr;
        coordSystem = BaseApplication.GetInstance().CoordSystem;
        walker_camera = new GameObject("walker").transform;
        baseSpeed = 80.0f * coordSystem.Scale; // vitesse de base en m/s
        animationFrac = 0.0f;        
        yield break;
    }


    void CreateWalker()
    {
        string path = "Arrow3D"; //arrow walker behaviour
        // A non-empty simulationObject entry in the style replaces Arrow3D as the Resources path
        // to load.
        if(mCurrentData !=null && mCurrentData.Behaviour.MainStyle != null && mCurrentData.Behaviour.MainStyle.InfoExistAndNotNullOrEmpty(TrackStyle.simulationObject))
        {
            path = mCurrentData.Behaviour.MainStyle.GetString(TrackStyle.simulationObject);
        }
        // A 3D object supplied by the style still takes precedence over any path.
        GameObject pObj = mCurrentData.Behaviour.MainStyle?.Get3DObject(TrackStyle.simulationObject);
        if (pObj == null)
        {
            walker = Instantiate(Resources.Load<GameObject>(path)).transform;
        }
        else 
        {
            walker = pObj.transform;
        }
        
        walker.localScale = Vector3.one;
        walker.SetParent(transform);
        walker.SetAsFirstSibling();
    }

    public bool SetMode(int pMode)
    {
        switch(pMode)
        {
            case ModuleModes.active:
                Activate();
                break;

            case ModuleModes.inactive:
                Deactivate();
                break;
        }

        return true;
    }

    public void UpdateModule()
    {
        // Nothing runs without a track or while FirstPlay waits for camera alignment.
        if (mCurrentData == null || cameraMoving)
            return;

        if (walker != null)
        {
            MoveWalker();
        }

        UpdateWalkerScale();
    }

    public void SetSpeedFactor(float speed)
    {
        speedFactor = speed;
        // Values above 16 wrap to 1.
        if(speedFactor > 16)
            speedFactor = 1;

        cam.SetFollowSpeed((int)speedFactor);
        float scale = BaseApplication.GetInstance().CoordSystem.Scale;

        // Default look-ahead for factors without a case; those also keep the previous viewDistance
        // and smoothFactor.
        lookAtDistance = 10 * scale;

        switch((int)speedFactor)
        {
            case 1:
                //x1
                viewDistance = 300.0f * scale;
                lookAtDistance = 15 * scale;
                cam.smoothFactor = 0.5f;
                break;
            case 2:
                //x2
                viewDistance = 400.0f * scale;
                lookAtDistance = 20 * scale;
                cam.smoothFactor = 0.55f;
                break;
            case 4:
                //x4
                viewDistance = 500.0f * scale;
                lookAtDistance = 30 * scale;
                cam.smoothFactor = 0.6f;
                break;
            case 8:
                //x8
                viewDistance = 800.0f * scale;
                lookAtDistance = 60 * scale;
                cam.smoothFactor = 0.75f;
                break;
            case 16:
                viewDistance = 1400.0f * scale;
                lookAtDistance = 120 * scale;
                cam.smoothFactor = 1.1f;
                break;
            case 3:
                break;
        }
    }

    private void MoveWalker(bool force = false)
    {
        if (walker == null)
            return;
        Vector3 dir = Vector3.zero;
        if (!Paused | force)
        {
            #region mise à jour de la position du walker
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            Quaternion eR = walker.rotation;
            walker.LookAt(walker.position + dir);
            walker.rotation = Quaternion.Lerp(eR, walker.rotation, 0.3f);
            #endregion

            #region mise à jour de la position de la caméra

            float frac = animationFrac + speedInMeterPerSecond * 240.0f * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime;
            // Target 240 frame steps ahead: 160 units/s at 0.02 s per frame places it 768 units
            // along the path.
            walker_camera.position = mTrackUse.GetPosOnTrack(frac, out dir);
            if (lSavePosition == Vector3.zero)
                lSavePosition = walker.position;

            Vector3 cpos = walker_camera.position - walker.position;
            Vector3 cam_pos = walker.position - cpos.normalized * viewDistance;
            float d = Mathf.Tan(32 * Mathf.Deg2Rad) * viewDistance;
            cam_pos.y += d; // For a 64° camera
            cam.follow_LookPosition = walker.position + cpos.normalized * lookAtDistance;
            cam.follow_Position = cam_pos;
            // Advances by one frame's distance as a fraction of TotalLength.
            animationFrac += speedInMeterPerSecond * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime;

            lSavePosition = walker_camera.position;
            #endregion

        }
        else
        {
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            walker_camera.position = walker.position;
            cam.follow_LookPosition = walker.position;
        }

  
        // The event is raised before Stop resets the fraction to 0; forced calls never end the
        // run.
        if (animationFrac > 1 + speedInMeterPerSecond * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime * 2 && !force)
        {
            simulationEnded?.Invoke(this, null);
            Stop();
          
        }
    }

    private void MoveWalker_Selection()
    {
        Vector3 dir = Vector3.zero;
        if (!Paused)
        {
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            //Rotation du walker
            Quaternion eR = walker.rotation;
            walker.LookAt(walker.position + dir);
            walker.rotation = Quaternion.Lerp(eR, walker.rotation, 0.1f);

            //Position de la caméra
            float frac = animationFrac + speedInMeterPerSecond * 240.0f * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime;
            walker_camera.position = mTrackUse.GetPosOnTrack(frac, out dir);
            if (lSavePosition == Vector3.zero)
                lSavePosition = walker.position;

            Vector3 cpos = walker_camera.position - walker.position;
            Vector3 cam_pos = walker.position - cpos.normalized * viewDistance;
            float d = Mathf.Tan(32 * Mathf.Deg2Rad) * viewDistance;
            cam_pos.y += d; // For a 64° camera
            cam.follow_LookPosition = walker.position + cpos.normalized * lookAtDistance;
            cam.follow_Position = savePos;

            lSavePosition = walker_camera.position;
            cam.smoothFactor = 1f;  //assez rapide pour ne pas dérailler
        }
        else if(isPlaying)
        {
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            walker_camera.position = walker.position;
            cam.follow_LookPosition = walker.position;
        }

        if (animationFrac > 1 + speedInMeterPerSecond * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime * 2)
        {
            Stop();
        
        }
    }

    private void UpdateWalkerScale()
    {
        if (walker != null)
        {
            // Scale grows with distance to the camera, at least ×1: at 150 units it is ×20.
            walker.localScale = Vector3.one * Mathf.Max(1, Vector3.Distance(walker.position, cam.transform.position) / 7.5f);
        }
    }

    public void UpdateLanguage()
    {
        
        
    }

}
