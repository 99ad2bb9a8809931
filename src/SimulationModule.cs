/*
 * Loads a simulable track into a TrackUtils path, shows its elevation profile and moves a marker
 * (the walker) along it each frame while the CameraManager follows an empty target placed further
 * along the path. Progress is kept in animationFrac, a fraction of the path length, and is either
 * advanced from speed and frame time or, while the slider is held, taken from the slider; each
 * frame then pushes altitude, distance and progress back to the slider. Setup must run first
 * because it builds the profile panel, the camera target and baseSpeed. SetTrack then loads and
 * resets a track. The first Play runs FirstPlay, which creates the walker, aligns the camera and
 * records the pose that Stop returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SimulationModule : MonoBehaviour,IModule
{
    /// <summary>
    /// Set true at the end of FirstPlay and false by Stop; Play uses it to tell a resume after
    /// Pause from a first start.
    /// </summary>
    public bool isPlaying;
    public Transform walker;
    /// <summary>
    /// Empty transform created in Setup, never destroyed by Stop; the camera follows it in
    /// FollowTarget mode.
    /// </summary>
    private Transform walker_camera;
    private ICoordinatesSystem coordSystem;
    private Text txt_speed;
    private CameraManager cam;
    private TrackUtils mTrackUse;
    public SliderScript sliderScript;
    public ProfilElevationBase mProfil;
    /// <summary>
    /// Kept in 0..1 by SetProgression and the slider, but playback can carry it up to two frame
    /// steps past 1 before MoveWalker calls Stop, which resets it to 0.
    /// </summary>
    private float animationFrac = 0.0f; // Pourcentage avancé depuis le départ
    private float speedFactor = 1.0f;
    private bool cameraMoving = false;
    private DataNode mCurrentData; // data in use
    private string mProfileVisibleUrl = null; // url du tracé affiche actuellement au dessus de l'élévation
    private bool paused = true;
    /// <summary>
    /// True until FirstPlay has run; SetTrack and Stop set it back so the next Play builds a fresh
    /// walker and realigns the camera.
    /// </summary>
    private bool firstPlay = true;
    /// <summary>
    /// Used twice: to decide whether terrain altitudes differ enough to be trusted, and to decide
    /// whether the track gets reversed.
    /// </summary>
    private const float DescendingReverseThreshold = 2f; // m d'ecart mini pour detecter un parcours descendant
    /// <summary>
    /// Camera pose recorded in FirstPlay, or in Stop when called from navigation; Stop flies back
    /// to it and MoveWalker_Selection uses it as the follow position.
    /// </summary>
    private Vector3 savePos;
    private Quaternion saveRot;
    private Vector3 lSavePosition;

    /// <summary>
    /// The inspector value is replaced in Setup by 80 * coordSystem.Scale, so this is scene units
    /// per second at x1.
    /// </summary>
    public float baseSpeed = 140f;
    /// <summary>
    /// Same units as baseSpeed (scene units per second); at x4 with Scale 1 it gives 320.
    /// </summary>
    private float speedInMeterPerSecond => baseSpeed * speedFactor;

    /// <summary>
    /// Both are set per speed factor in SetSpeedFactor and used to place the camera behind and the
    /// look point ahead of the walker.
    /// </summary>
    private float viewDistance;
    private float lookAtDistance;

    //mettre le parcours en non simulable
    public void UnsetTrack(DataNode pNode)
    {
        // Only the track currently loaded is unloaded; calls for any other node, or with nothing
        // loaded, do nothing.
        if (mCurrentData == pNode && mCurrentData != null && mCurrentData.MapObject != null)
        {
            // Passing true lets Stop reset the walker and camera even when playback never started
            // or the camera alignment has not finished.
            Stop(true);
            mCurrentData.MapObject.SetMode(Track.Mode.UNSELECTED); // display off
            // Cleared before Deactivate, whose own UnsetTrack call then fails the guard above and
            // returns instead of running this block again.
            mCurrentData = null;
            mProfileVisibleUrl = null;
            Deactivate();
            DynamicCompassModule mDynamicCompass;
            if (BaseApplication.GetModule<DynamicCompassModule>(out mDynamicCompass))
            {
                // Returns the compass to y 0, undoing the -75 offset that SetTrack applies while a
                // track is loaded.
                mDynamicCompass.SetGeometry(new Rect(500, 0, 1420, 75));
            }
        }
    }

    //SETUP
    public void SetTrack(DataNode data)
    {
        SetTrack(data, null, false);
    }

    /// <summary>
    /// Ignores nodes whose map object is not a simulable Track. pProfileVisibleUrl is a second menu
    /// URL under which the profile stays visible, and pForceDescending may reverse the point order
    /// so the trip runs downhill.
    /// </summary>
    public void SetTrack(DataNode data, string pProfileVisibleUrl, bool pForceDescending)
    {
        if (!(data.MapObject is Track) || !((Track)data.MapObject).Simulable)
            return;

        // The track loaded before is unloaded first, stopping its simulation and walker.
        UnsetTrack(mCurrentData);
        mProfileVisibleUrl = pProfileVisibleUrl;
        DynamicCompassModule mDynamicCompassSimulation;
        if (BaseApplication.GetModule<DynamicCompassModule>(out mDynamicCompassSimulation))
        {
            mDynamicCompassSimulation.SetGeometry(new Rect(500, -75, 1420, 75));
        }
        mCurrentData = data;

        // A new track always starts paused at the beginning, with the next Play doing the full
        // first-play setup.
        firstPlay = true;
        paused = true;
        animationFrac = 0.0f;
        Vector3[] points = ((Track)data.MapObject).Points;
        if (pForceDescending)
            points = GetDescendingOrder(points);
        // The possibly reversed points feed TrackUtils, so the profile, distances and playback all
        // use the same order.
        mTrackUse = new TrackUtils(points);

        mProfil.SetProfile(mTrackUse.track);
        mProfil.Show();
        mCurrentData.MapObject.SetMode(Track.Mode.FPobject);

        Activate();
        // Each newly loaded track starts at x1, which also refreshes the speed label and the
        // camera distances.
        SetSpeedFactor(1);

        UpdateLanguage();
    }

    // inverse l'ordre des points si le trace va en descendant (debut > fin en altitude)
    private Vector3[] GetDescendingOrder(Vector3[] pPoints)
    {
        // With fewer than two points there is no start and end to compare, so the array is
        // returned unchanged.
        if (pPoints == null || pPoints.Length < 2)
            return pPoints;

        Vector3 startPoint = pPoints[0];
        Vector3 endPoint = pPoints[pPoints.Length - 1];

        float startAlt = 0f;
        float endAlt = 0f;

        // Terrain altitudes under the first and last points are preferred; if the world manager is
        // missing or returns anything but two values, both stay 0 and the check below falls back
        // to the points' own y.
        IWorldManager worldMng = BaseApplication.GetInstance().WorldMng;
        if (worldMng != null)
        {
            float[] terrainAlts = worldMng.GetTerrainAltitudeUnder(new Vector3[] { startPoint, endPoint });
            if (terrainAlts != null && terrainAlts.Length == 2)
            {
                startAlt = terrainAlts[0];
                endAlt = terrainAlts[1];
            }
        }

        // les altis terrain sont proches (ou capteur absent) : on prend l'altitude intrinseque des points
        if (Mathf.Abs(endAlt - startAlt) < DescendingReverseThreshold)
        {
            startAlt = startPoint.y;
            endAlt = endPoint.y;
        }

        // Reverses when the end is at least 2 higher than the start, so the reversed trip goes
        // downhill: start 1500, end 1800 gives 300 ≥ 2 and the walker then runs from 1800 to 1500;
        // start 1800, end 1500 gives -300 and the order is kept.
        if (endAlt - startAlt >= DescendingReverseThreshold)
        {
            // Reversing a clone leaves the Track's own Points array in its original order.
            Vector3[] reversed = (Vector3[])pPoints.Clone();
            System.Array.Reverse(reversed);
            Debug.Log(string.Format("[SimuSki] Trace inversée pour un parcours descendant ({0:F0} m -> {1:F0} m)", startAlt, endAlt));
            return reversed;
        }

        return pPoints;
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        paused = true;
    }

    public void Deactivate()
    {   
        // UnsetTrack runs first so any playing simulation is stopped and the track display turned
        // off before the module object is disabled.
        UnsetTrack(mCurrentData);
        mProfil.Hide();
        gameObject.SetActive(false);
    }

    public float GetCoveredDistanceInKilometers()
    {
        return GetCoveredDistanceInMeters() * 0.001f;
    }
    public float GetCoveredDistanceInMeters()
    {
        // TotalLength is in scene units and Scale converts to meters: fraction 0.25, TotalLength
        // 20000, Scale 2 gives 2500 m, which GetCoveredDistanceInKilometers turns into 2.5.
        return animationFrac * mTrackUse.TotalLength / coordSystem.Scale;
    }

    public float GetTargetAltitudeInMeters()
    {
        // The profile is looked up by the segment index that TrackUtils gives for the current
        // fraction, not by interpolated position.
        return mProfil.GetAltitude(mTrackUse.GetSeg(animationFrac));
    }

    public void SetProgression(float progression)
    {
        // Clamps to 0..1: 1.3 becomes 1 and -0.2 becomes 0.
        progression = Mathf.Min(Mathf.Max(progression, 0), 1);
        animationFrac = progression;
    }

    public void Play()
    {
        // Ignored until the camera reports alignment complete.
        if (!cam.alignmentCompleted)
            return;

        mCurrentData.MapObject.SetMode(Track.Mode.FPobject_density);
        // Resume after Pause: the walker already exists, so playback continues at once with the
        // camera following.
        if (isPlaying)
        {
            paused = false;
            sliderScript.showSlider();
            mProfil.simuButtons.simuPlaying();            
            cam.SetCamMode(CamMode.FollowTarget, walker_camera);
            isPlaying = true;
        }

        // First start (or first after Stop): setup is spread over frames in the coroutine.
        if (firstPlay)
            StartCoroutine(FirstPlay());
    }

    private IEnumerator FirstPlay()
    {
        // While true, UpdateModule returns early, so no frame moves the walker or the slider
        // during camera alignment.
        cameraMoving = true;

        CreateWalker();

        // Re-applying the current factor sets viewDistance and lookAtDistance before MoveWalker
        // first places the camera target.
        SetSpeedFactor(speedFactor);
        // force places the walker and camera target even though paused is still true, advances the
        // fraction by one frame step and skips the end-of-track check.
        MoveWalker(true);
        cam.AlignWithTrackBegining(walker_camera, false);

        // This pose is where Stop sends the camera back.
        savePos = cam.GetPos();
        saveRot = cam.GetRot();

        firstPlay = false;

        StatisticModule mStats;
        if (BaseApplication.GetModule<StatisticModule>(out mStats))
            mStats.RegisterSimulation(mCurrentData.Url);

        //attendre la fin du setup de la cam
        yield return null;
        // Yields at least one frame, then waits until the camera finishes aligning with the start
        // of the track.
        while (!cam.alignmentCompleted)
            yield return null;

        paused = false;
        sliderScript.showSlider();
        mProfil.simuButtons.simuPlaying();
        cam.SetCamMode(CamMode.FollowTarget, walker_camera);
        isPlaying = true;
        cameraMoving = false;
    }

    public void Stop(bool isFromNavigate = false)
    {
        // si on vient de la navigation : on peut nettoyer la simulation meme si la camera d'alignement n'a pas encore fini
        // (alignmentCompleted reste false tant que la simulation n'a jamais ete lancee). On sauvegarde la position de cam
        // pour que CamMode.Basic reconnaisse que la cam doit rester exactement ici et ne pas la rammener a une distance de 100m
        if ((walker == null || !isPlaying || !cam.alignmentCompleted) && !isFromNavigate)
            return;

        if (walker == null || !isPlaying || !cam.alignmentCompleted)
        {
            savePos = cam.GetPos();
            saveRot = cam.GetRot();
        }

        isPlaying = false;
        mCurrentData.MapObject.SetMode(Track.Mode.FPobject);

        animationFrac = 0.0f;
        // After a stop from navigation the walker can be null, while walker_camera always exists
        // once Setup has run.
        if(walker!=null) walker.position = mTrackUse.track[0];
        walker_camera.position = mTrackUse.track[0];
        paused = true;


        mProfil.simuButtons.simuStopped();
        mProfil.sliderScript.hideSlider();
        // Flies back to the saved pose in Basic mode and restores the full view rectangle.
        cam.GoTo(savePos, saveRot, false, CamMode.Basic);
        cam.RectView = cam.BaseRect;

        firstPlay = true;

        // The walker is destroyed on every stop; the next Play creates a new one through
        // FirstPlay.
        if (walker != null && walker.gameObject != null)
            Destroy(walker.gameObject);
    }

    public void Pause()
    {
        if (!cam.alignmentCompleted)
            return;
        // The fraction stops advancing; MoveWalker's paused branch keeps walker and camera target
        // together at the current point while the camera orbits.
        paused = true;        
        mProfil.simuButtons.simuPaused();
        cam.SetCamMode(CamMode.RotateAround);
    }


    void Update()
    {
        UpdateModule();
    }

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null, string pLanguage = "fr")
    {        
        if (!Config.GetModuleActivation("NoElevation", false)) //config
        {
            // The config flag selects the panel type; both are anchored 500 px from the left edge
            // and stretched to the right, with a height of 260 with elevation or 160 without.
            mProfil = Utils.CreateObjectWithComponent<ProfilElevationScript>("ProfilElevation");
            mProfil.gameObject.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform); //to allow it to run even when scene is modified 
            mProfil.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(500f, 0);
            mProfil.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            mProfil.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 260);
            mProfil.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        }
        else
        {
            mProfil = Utils.CreateObjectWithComponent<ProfilElevationScript_noElevation>("ProfilElevation_noElevation");
            mProfil.gameObject.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform); //to allow it to run even when scene is modified 
            mProfil.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(500f, 0);
            mProfil.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            mProfil.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 160); //hack to fit profil to buttons
            mProfil.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        }

        cam = BaseApplication.GetInstance().CameraMgr;

        mProfil.Setup();

        sliderScript = mProfil.sliderScript;
        coordSystem = BaseApplication.GetInstance().CoordSystem;
        // Camera follow target, separate from the visible walker so it can sit further along the
        // track.
        walker_camera = new GameObject("walker").transform;
        // 80 meters per second at x1, converted to scene units.
        baseSpeed = 80.0f * coordSystem.Scale; // vitesse de base en m/s
        animationFrac = 0.0f;
        txt_speed = mProfil.SpeedButton.GetComponentInChildren<Text>();
        // Each click doubles the speed factor through SpeedButtonClick.
        mProfil.SpeedButton.onClick.AddListener(() => SpeedButtonClick());

        yield return null;
    }


    void CreateWalker()
    {
        string path = "Arrow3D"; //arrow walker behaviour
        // A 3D object supplied by the track's style is used as the walker; otherwise the Arrow3D
        // prefab is loaded from Resources.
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
        // Parenting under the module means the walker is hidden when the module object is
        // deactivated.
        walker.SetParent(transform);
        walker.SetAsFirstSibling();
    }

    public void SpeedButtonClick()
    {
        if (txt_speed == null)
        {
            Debug.LogError("txtSpeed n'est pas initialisé!");
        }
        // Repeated clicks give x1, x2, x4, x8, x16, and the next doubling to 32 wraps back to x1
        // in SetSpeedFactor.
        SetSpeedFactor(speedFactor*2);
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

        // l'élévation ne s'affiche que si le parcours est actuellement sélectionné (en bas de l'écran)
        string currentUrl = BaseApplication.GetInstance().MenuMgr.CurrentUrl;
        // The profile is also shown while the menu is on mProfileVisibleUrl, when one was given.
        mProfil.gameObject.SetActive(currentUrl == mCurrentData.Url || (!string.IsNullOrEmpty(mProfileVisibleUrl) && currentUrl == mProfileVisibleUrl));


        //Modifie la position du walker selon la valeur de l'animation
        float value = sliderScript.getTouchValue();
        // The slider returns -1 when not held; a held slider during playback overrides the
        // fraction and keeps the camera in follow mode.
        if (isPlaying && cam.alignmentCompleted && walker != null)
        {
            if (value >= 0)
            {
                animationFrac = value;
                
                cam.SetCamMode(CamMode.FollowTarget, walker_camera);
            }
            else
            {                
                // Not dragging and paused after a first play: the camera orbits the current walker
                // position.
                if(paused && !firstPlay && cam.alignmentCompleted)
                    cam.SetCamMode(CamMode.RotateAround, walker_camera);
            }
        }

        // Not dragging: normal playback step. Dragging: the walker is placed at the slider
        // fraction without the fraction being advanced.
        if(walker != null)
        {
            if(value < 0)
                MoveWalker();
            else
                MoveWalker_Selection();
        }

        //Mets à jour le slider
        sliderScript.setAltitude((int)GetTargetAltitudeInMeters());
        sliderScript.setDistance(GetCoveredDistanceInKilometers());
        // Writing the fraction back keeps the slider handle in step with playback.
        sliderScript.setValue(animationFrac);

        UpdateWalkerScale();
    }

    private void SetSpeedFactor(float speed)
    {
        speedFactor = speed;
        // Values above 16 wrap to 1, which makes the speed button cycle.
        if(speedFactor > 16)
            speedFactor = 1;
        txt_speed.text = "x " + speedFactor.ToString();

        // The camera follow speed takes the integer part of the factor.
        cam.SetFollowSpeed((int)speedFactor);
        float scale = BaseApplication.GetInstance().CoordSystem.Scale;

        // Default look-ahead for factors without a case below; such factors also keep the previous
        // viewDistance and smoothFactor.
        lookAtDistance = 10 * scale;

        // Higher speeds pull the camera further back, look further ahead and use a larger
        // smoothing factor.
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

    private void SetWalkerSpeed()
    {
        if(walker.GetComponentInChildren<Animator>()!=null)
            walker.GetComponentInChildren<Animator>().speed = (int)speedFactor;
    }

    private void MoveWalker(bool force = false)
    {
        if (walker == null)
            return;
        Vector3 dir = Vector3.zero;
        // Moves when playing, or once when forced from FirstPlay even though paused is still true.
        if (!paused | force)
        {
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            Quaternion eR = walker.rotation;
            walker.LookAt(walker.position + dir);
            walker.rotation = Quaternion.Lerp(eR, walker.rotation, 0.3f);

            //Position de la caméra
            float frac = animationFrac + speedInMeterPerSecond * 240.0f * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime;

            // The camera target sits 240 frame steps ahead: at 80 units/s and 0.02 s per frame
            // that is 80 × 240 × 0.02 = 384 units further along the path.
            walker_camera.position = mTrackUse.GetPosOnTrack(frac, out dir);

            if (lSavePosition == Vector3.zero)
                lSavePosition = walker.position;

            Vector3 cpos = walker_camera.position - walker.position;
            // The camera is placed viewDistance behind the walker, against the walker-to-target
            // direction, then raised.
            Vector3 cam_pos = walker.position - cpos.normalized * viewDistance;
            // Rise for a 32° angle: with viewDistance 300, tan(32°) ≈ 0.625 lifts the camera by
            // about 187.5.
            float d = Mathf.Tan(32 * Mathf.Deg2Rad) * viewDistance;
            cam_pos.y += d; // For a 64° camera

            cam.follow_LookPosition = walker.position + cpos.normalized * lookAtDistance;
            cam.follow_Position = cam_pos;

            // One frame's step as a fraction: speed 80, TotalLength 8000, frame 0.02 s gives
            // 0.0002, so at 50 frames per second the trip takes 100 s.
            animationFrac += speedInMeterPerSecond * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime;
            lSavePosition = walker_camera.position;
        }
        else
        {
            // Paused: the walker stays at the current fraction, and target and look point collapse
            // onto it.
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
            walker_camera.position = walker.position;
            cam.follow_LookPosition = walker.position;
        }

  
        // Stops once the fraction is more than two frame steps past the end, so the last point is
        // reached first; forced calls never stop.
        if (animationFrac > 1 + speedInMeterPerSecond * (1 / mTrackUse.TotalLength) * Time.smoothDeltaTime * 2 && !force)
        {
            Stop();          
        }
    }

    private void MoveWalker_Selection()
    {
        Vector3 dir = Vector3.zero;
        if (!paused)
        {
            // Places the walker at the fraction set from the slider; unlike MoveWalker, nothing
            // here advances the fraction.
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out dir);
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
            // While dragging, the camera stays at the pose saved in FirstPlay and only turns
            // toward the walker.
            cam.follow_Position = savePos;

            lSavePosition = walker_camera.position;

            // This overrides the speed-dependent smoothing until SetSpeedFactor next runs.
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
            // The walker grows with camera distance to stay visible: at 300 units it is scaled
            // ×40, and below 7.5 units it keeps its size ×1.
            walker.localScale = Vector3.one * Mathf.Max(1, Vector3.Distance(walker.position, cam.transform.position) / 7.5f);
        }
    }

    public void UpdateLanguage()
    {
        mProfil.UpdateLanguage();
    }

}
