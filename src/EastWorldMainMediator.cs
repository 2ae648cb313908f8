/*
 * Runs the East World map screen as a PureMVC mediator. It reacts to named notifications and keeps
 * city tints, name labels, markers and road pieces matched to the mission proxy's save data. It
 * also animates mission cars, roaming AI cars, boats, and the Clusu and Shio event creatures. Two
 * timer notifications drive it: "01-05", while the proxy is open, advances cars by profile time
 * and runs checkEveryThing; "01-04", while the screen is shown, handles drag inertia, car facing,
 * camera follow and boats. Each car is one index across several parallel lists, so every add and
 * every DestoryCar call must touch all of them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using DG.Tweening;
using TheKnightsOfUnity.LineRendererPro;

public class EastWorldMainMediator : BaseMediator
{
    #region  --伸缩--
    /// <summary>
    /// The map's orthographic camera, taken from GameFacade in Init. Drags, pinches, double taps
    /// and car focus all move or resize it.
    /// </summary>
    public Camera m_eCamera;
    /// <summary>
    /// Corner markers found as children "ELT" and "ERB" of the camera, so they travel with it.
    /// checkCameraPos subtracts their local offsets from the map edges.
    /// </summary>
    public Transform emaplt;
    public Transform emaprb;
    /// <summary>
    /// Map corner widgets "LT" and "RD". checkCameraPos keeps the camera's local position between
    /// them.
    /// </summary>
    public Transform maplt;
    public Transform maprb;
    /// <summary>
    /// Target orthographic size. scaleMap keeps it within m_eMinScale..m_eMaxScale, and Init resets
    /// it to 0.9 on each opening.
    /// </summary>
    public float m_eCameraScale = 0.9f;
    public float m_eMaxScale = 1.4f;
    public float m_eMinScale = 0.8f;
    protected EastWorldObjMgr ObjectManager = null;
    /// <summary>
    /// Every NewCityEffect spawned by refreshEastWorldStatus, kept so the "33-01" case can destroy
    /// them all at once.
    /// </summary>
    protected List<GameObject> m_newCityEffects = null;
    #endregion

    #region  --路径--
    /// <summary>
    /// AI cars: these six lists are parallel, one entry per car at the same index. CreateAICar
    /// appends to all six and DestoryCar with isAI true removes from all six.
    /// </summary>
    protected List<Transform> cars_AI = null;
    protected List<Tweener> paths_AI = null;
    /// <summary>
    /// Path fraction where each AI car's route begins, found by InitPersent. Motion runs from this
    /// value up to 1.
    /// </summary>
    protected List<float> startPercent_AI = null;
    /// <summary>
    /// Car position at the last facing update, used by onAiCarMoveRotate to get the heading.
    /// Vector3.zero marks a car that has not been sampled yet.
    /// </summary>
    protected List<Vector3> carPrePos_AI = null;
    /// <summary>
    /// Profile time at spawn and the travel time in the same units. moveAiCarPath turns the elapsed
    /// part of this span into a path fraction.
    /// </summary>
    protected List<double> carStartTime_AI = null;
    protected List<int> carSusTime_AI = null;

    /// <summary>
    /// Mission cars: cars, paths, tempMissionSave, startPercent and carPrePos are parallel, one
    /// entry per car at the same index. createCar appends to all five and DestoryCar removes from
    /// all five.
    /// </summary>
    protected List<Transform> cars = null;
    protected List<Tweener> paths = null;
    /// <summary>
    /// The mission status each car was spawned for. checkEveryThing checks it with Contains so a
    /// mission already on the road gets no second car.
    /// </summary>
    protected List<EastWorldMissionStatusVO> tempMissionSave = null;
    protected List<float> startPercent = null;
    protected List<Vector3> carPrePos = null;
    float tempP = 0f;
    /// <summary>
    /// Smoothed drag delta kept by onDrag; onProcessInertia replays and decays it after the finger
    /// lifts.
    /// </summary>
    protected Vector2 m_dragSpeed = Vector2.zero;

    /// <summary>
    /// While a mission car crosses water on Path23_b or Path19_b, the car is hidden and boat2 or
    /// boat1 is shown in its place. boatCar2 and boatCar1 hold the hidden cars.
    /// </summary>
    protected GameObject boat1;
    protected GameObject boat2;
    protected GameObject boatCar1;
    protected GameObject boatCar2;
    /// <summary>
    /// The car the camera follows. Clicking a car or boat sets it, and any pinch or drag clears it.
    /// </summary>
    protected Transform n_facousCar;

    /// <summary>
    /// Set true when MoveCarmera's glide ends. FacousCar follows the focused car only while this is
    /// true.
    /// </summary>
    protected bool isMoving = false;
    #endregion

    /// <summary>
    /// Holds at most one Clusu and one Shio. The "01-05" case starts the special event only while
    /// both are null.
    /// </summary>
    GameObject m_clusu;
    GameObject m_shio;
    /// <summary>
    /// Countdown in calls until Shio's next walk, and the x position it last walked to. The sign of
    /// fShioPos picks the next direction.
    /// </summary>
    int tShioTick = 10;
    float fShioPos = 0.0f;

    #region  --外调接口--
    public EastWorldMainMediator(GameObject viewComponent) : base("EastWorldMainUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    #endregion

    #region  --消息--
    public override IList<string> ListNotificationInterests()
    {
        // Only names in this list reach HandleNotification.
        return new List<string>{	"32-01",
                                    "33-01",
                                    "33-02",
                                    "33-03",
                                    "33-08",
                                    "33-12",
                                    "21-02",
                                    "21-03",
                                    "01-09",
                                    "01-04",
                                    "21-01",
                                    "01-05",
                                    "01-18",
                                    "33-20",
                                    "33-21",
                                    "33-22",
                                    "33-23",
                                    "33-14",
                                    "33-18"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // Opening the screen: Init wires and refreshes the map, the UI is shown, and tutorial
            // step "0" is sent on "33-17".
            case "32-01":
                Init();
                showUI(true, true);
                SendNotification("33-17", null, "0");
                break;
            case "33-01":
                {
                    // All new-city effects are destroyed and the list is emptied before the screen
                    // leaves through returnUI with "32-02".
                    if (m_newCityEffects != null)
                    {
                        foreach (var obj in m_newCityEffects)
                            GameObject.Destroy(obj);
                        m_newCityEffects.Clear();
                    }

                    returnUI("32-02", true);
                }
                break;
            // Gestures are ignored while the screen is hidden, so input on other screens does not
            // move this camera.
            case "21-02":
                if (m_isShow)
                {
                    onPinch(notification.Body as PinchGesture);
                }
                break;
            case "21-03":
                if (m_isShow)
                {
                    onDrag(notification.Body as GestureVO);
                }
                break;
            case "01-09":
                if (m_isShow)
                {
                    // After a 0.1 delay sent through "01-07", the camera keeps its position but is
                    // clamped back inside the map bounds again.
                    SendNotification("01-07", new DelayActionInfo(() =>
                    {
                        moveEcamera(m_eCamera.transform.localPosition);
                    }, 0.1f));
                }
                break;
            case "01-04":
                if (m_isShow)
                {
                    // Per-tick visual work while shown, in this order: drag inertia (which clears
                    // the focused car, as any drag does), car and AI car facing, camera follow,
                    // then boats copied onto their hidden cars.
                    onProcessInertia();
                    onCarMoveRotate();
                    onAiCarMoveRotate();
                    FacousCar();
                    moveBoat();
                }
                break;
            case "21-01":
                if (m_isShow)
                {
                    onDoubleTap();
                }
                break;
            case "01-05":
                // Runs whenever the proxy reports open, even while this screen is hidden. Cars
                // advance by profile time, checkEveryThing settles timers and missions, and Shio
                // may take a walk step.
                if (m_pxEastWorldMissionProxy.isOpen())
                {
                    moveCarPath();
                    moveAiCarPath();
                    checkEveryThing();
                    // The day's special event, only on the East map: Clusu and Shio take turns.
                    if (m_pxEastWorldMissionProxy.m_isInEastWorld && m_clusu == null && m_shio == null && m_pxEastWorldMissionProxy.IsSpecialEventAppear(m_pxProfile.PROFILE_VO.m_time))
                        SendNotification(m_pxEastWorldMissionProxy.KilledClusu % 2 == 0 ? "33-20" : "33-22");
                    ShioMove();
                }
                break;
            case "33-03":
                // createCar adds the status to tempMissionSave, so the next checkEveryThing does
                // not spawn a second car for this mission.
                createCar(notification.Body as EastWorldMissionStatusVO);
                AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/VehicleStart"), 0.5f, 1);
                refreshEastWorldStatus();
                // The first car out: the tutorial's pages on missions (step "2").
                SendNotification("33-17", null, "2");
                break;
            case "33-08":
            case "33-12":
                refreshEastWorldStatus();
                // The first construction started ("33-12"): the tutorial's page on roads (step "1").
                if (notification.Name == "33-12")
                    SendNotification("33-17", null, "1");
                break;
            case "33-14":
                CheckPresent();
                break;
            case "33-20":
                CreateClusu();
                break;
            case "33-21":
                ClusuDead();
                break;
            case "33-22":
                CreateShio();
                break;
            case "33-23":
                // Shio's end removes it and calls the proxy's OnClusuDead, the same call a dead
                // Clusu makes.
                ShioComplete(true);
                break; 
            case "33-18":
                m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_tutorailStep = "0";
                break;
            case "01-18":
                if (m_isShow)
                {
                    refreshName();
                }
                break;
        }
    }

    public override void OnRegister()
    {
        // The mediator registers with its UI hidden and binds its proxies by these names. Init
        // runs only later, on "32-01".
        initUI(false, true);
        initProxy(new string[] {  "proxy_save_data",
                                  "proxy_eastworld_mission",
                                  "proxy_profile",
                                "proxy_doctor"});
    }
    #endregion

    #region  --内调接口--
    protected void Init()
    {
        // Must run first, because it sets ObjectManager, which the refreshes below read.
        initEastWorldMgr();

        m_eCamera = GameFacade.Instance.m_eastworldCamera;
        // Every opening resets the zoom to 0.9 and moves the camera to a fixed spot (684, 212),
        // not to the last place viewed.
        m_eCameraScale = (float)0.9;
        m_eCamera.orthographicSize = m_eCameraScale;
        m_eCamera.transform.localPosition = new Vector3(684, 212, 0);
        emaplt = GameFacade.Instance.m_eastworldCamera.transform.Find("ELT");
        emaprb = GameFacade.Instance.m_eastworldCamera.transform.Find("ERB");
        maplt = m_ui.GetWidget<Transform>("LT").transform;
        maprb = m_ui.GetWidget<Transform>("RD").transform;
        // The bool this returns is ignored here; checkEveryThing uses it to decide whether to
        // refresh and send a message.
        m_pxEastWorldMissionProxy.RefreshMissionPoint();

        refreshEastWorldStatus();
        refreshName();

        SendNotification("33-05");
    }

    protected void initEastWorldMgr()
    {
        ObjectManager = m_ui.GetWidget<EastWorldObjMgr>("EastWorldObjMgr");
        for (int i = 0; i < ObjectManager.m_Builds.Count; i++)
        {
            int tempi = i;
            // onClick is cleared first, so calling Init again replaces the handler instead of
            // stacking a second one. The tempi copy gives each closure its own build index.
            ObjectManager.m_Builds[tempi].GetComponent<UIEventTrigger>().onClick.Clear();
            ObjectManager.m_Builds[tempi].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                AudioMgr.SharedInstance.PlayButtonClickSE();
                SendNotification("33-05");
                if (!m_pxEastWorldMissionProxy.IsShowCity(ObjectManager.m_Builds[tempi].name))
                {
                    SendNotification("32-13", null, ObjectManager.m_Builds[tempi].name);
                    return;
                }

                // bridgeOpen stays true only when every road in the city's m_Construction is
                // already in the saved m_roadStatus. A null or empty m_Construction leaves it
                // true.
                bool bridgeOpen = true;
                if (m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction != null && m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction.Length > 0)
                {
                    foreach (string str in m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction)
                    {
                        // A null m_roadStatus is replaced with an empty list, so no road counts as
                        // built.
                        if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus == null)
                            m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus = new List<string>();
                        if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(str))
                            bridgeOpen = false;
                    }
                }

                if (bridgeOpen)
                {
                    // With all roads built, the mission decides the dialog. No mission opens
                    // "32-13", IsMissionByCityName opens "32-03", any status other than Send opens
                    // "32-07" with the mission, and a sent mission opens "32-13".
                    if (m_pxEastWorldMissionProxy.GetMissionByCityName(ObjectManager.m_Builds[tempi].name) == null)
                    {
                        SendNotification("32-13", null, ObjectManager.m_Builds[tempi].name);
                        return;
                    }

                    if (m_pxEastWorldMissionProxy.IsMissionByCityName(ObjectManager.m_Builds[tempi].name))
                    {
                        SendNotification("32-03", null, ObjectManager.m_Builds[tempi].name);
                        return;
                    }

                    if (m_pxEastWorldMissionProxy.GetMissionByCityName(ObjectManager.m_Builds[tempi].name).m_status != (int)EastWorldMissionStatus.Send)
                    {
                        SendNotification("32-07", m_pxEastWorldMissionProxy.GetMissionByCityName(ObjectManager.m_Builds[tempi].name));
                        return;
                    }

                    SendNotification("32-13", null, ObjectManager.m_Builds[tempi].name);
                    return;
                }

                // With a road missing, the construction dialog "32-17" opens. It gets the city
                // whose id GetOtherBridgeById returns, or this city when that lookup gives no id.
                string id = m_pxEastWorldMissionProxy.GetOtherBridgeById(m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_ID);
                if (id == "")
                {
                    SendNotification("32-17", m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name));
                    return;
                }

                SendNotification("32-17", m_pxEastWorldMissionProxy.GetCityById(id));

            }));
        }
    }

    protected void refreshEastWorldStatus()
    {
        // Does nothing until initEastWorldMgr has set ObjectManager.
        if (ObjectManager == null)
            return;

        for (int i = 0; i < ObjectManager.m_Builds.Count; i++)
        {
            int tempi = i;

            if (!m_pxEastWorldMissionProxy.IsShowCity(ObjectManager.m_Builds[tempi].name))
            {
                // The first SpriteRenderer's colour serves as the city's state: white means shown
                // and the grey tint means hidden. Each branch acts only when the state changes, so
                // its one-time work runs once per switch.
                if (ObjectManager.m_Builds[tempi].GetComponentInChildren<SpriteRenderer>(true).color == Color.white)
                {
                    foreach (SpriteRenderer sp in ObjectManager.m_Builds[tempi].GetComponentsInChildren<SpriteRenderer>(true))
                        sp.color = new Color(0.294117647f, 0.294117647f, 0.294117647f);

                    var cityName = ObjectManager.m_Builds[tempi].Find("ebind/cityName");
                    if (cityName != null)
                        cityName.gameObject.SetActive(false);
                }
            }
            else
            {
                // Runs only for a city still grey. It turns white and gets its name label, a
                // mission from CreateMissionByCityId, and one NewCityEffect.
                if (ObjectManager.m_Builds[tempi].GetComponentInChildren<SpriteRenderer>(true).color == new Color(0.294117647f, 0.294117647f, 0.294117647f))
                {
                    foreach (SpriteRenderer sp in ObjectManager.m_Builds[tempi].GetComponentsInChildren<SpriteRenderer>(true))
                        sp.color = Color.white;

                    var cityName = ObjectManager.m_Builds[tempi].Find("ebind/cityName");
                    if (cityName != null)
                    {
                        cityName.gameObject.SetActive(true);
                        var meshRenderer = cityName.GetComponentInChildren<MeshRenderer>();
                        meshRenderer.sortingLayerName = "Default";
                        meshRenderer.sortingOrder = 1;

                        var textMesh = cityName.GetComponentInChildren<TextMesh>();
                        var str = m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Name;
                        textMesh.text = str;
                        RefreshNGUITextInfo(textMesh);
                        // The printed width of the name sizes the backdrop. Up to 250 it keeps
                        // scale 1; above that its x scale is maxSize * 1.51 / 372, so 300 gives
                        // about 1.22.
                        var textSize = NGUIText.CalculatePrintedSize(str);
                        float maxSize = Mathf.Max(textSize.x, textSize.y);
                        if (maxSize > 250f)
                            cityName.Find("bg").localScale = new Vector3(maxSize * 1.51f / 372f, 1f, 1f);
                        else
                            cityName.Find("bg").localScale = Vector3.one;

                        m_pxEastWorldMissionProxy.CreateMissionByCityId(m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_ID);

                        // Looking the effect up by name keeps a second one from being added while
                        // one exists.
                        if (ObjectManager.m_Builds[tempi].Find("ebind/NewCityEffect") == null)
                        {
                            GameObject effect = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/NewCityEffect")) as GameObject;
                            effect.name = "NewCityEffect";
                            effect.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                            effect.transform.localPosition = Vector3.zero;
                            effect.transform.localScale = Vector3.one;
                            if (m_newCityEffects == null)
                                m_newCityEffects = new List<GameObject>();
                            m_newCityEffects.Add(effect);
                        }
                    }
                }

                // The Point marker follows IsMissionByCityName: it is created when that is true
                // and the marker is missing, and destroyed when it is false.
                if (m_pxEastWorldMissionProxy.IsMissionByCityName(ObjectManager.m_Builds[tempi].name))
                {
                    if (ObjectManager.m_Builds[tempi].Find("ebind/Point") == null)
                    {
                        GameObject point = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/Point")) as GameObject;
                        point.name = "Point";
                        point.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                        point.transform.localPosition = Vector3.zero;
                        point.transform.localScale = Vector3.one;
                    }
                }
                else
                {
                    if (ObjectManager.m_Builds[tempi].Find("ebind/Point") != null)
                        GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/Point").gameObject);
                }

                // With a mission status, three markers follow it: SpecialPatientAlert while
                // m_bSpecialPtFound is set, Gift1 on Complete without a special patient, and
                // VipCure on Throught. With no status, all three are removed. Each is put on layer
                // 16 with its whole subtree.
                EastWorldMissionStatusVO missionStatus = m_pxEastWorldMissionProxy.GetMissionStatusByCity(ObjectManager.m_Builds[tempi].name);
                if (missionStatus != null)
                {
                    if (missionStatus.m_bSpecialPtFound)
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/SpecialPatientAlert") == null)
                        {
                            GameObject alert = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/SpecialPatientAlert")) as GameObject;
                            alert.name = "SpecialPatientAlert";
                            SetLayer(alert.transform, 16);
                            alert.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                            alert.transform.localPosition = new Vector3(0f, 20f, 0f);
                            alert.transform.localScale = new Vector3(1.3f, 1.3f);
                        }
                    }
                    else
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/SpecialPatientAlert") != null)
                            GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/SpecialPatientAlert").gameObject);
                    }

                    if (!missionStatus.m_bSpecialPtFound && missionStatus.m_status == (int)EastWorldMissionStatus.Complete)
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/Gift1") == null)
                        {
                            GameObject alert = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/Gift1")) as GameObject;
                            alert.name = "Gift1";
                            SetLayer(alert.transform, 16);
                            alert.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                        }
                    }
                    else
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/Gift1") != null)
                            GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/Gift1").gameObject);
                    }

                    if (missionStatus.m_status == (int)EastWorldMissionStatus.Throught)
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/VipCure") == null)
                        {
                            GameObject alert = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/VipCure")) as GameObject;
                            alert.name = "VipCure";
                            SetLayer(alert.transform, 16);
                            alert.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                            alert.transform.localScale = new Vector3(50f, 50f, 50f);
                            alert.transform.localPosition = new Vector3(-53f, -105f);
                        }
                    }
                    else
                    {
                        if (ObjectManager.m_Builds[tempi].Find("ebind/VipCure") != null)
                            GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/VipCure").gameObject);
                    }
                }
                else
                {
                    if (ObjectManager.m_Builds[tempi].Find("ebind/SpecialPatientAlert") != null)
                        GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/SpecialPatientAlert").gameObject);

                    if (ObjectManager.m_Builds[tempi].Find("ebind/Gift1") != null)
                        GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/Gift1").gameObject);
                    
                    if (ObjectManager.m_Builds[tempi].Find("ebind/VipCure") != null)
                        GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/VipCure").gameObject);
                }

                // While isBuildStatus holds and no marker exists, one building marker goes at the
                // bind point of the first road in m_Construction not yet in m_roadStatus. The
                // break stops after that one.
                if (m_pxEastWorldMissionProxy.isBuildStatus(m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_ID))
                {
                    if (ObjectManager.m_Builds[tempi].Find("ebind/building") == null)
                    {
                        for (int j = 0; j < m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction.Length; j++)
                        {
                            if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction[j]))
                            {
                                GameObject building = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/building")) as GameObject;
                                Transform bind = null;
                                foreach (Transform obj in ObjectManager.m_buildBind)
                                {
                                    if (obj.name == m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Construction[j])
                                        bind = obj;
                                }
                                building.name = "building";
                                SetLayer(building.transform, 16);
                                building.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                                building.transform.position = bind.position;
                                building.transform.localPosition -= new Vector3(0, 0, 200f);
                                building.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                                building.GetComponent<UIEventTrigger>().onClick.Clear();
                                building.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                                {
                                    // A marker's parent is the city's ebind, so parent.parent is
                                    // the city transform that clickBuild opens in "32-17".
                                    clickBuild(building.transform.parent.parent);
                                }));
                                // Bridge1 also gets a marker at Bridge2. It is parented under the
                                // first marker, so destroying ebind/building removes both, and
                                // both open the same city.
                                if(bind.name == "Bridge1")  //双向修建
                                {
                                    GameObject building2 = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/building")) as GameObject;
                                    Transform bind2 = null;
                                    foreach (Transform obj in ObjectManager.m_buildBind)
                                    {
                                        if (obj.name == "Bridge2")
                                            bind2 = obj;
                                    }
                                    building2.name = "building";
                                    SetLayer(building2.transform, 16);
                                    building2.transform.parent = building.transform;
                                    building2.transform.position = bind2.position;
                                    // Local z is zeroed against the first marker, so both sit at
                                    // the same depth.
                                    building2.transform.localPosition = new Vector3(building2.transform.localPosition.x,
                                        building2.transform.localPosition.y, 0);
                                    building2.transform.localScale = Vector3.one;
                                    building2.GetComponent<UIEventTrigger>().onClick.Clear();
                                    building2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                                    {
                                        clickBuild(building.transform.parent.parent);
                                    }));
                                }
                                break;

                            }
                        }

                    }
                }
                else
                {
                    // Once building is over, the marker is destroyed, along with any Bridge2
                    // marker under it.
                    if (ObjectManager.m_Builds[tempi].Find("ebind/building") != null)
                    {
                        GameObject.Destroy(ObjectManager.m_Builds[tempi].Find("ebind/building").gameObject);
                    }
                }

            }
        }

        // Each hidden road object is active exactly when its name is in m_roadStatus. Finished
        // roads appear on every refresh and the rest stay hidden.
        for (int i = 0; i < ObjectManager.m_hideRoads.Count; i++)
        {
            if (m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus == null)
                m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus = new List<string>();

            ObjectManager.m_hideRoads[i].gameObject.SetActive(m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(ObjectManager.m_hideRoads[i].name));
        }
    }
    
    //MonoBehaviour with NGUIText因无法调用Awake/Updata方法，手动调用以下两个方法刷新从NGUIText得到的字体信息
    private static void RefreshNGUITextInfo(TextMesh textMesh)
    {
        // NGUIText keeps its settings in static fields. They are set here to one line, a huge
        // region and no spacing, so CalculatePrintedSize returns the name's natural width.
        NGUIText.dynamicFont = textMesh.font;
        NGUIText.bitmapFont = null;
        NGUIText.fontSize = textMesh.fontSize;
        NGUIText.fontScale = 1;
        NGUIText.pixelDensity = 1;
        NGUIText.fontStyle = FontStyle.Normal;
        NGUIText.alignment = NGUIText.Alignment.Left;
        NGUIText.maxLines = 1;
        NGUIText.rectWidth = 1000000;
        NGUIText.rectHeight = 1000000;
        NGUIText.regionWidth = 1000000;
        NGUIText.regionHeight = 1000000;
        NGUIText.gradient = false;
        NGUIText.premultiply = false;
        NGUIText.symbolStyle = NGUIText.SymbolStyle.Normal;
        NGUIText.spacingX = 0;
        NGUIText.spacingY = 0;
        NGUIText.fontScale = 1f;
        // Applies the settings above, so the next CalculatePrintedSize uses this TextMesh's font
        // and size.
        NGUIText.Update();
    }

    protected void refreshName()
    {
        // Label heights come from the city art. A child named city1 or city2 gives 150, city3
        // gives 190 and city4 gives 160; the first match in that order wins, and with none the
        // height is 0.
        Vector3 vector3_50 = new Vector3(0f, 150f, 0f);
        Vector3 vector3_Beihai = new Vector3(0f, 150f, 0f);
        Vector3 vector3_70 = new Vector3(0f, 190f, 0f);
        Vector3 vector3_40 = new Vector3(0f, 160f, 0f);

        for (int i = 0; i < ObjectManager.m_Builds.Count; i++)
        {
            int tempi = i;
            // Unlike refreshEastWorldStatus, this runs for every city on each call, not only on a
            // state change. It creates a missing label and sets whether the label is enabled.
            if (!m_pxEastWorldMissionProxy.IsShowCity(ObjectManager.m_Builds[tempi].name))
            {
                var cityName = ObjectManager.m_Builds[tempi].Find("ebind/cityName");
                if (cityName == null)
                {
                    GameObject ui = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/cityName")) as GameObject;
                    ui.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                    ui.transform.localScale = Vector3.one;
                    ui.transform.name = "cityName";
                    cityName = ui.transform;

                    Vector3 ret = new Vector3(0f, 0f, 0f);
                    if (ObjectManager.m_Builds[tempi].Find("city1") != null)
                        ret = vector3_50;
                    else if (ObjectManager.m_Builds[tempi].Find("city2") != null)
                        ret = vector3_Beihai;
                    else if (ObjectManager.m_Builds[tempi].Find("city3") != null)
                        ret = vector3_70;
                    else if (ObjectManager.m_Builds[tempi].Find("city4") != null)
                        ret = vector3_40;

                    ui.transform.localPosition = ret;
                }
                
                GameUtils.SetEnable(cityName, false);
            }
            else
            {
                var cityName = ObjectManager.m_Builds[tempi].Find("ebind/cityName");
                if (cityName == null)
                {
                    GameObject ui = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/cityName")) as GameObject;
                    ui.transform.parent = ObjectManager.m_Builds[tempi].Find("ebind");
                    ui.transform.localScale = Vector3.one;
                    ui.transform.name = "cityName";
                    cityName = ui.transform;

                    Vector3 ret = new Vector3(0f, 0f, 0f);
                    if (ObjectManager.m_Builds[tempi].Find("city1") != null)
                        ret = vector3_50;
                    else if (ObjectManager.m_Builds[tempi].Find("city2") != null)
                        ret = vector3_Beihai;
                    else if (ObjectManager.m_Builds[tempi].Find("city3") != null)
                        ret = vector3_70;
                    else if (ObjectManager.m_Builds[tempi].Find("city4") != null)
                        ret = vector3_40;

                    ui.transform.localPosition = ret;
                }
                GameUtils.SetEnable(cityName, true);
                var meshRenderer = cityName.GetComponentInChildren<MeshRenderer>();
                meshRenderer.sortingLayerName = "Default";
                meshRenderer.sortingOrder = 1;

                // Same name-text and backdrop sizing as in refreshEastWorldStatus, redone each
                // call so the label matches the proxy's current m_Name.
                var textMesh = cityName.GetComponentInChildren<TextMesh>();
                var str = m_pxEastWorldMissionProxy.GetCityByName(ObjectManager.m_Builds[tempi].name).m_Name;
                textMesh.text = str;
                RefreshNGUITextInfo(textMesh);
                var textSize = NGUIText.CalculatePrintedSize(str);
                float maxSize = Mathf.Max(textSize.x, textSize.y);
                if (maxSize > 250f)
                    cityName.Find("bg").localScale = new Vector3(maxSize * 1.51f / 372f, 1f, 1f);
                else
                    cityName.Find("bg").localScale = Vector3.one;
            }
        }
    }

    protected void checkEveryThing()
    {
        // Called from "01-05" even while the screen is hidden, so it builds the map state itself
        // if ObjectManager is still null.
        if (ObjectManager == null)
            Init();
        
        // When RefreshMissionPoint returns true, markers are refreshed at once and the "ew_36"
        // message is sent on "17-05".
        if(m_pxEastWorldMissionProxy.RefreshMissionPoint())
        {
            refreshEastWorldStatus();
            SendNotification("17-05", null, Localization.Get("ew_36"));
        }

        if(m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildStatus == null)
            m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildStatus = new List<EastWorldBuildStatusVO>();

        // Finished entries are collected here and removed after the loop, so the index loop over
        // m_buildStatus is not disturbed.
        List<EastWorldBuildStatusVO> delStatus = new List<EastWorldBuildStatusVO>();
        for (int i = 0; i < m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildStatus.Count; i++)
        {
            EastWorldBuildStatusVO buildStatus = m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildStatus[i];
            CityInfoVO vo = m_pxEastWorldMissionProxy.GetCityById(buildStatus.m_cityID);
            // Only the city's first road not yet built is tested, and the break stops either way.
            // It counts as built once m_ConstructTime[j] is at most the time since m_startTime:
            // start 1000, now 4700 and time 3600 give 3700 ≥ 3600, so it is finished.
            for (int j = 0; j < vo.m_Construction.Length; j++)
            {
                if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(vo.m_Construction[j]))
                {
                    double pastTime = m_pxProfile.PROFILE_VO.m_time - buildStatus.m_startTime;

                    if (vo.m_ConstructTime[j] > (int)pastTime)
                        break;

                    Debug.Log("造完了");
                    m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Add(vo.m_Construction[j]);
                    delStatus.Add(buildStatus);
                    SendNotification("17-05", null, Localization.Get("ew_37"));
                    break;
                }
            }
        }

        foreach (EastWorldBuildStatusVO status in delStatus)
        {
            m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildStatus.Remove(status);
            // Each removed entry is announced on "33-13" with the status and the tag
            // "buildStatus".
            SendNotification("33-13", status, "buildStatus");
        }

        if (m_pxEastWorldMissionProxy.GetBuildCD() != null)
        {
            // The build cooldown clears once 6 * 60 * 60 = 21600 units of profile time have passed
            // since its m_startTime. m_buildWaitCD is then nulled and "33-13" is sent with
            // "buildCD".
            double pastCD = m_pxProfile.PROFILE_VO.m_time - m_pxEastWorldMissionProxy.GetBuildCD().m_startTime;
            if (6 * 60 * 60 <= (int)pastCD)
            {
                m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_buildWaitCD = null;
                SendNotification("33-13", null, "buildCD");
                SendNotification("17-05", null, Localization.Get("ew_38"));
            }
        }

        // AI traffic grows by at most one car per call until five cars are on the map.
        if (cars_AI == null || cars_AI.Count < 5)
        {
            CreateAICar();
        }

        if (m_pxEastWorldMissionProxy.isNewDay())
        {
            m_pxEastWorldMissionProxy.ClearScanDoctor();
            m_pxEastWorldMissionProxy.LogToday();
        }

        m_pxEastWorldMissionProxy.UpdateMissionState(m_pxProfile.PROFILE_VO.m_time);

        // Any mission in Send status that has no entry in tempMissionSave gets a car here.
        for (int i = 0; i < m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_missionStauts.Count; i++)
        {
            EastWorldMissionStatusVO status = m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_missionStauts[i];
            if (status.m_status == (int)EastWorldMissionStatus.Send)
            {
                if (tempMissionSave == null)
                {
                    createCar(status);
                }
                else if (!tempMissionSave.Contains(status))
                {
                    createCar(status);
                }
            }
        }

        // The final refresh shows roads and markers changed by the steps above.
        refreshEastWorldStatus();
    }

    protected void CreateAICar()
    {
        // The lists are created on first use and always appended together, so all six stay the
        // same length.
        if (cars_AI == null)
            cars_AI = new List<Transform>();

        if (paths_AI == null)
            paths_AI = new List<Tweener>();

        if (startPercent_AI == null)
            startPercent_AI = new List<float>();

        if (carPrePos_AI == null)
            carPrePos_AI = new List<Vector3>();

        if (carStartTime_AI == null)
            carStartTime_AI = new List<double>();

        if (carSusTime_AI == null)
            carSusTime_AI = new List<int>();

        GameObject car_AI = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/Car/" + m_pxEastWorldMissionProxy.GetRandomCar())) as GameObject;
        // AI cars are parented to the UI itself, while mission cars go under its parent.
        car_AI.transform.parent = m_ui.transform;
        car_AI.transform.localScale = Vector3.one;
        cars_AI.Add(car_AI.transform);

        string pathName;
        Vector3[] pathV3 = GetAIPathV3(out pathName);

        // The path tween moves an empty holder object and is only sampled through PathGetPoint;
        // moveAiCarPath moves the car itself. ForceInit builds the path at once so it can be
        // sampled right away.
        GameObject obj_AI = new GameObject();
        var path_AI = obj_AI.transform.DOLocalPath(pathV3, 360000f, PathType.Linear, PathMode.TopDown2D, 10, Color.blue).SetEase(Ease.Linear);
        path_AI.ForceInit();
        paths_AI.Add(path_AI);
        car_AI.name = pathName;
        var cityAI = m_pxEastWorldMissionProxy.GetAipathByName(pathName);
        // The car is named after its AI path, and that name fetches the path's time bounds. The
        // travel time is a random whole number taken from those bounds.
        carSusTime_AI.Add(UnityEngine.Random.Range(cityAI.m_AiMaxTime, cityAI.m_AiMinTime+1));

        startPercent_AI.Add(0f);
        carPrePos_AI.Add(Vector3.zero);
        // InitPersent works on the last index, so it must run after the new startPercent_AI slot
        // is added.
        InitPersent(pathV3[0], path_AI, startPercent_AI.Count - 1, true);

        carStartTime_AI.Add(m_pxProfile.PROFILE_VO.m_time);

        // Placed at its start fraction at once, with depth set from y.
        car_AI.transform.localPosition = SetZbyY(path_AI.PathGetPoint(startPercent_AI[startPercent_AI.Count - 1]));

    }

    protected void createCar(EastWorldMissionStatusVO _missionStatus)
    {
        if (cars == null)
            cars = new List<Transform>();

        if (paths == null)
            paths = new List<Tweener>();

        if (tempMissionSave == null)
            tempMissionSave = new List<EastWorldMissionStatusVO>();

        if (startPercent == null)
            startPercent = new List<float>();

        if (carPrePos == null)
            carPrePos = new List<Vector3>();

        // The prefab is chosen by the mission's m_carName.
        GameObject car = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/Car/" + _missionStatus.m_carName)) as GameObject;
        car.transform.parent = m_ui.transform.parent;
        car.transform.localScale = Vector3.one;
        cars.Add(car.transform);

        GameObject docHead = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Doctor/DoctorTuitu"));
        docHead.transform.parent = car.transform.Find("car/Body/DoctorHead");
        docHead.transform.localPosition = Vector3.zero;
        docHead.transform.localScale = Vector3.one;

        // The doctor head shows the first non-null doctor id in m_doctorInfoStr.
        foreach (string id in _missionStatus.m_doctorInfoStr)
        {
            if (id != null)
            {
                docHead.transform.GetComponent<Doctor>().SetAvatar(m_pxDoctor.GetDoctorById(id));
                break;
            }
        }
            
        // The route is the path named by the target city's m_Path. GetPathV3 needs that name to
        // exist in m_Paths.
        string pathName = m_pxEastWorldMissionProxy.GetCityById(_missionStatus.m_cityId).m_Path;
        Vector3[] pathV3 = GetPathV3(pathName);
        GameObject obj = new GameObject();
        var path = obj.transform.DOLocalPath(pathV3, 360000f, PathType.Linear, PathMode.TopDown2D, 10, Color.blue).SetEase(Ease.Linear);
        path.ForceInit();
        paths.Add(path);
        startPercent.Add(0f);
        carPrePos.Add(Vector3.zero);

        // InitPersent works on the newest slot, so it needs the startPercent entry added just
        // above.
        InitPersent(pathV3[0], path, startPercent.Count - 1);

        car.transform.localPosition = SetZbyY(path.PathGetPoint(startPercent[startPercent.Count - 1]));
        tempMissionSave.Add(_missionStatus);

        car.GetComponent<UIEventTrigger>().onClick.Clear();
        // A click stops any follow, glides the camera to the car and sends "33-04" with its
        // mission; isMoving turns true when the glide ends. The index is looked up at click time
        // because removals shift the parallel lists.
        car.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            isMoving = false;
            n_facousCar = car.transform;
            MoveCarmera();
            
            SendNotification("33-04", tempMissionSave[cars.IndexOf(n_facousCar)]);
        }));

    }

    protected Vector3[] GetPathV3(string _name)
    {
        List<Vector3> tempV3 = new List<Vector3>();
        LineRendererPro tempP = null;
        // A name missing from m_Paths leaves tempP null, and reading its linePoints then throws,
        // so callers must pass an existing path name.
        foreach (Transform obj in ObjectManager.m_Paths)
        {
            if (obj.name == _name)
            {
                tempP = obj.GetComponent<LineRendererPro>();
                break;
            }
        }

        foreach (LineRendererPro.LinePoint linePoint in tempP.linePoints)
        {
            tempV3.Add(linePoint.position);
        }

        return tempV3.ToArray();
    }

    protected Vector3[] GetAIPathV3(out string pathName)
    {
        List<Vector3> tempV3 = new List<Vector3>();

        // The proxy picks a random AI path name, which must match one of m_AIPaths. pathName
        // returns the matched transform's name.
        string pathAi = m_pxEastWorldMissionProxy.GetRandomAiPath();
        Transform temp = null;
        foreach (Transform obj in ObjectManager.m_AIPaths)
        {
            if (obj.name == pathAi)
            {
                temp = obj;
                break;
            }
        }
        pathName = temp.name;

        foreach (LineRendererPro.LinePoint linePoint in temp.GetComponent<LineRendererPro>().linePoints)
        {
            tempV3.Add(linePoint.position);
        }

        return tempV3.ToArray();
    }

    protected void CheckPresent()
    {
        Debug.Log(tempP);
    }

    protected void moveCarPath()
    {
        if (cars == null || cars.Count == 0)
            return;

        for (int i = 0; i < cars.Count; i++)
        {
            int tempi = i;
            // Position is computed from profile time alone, so a car lands where it belongs even
            // after missed ticks. divide spreads the rest of the path over m_carTime: start 0.2,
            // time 100 and 50 elapsed give 0.2 + 50 * 0.008 = 0.6.
            if (tempMissionSave[tempi].m_status == (int)EastWorldMissionStatus.Send)
            {
                double ttime = tempMissionSave[tempi].m_carTime;
                float divide = (1 - startPercent[tempi]) / (float)ttime;

                float percent = (((float)(m_pxProfile.PROFILE_VO.m_time - tempMissionSave[tempi].m_startTime) * divide) + startPercent[tempi]);
                Vector3 vvv = SetZbyY(paths[tempi].PathGetPoint(percent));
                // The car glides to the sampled point over one second instead of jumping there.
                var tween = cars[tempi].transform.DOLocalMove(vvv, 1, false).SetEase(Ease.Linear);


                // On Path23_b between fractions 0.682 and 0.98, the car is hidden and boat2 stands
                // in for it. moveBoat keeps the boat on the hidden car, and clicking the boat
                // focuses that car.
                if (m_pxEastWorldMissionProxy.GetCityById(tempMissionSave[tempi].m_cityId).m_Path == "Path23_b"
                    && percent >= 0.682f && percent <= 0.98f)
                {
                    if (boat2 == null)
                    {
                        GameObject boat = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/boat2")) as GameObject;
                        boat.transform.parent = m_ui.transform.parent;
                        boat.transform.localScale = Vector3.one;
                        boat2 = boat;

                        boatCar2 = cars[tempi].gameObject;
                        boatCar2.SetActive(false);
                        boat.GetComponent<UIEventTrigger>().onClick.Clear();
                        boat.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                        {
                            Debug.Log(boat.name);
                            n_facousCar = boatCar2.transform;
                            MoveCarmera();
                            SendNotification("33-04", tempMissionSave[cars.IndexOf(n_facousCar)]);
                        }));
                    }
                }
                else if(m_pxEastWorldMissionProxy.GetCityById(tempMissionSave[tempi].m_cityId).m_Path == "Path23_b" && percent >0.98f)
                {
                    GameObject.Destroy(boat2);
                    boat2 = null;
                    if (boatCar2 != null)
                        boatCar2.SetActive(true);
                }
                    
                // Path19_b works the same way with boat1 between 0.84 and 0.985. Past the upper
                // bound the boat is destroyed and the car shown again.
                if (m_pxEastWorldMissionProxy.GetCityById(tempMissionSave[tempi].m_cityId).m_Path == "Path19_b"
                    && percent >= 0.84f && percent <= 0.985f)
                {
                    if (boat1 == null)
                    {
                        GameObject boat = GameObject.Instantiate(Resources.Load("Prefabs/EastWorld/boat1")) as GameObject;
                        boat.transform.parent = m_ui.transform.parent;
                        boat.transform.localScale = Vector3.one;
                        boat1 = boat;

                        boatCar1 = cars[tempi].gameObject;
                        boatCar1.SetActive(false);
                        boat.GetComponent<UIEventTrigger>().onClick.Clear();
                        boat.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                        {
                            Debug.Log(boat.name);
                            n_facousCar = boatCar1.transform;
                            MoveCarmera();
                            SendNotification("33-04", tempMissionSave[cars.IndexOf(n_facousCar)]);
                        }));
                    }
                }
                else if(m_pxEastWorldMissionProxy.GetCityById(tempMissionSave[tempi].m_cityId).m_Path == "Path19_b" && percent > 0.985f)
                {
                    GameObject.Destroy(boat1);
                    boat1 = null;
                    if (boatCar1 != null)
                        boatCar1.SetActive(true);
                }
                

                // At fraction 1 the trip is over and the car and its path are removed. A car whose
                // mission has left Send status is removed as well.
                if (percent >= 1)
                    DestoryCar(tempi);
            }
            else
            {
                DestoryCar(tempi);

            }
        }
    }

    protected void moveAiCarPath()
    {
        if (cars_AI == null || cars_AI.Count == 0)
            return;

        for (int i = 0; i < cars_AI.Count; i++)
        {
            int tempi = i;
            // Same timing rule as mission cars, using carSusTime_AI as the travel time and
            // carStartTime_AI as the start. At 1 the AI car is removed, and checkEveryThing later
            // adds another.
            double ttime = carSusTime_AI[tempi];
            float divide = (1 - startPercent_AI[tempi]) / (float)ttime;

            float percent = (((float)(m_pxProfile.PROFILE_VO.m_time - carStartTime_AI[tempi]) * divide) + startPercent_AI[tempi]);
            Vector3 vvv = SetZbyY(paths_AI[tempi].PathGetPoint(percent));
            var tween = cars_AI[tempi].transform.DOLocalMove(vvv, 1, false).SetEase(Ease.Linear);

            if (percent >= 1)
                DestoryCar(tempi, true);
        }
    }

    protected void moveBoat()
    {
        // The hidden car is still moved by its DOLocalMove tweens, and the boat copies its world
        // position each tick.
        if (boat2 != null)
            boat2.transform.position = boatCar2.transform.position;
        if (boat1 != null)
            boat1.transform.position = boatCar1.transform.position;
    }

    protected void DestoryCar(int i, bool isAI = false)
    {
        if (!isAI)
        {
            // Removes index i from every parallel list of its kind, so every later index moves
            // down by one.
            GameObject.Destroy(cars[i].gameObject);
            cars.RemoveAt(i);
            KillPath(paths[i]);
            paths.RemoveAt(i);
            tempMissionSave.RemoveAt(i);

            startPercent.RemoveAt(i);
            carPrePos.RemoveAt(i);
        }
        else
        {
            GameObject.Destroy(cars_AI[i].gameObject);
            cars_AI.RemoveAt(i);
            KillPath(paths_AI[i]);
            paths_AI.RemoveAt(i);
            carStartTime_AI.RemoveAt(i);

            startPercent_AI.RemoveAt(i);
            carPrePos_AI.RemoveAt(i);
            carSusTime_AI.RemoveAt(i);
        }
    }

    /// <summary>Ends a car's path tween and destroys the holder object it moves.</summary>
    static void KillPath(Tweener path)
    {
        // holder is the empty GameObject created in createCar or CreateAICar that the path tween
        // moves. It is read before Kill and destroyed after it.
        Transform holder = path.target as Transform;
        path.Kill();
        if (holder != null)
            GameObject.Destroy(holder.gameObject);
    }

    protected void InitPersent(Vector3 v0, Tweener t, int i, bool isAi = false)
    {
        if (!isAi)
        {
            // Raises the slot's start fraction from 0 in steps of 0.001 until the path point lies
            // within 5 units of v0, the route's first point. If the first check already matches,
            // it stays 0. The loop makes at most 5001 checks.
            for (int j = 0; j <= 5000; j++)
            {
                if (Vector3.Distance(t.PathGetPoint(startPercent[i]), v0) <= 5f)
                    break;

                startPercent[i] += 0.001f;
            }
        }
        else
        {
            for (int j = 0; j <= 5000; j++)
            {
                if (Vector3.Distance(t.PathGetPoint(startPercent_AI[i]), v0) <= 5f)
                    break;

                startPercent_AI[i] += 0.001f;
            }
        }
    }

    protected void FacousCar()
    {
        if (n_facousCar == null)
            return;

        // Following begins only after MoveCarmera's glide sets isMoving. Each call then snaps the
        // camera onto the car, clamped to the map.
        if (!isMoving)
            return;

        moveEcamera(n_facousCar.localPosition);
    }

    protected void MoveCarmera()
    {
        // The target is clamped first, so the glide never ends outside the map.
        Vector2 targetPos = checkCameraPos(n_facousCar.localPosition);
        var tween = TweenPosition.Begin(m_eCamera.gameObject, 0.2f, targetPos);
        tween.method = UITweener.Method.EaseOut;
        tween.onFinished.Clear();
        tween.onFinished.Add(new EventDelegate(() =>
{
    isMoving = true;
}));
    }
    #endregion

    #region  --玩家操作--
    protected void onPinch(PinchGesture gesture)
    {
        n_facousCar = null;
        SendNotification("33-05");
        // The pinch delta is divided by 700 and subtracted from the scale, so a delta of 70 lowers
        // the orthographic size by 0.1.
        float delta = gesture.Delta / 700;
        scaleMap(delta, true);
    }

    protected void onDrag(GestureVO gesture)
    {
        n_facousCar = null;
        SendNotification("33-05");
        // When the stored speed is near zero, the new delta replaces it. Otherwise it is blended
        // 60/40: speed (10, 0) and delta (0, 10) give (6, 4).
        if (m_dragSpeed.sqrMagnitude < 0.1f)
        {
            m_dragSpeed = gesture.m_deltaMove;
        }
        else
        {
            m_dragSpeed = m_dragSpeed * 0.6f + gesture.m_deltaMove * 0.4f;
        }
        // The delta is scaled by twice the orthographic size, so a zoomed-out view pans further
        // per swipe. A delta of (1, 0) at size 0.9 moves the camera by -1.8 in x.
        Vector2 changevec = gesture.m_deltaMove * (m_eCamera.orthographicSize * 2);

        Vector2 movePos = (Vector2)m_eCamera.transform.localPosition - changevec;
        moveEcamera(movePos);
    }

    protected void onProcessInertia()
    {
        // While no finger is down, the stored speed is replayed as a drag and then decayed by
        // 0.76. onDrag leaves an equal delta unchanged, so a speed of length 1 gives five more
        // drags before its square drops below 0.1.
        if (m_dragSpeed.sqrMagnitude >= 0.1f && Input.touchCount == 0)
        {
            GestureVO gv = new GestureVO();
            gv.m_deltaMove = m_dragSpeed;
            onDrag(gv);
            m_dragSpeed = m_dragSpeed * 0.76f;
        }
    }

    protected void onCarMoveRotate()
    {
        if (cars == null || cars.Count == 0)
            return;

        for (int i = 0; i < cars.Count; i++)
        {
            int tempi = i;

            if (tempMissionSave[tempi].m_status == (int)EastWorldMissionStatus.Send)
            {
                // Atan2 gets (dx, dy), so the angle is measured from +y. Subtracting 90 and
                // wrapping gives 0 for rightward and 180 for leftward motion, applied as z
                // rotation -normalV.
                float normalV = Mathf.Atan2(cars[tempi].localPosition.x - carPrePos[tempi].x, cars[tempi].localPosition.y - carPrePos[tempi].y) * Mathf.Rad2Deg;
                normalV -= 90f;
                if (normalV < 0f)
                    normalV += 360f;

                // This reads the rotation set on an earlier tick. A z in [90, 270) flips y, so a
                // car heading left is not drawn upside down.
                if (cars[tempi].eulerAngles.z >= 0 && cars[tempi].eulerAngles.z < 90)
                    cars[tempi].localScale = new Vector3(1, 1, 1);
                else if (cars[tempi].eulerAngles.z >= 90 && cars[tempi].eulerAngles.z < 270)
                    cars[tempi].localScale = new Vector3(1, -1, 1);
                else
                    cars[tempi].localScale = new Vector3(1, 1, 1);

                // No movement gives Atan2(0, 0) = 0 and so 270. The car then keeps its rotation,
                // and carPrePos is not updated.
                if (Mathf.Abs(normalV - 270) < float.Epsilon)
                {
                    continue;
                }
                else
                {
                    // carPrePos still at Vector3.zero means there is no earlier sample, so the
                    // first rotation is set to 0 instead of being measured from the origin.
                    if (carPrePos[tempi] != Vector3.zero)
                    {
                        cars[tempi].transform.rotation = Quaternion.Euler(0, 0, -normalV);
                    }
                    else
                    {
                        cars[tempi].transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    carPrePos[tempi] = cars[tempi].localPosition;
                }
            }
        }
    }

    protected void onAiCarMoveRotate()
    {
        if (cars_AI == null || cars_AI.Count == 0)
            return;

        for (int i = 0; i < cars_AI.Count; i++)
        {
            int tempi = i;

            // Same heading and flip rules as onCarMoveRotate, applied to the AI lists.
            float normalV = Mathf.Atan2(cars_AI[tempi].localPosition.x - carPrePos_AI[tempi].x, cars_AI[tempi].localPosition.y - carPrePos_AI[tempi].y) * Mathf.Rad2Deg;
            normalV -= 90f;
            if (normalV < 0f)
                normalV += 360f;

            if (cars_AI[tempi].eulerAngles.z >= 0 && cars_AI[tempi].eulerAngles.z < 90)
                cars_AI[tempi].localScale = new Vector3(1, 1, 1);
            else if (cars_AI[tempi].eulerAngles.z >= 90 && cars_AI[tempi].eulerAngles.z < 270)
                cars_AI[tempi].localScale = new Vector3(1, -1, 1);
            else
                cars_AI[tempi].localScale = new Vector3(1, 1, 1);

            if (Mathf.Abs(normalV - 270) < float.Epsilon)
            {
                continue;
            }
            else
            {
                if (carPrePos_AI[tempi] != Vector3.zero)
                {
                    cars_AI[tempi].transform.rotation = Quaternion.Euler(0, 0, -normalV);
                }
                else
                {
                    cars_AI[tempi].transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                carPrePos_AI[tempi] = cars_AI[tempi].localPosition;
            }
        }
    }

    protected void clickBuild(Transform partent)
    {
        // A transform named "building" is a marker, so its parent is used. The remaining name must
        // be a city name the proxy knows.
        if (partent.name == "building")
            partent = partent.parent;

        SendNotification("32-17", m_pxEastWorldMissionProxy.GetCityByName(partent.name));
    }

    protected void scaleMap(float scaleInc, bool instant = true)
    {
        // scaleInc is subtracted, so a positive value zooms in. From 0.9, -0.3 gives 1.2, while
        // -0.6 gives 1.5, clamped to 1.4.
        float newScale = m_eCameraScale - scaleInc;
        if (newScale > m_eMaxScale)
        {
            newScale = m_eMaxScale;
        }
        else if (newScale < m_eMinScale)
        {
            newScale = m_eMinScale;
        }

        // A change below float.Epsilon, such as pushing against a clamp, returns without touching
        // the camera.
        if (Mathf.Abs(m_eCameraScale - newScale) < float.Epsilon)
        {
            return;
        }

        m_eCameraScale = newScale;

        if (instant) {
            m_eCamera.orthographicSize = m_eCameraScale;
        } else {
            // The eased tween takes 0.2. Bounds are checked now and again when it finishes, since
            // the view size changes during the tween.
            var tweenCameraSize = TweenCameraSize.Begin(m_eCamera.gameObject, 0.2f, m_eCameraScale);
            tweenCameraSize.method = UITweener.Method.EaseOut;
            tweenCameraSize.onFinished.Clear();
            tweenCameraSize.onFinished.Add(new EventDelegate(() => {
                moveEcamera(m_eCamera.transform.localPosition);
            }));
        }
        Vector3 CameraPos = m_eCamera.transform.localPosition;
        moveEcamera(CameraPos);
    }

    protected Vector2 checkCameraPos(Vector3 newPos)
    {
        // The marker anchors are updated first, so their local positions match the current view
        // size.
        emaprb.GetComponent<UIWidget>().UpdateAnchors();
        emaplt.GetComponent<UIWidget>().UpdateAnchors();

        Vector3 res = newPos;
        float changeX = res.x;
        float changeY = res.y;
        // x is kept in [maplt.x + emaprb.x, maprb.x - emaprb.x] and y in [maprb.y + emaplt.y,
        // maplt.y - emaplt.y]. With maplt.x -1000, maprb.x 1000 and emaprb.x 300, x is limited to
        // [-700, 700], so 900 becomes 700. Lower limits are applied last and win if a range is
        // empty.
        if (res.x > (maprb.localPosition.x - emaprb.localPosition.x))
        {
            changeX = maprb.localPosition.x - emaprb.localPosition.x;
        }
        if (res.x < (maplt.localPosition.x + emaprb.localPosition.x))
        {
            changeX = maplt.localPosition.x + emaprb.localPosition.x;
        }
        if (res.y > (maplt.localPosition.y - emaplt.localPosition.y))
        {
            changeY = maplt.localPosition.y - emaplt.localPosition.y;
        }
        if (res.y < (maprb.localPosition.y + emaplt.localPosition.y))
        {
            changeY = maprb.localPosition.y + emaplt.localPosition.y;
        }
        Vector2 ret = new Vector2(changeX, changeY);

        return ret;

    }

    protected void moveEcamera(Vector3 target)
    {
        Vector2 pos = checkCameraPos(target);
        m_eCamera.transform.localPosition = pos;
    }

    protected void onDoubleTap()
    {
        // With the default fields the limits are min(2.6, 1.4) = 1.4 and max(0.2, 0.8) = 0.8. At
        // 0.9, scaleMap(-0.5) zooms out to 1.4; at 1.4 the else branch calls scaleMap(0.6) and
        // zooms in to 0.8, so double taps toggle between the two.
        float upperLimit = Mathf.Min(1.3f * 2, m_eMaxScale);
        float lowerLimit = Mathf.Max(0.1f * 2, m_eMinScale);
        float curScale = m_eCameraScale;

        if (curScale >= lowerLimit && curScale < upperLimit)
            scaleMap(curScale - upperLimit, false);
        else
        {
            scaleMap(curScale - lowerLimit, false);
        }
    }
    protected void SetLayer(Transform parent, int layerID)
    {
        // Sets the layer on the whole subtree, depth first.
        parent.gameObject.layer = layerID;
        foreach (Transform child in parent)
            SetLayer(child, layerID);
    }

    protected Vector3 SetZbyY(Vector3 v)
    {
        // Depth follows y as z = y + baseY, so a point 10 units higher on the map also sits 10
        // units further along z.
        return new Vector3(v.x,v.y, v.y + ObjectManager.baseY );
    }

    protected void CreateClusu()
    {
        // Only one Clusu exists at a time. It spawns on a random node of m_Clusus with random HP,
        // and the "ew_120" message is sent.
        if (m_clusu != null)
            return;

        m_clusu = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/EastWorld/Clusu"));

        int point = UnityEngine.Random.Range(0, ObjectManager.m_Clusus.Count);
        Transform node = ObjectManager.m_Clusus[point];

        m_clusu.transform.SetParent(node, false);
        m_clusu.transform.localPosition = Vector3.zero;
        m_clusu.GetComponent<ClusuBlood>().RandomHp();

        SendNotification("17-05", null, Localization.Get("ew_120"));
    }

    protected void ClusuDead()
    {
        if (m_clusu == null)
            return;

        GameObject.Destroy(m_clusu);
        m_clusu = null;

        // Removal sends "32-11" and reports the current profile time to OnClusuDead.
        SendNotification("32-11");
        m_pxEastWorldMissionProxy.OnClusuDead(m_pxProfile.PROFILE_VO.m_time);
    }

    protected void CreateShio()
    {
        // Only one Shio exists at a time. It spawns on a random m_Shio node, and clicking it sends
        // "32-25".
        if (m_shio != null)
            return;

        m_shio = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/EastWorld/Shio"));

        int point = UnityEngine.Random.Range(0, ObjectManager.m_Shio.Count);
        Transform node = ObjectManager.m_Shio[point];

        m_shio.transform.SetParent(node, false);
        m_shio.transform.localPosition = Vector3.zero;
        
        UIEventTrigger eventTrigger = m_shio.GetComponent<UIEventTrigger>();
        eventTrigger.onClick.Clear();
        eventTrigger.onClick.Add(new EventDelegate(delegate () {
            SendNotification("32-25");
        }));

    }

    protected void ShioComplete(bool bComplete)
    {
        if (m_shio == null)
            return;

        GameObject.Destroy(m_shio);
        m_shio = null;

        m_pxEastWorldMissionProxy.OnClusuDead(m_pxProfile.PROFILE_VO.m_time);
    }

    protected void ShioMove()
    {
        if (m_shio == null)
            return;
        // Counts down once per call. A walk starts only when it reaches 0, and the counter is then
        // reset to 5 to 14 calls.
        tShioTick--;
        if (tShioTick > 0)
            return ;

        // The direction alternates. After a position of zero or below, Shio walks to a random x in
        // 5..50; after a positive one, to -5..-50. A scale x of -1 faces it left.
        if (fShioPos <= 0 )
        {
            fShioPos = UnityEngine.Random.Range(5.0f, 50.0f);
        }
        else
        {
            fShioPos = -UnityEngine.Random.Range(5.0f, 50.0f);
        }
        Animator shioAni = m_shio.GetComponent<Animator>();
        shioAni.Play("Shio_walk");
        shioAni.SetBool("Walk", true);
        shioAni.SetInteger("Jump", 0);
        if (fShioPos > 0)
        {
            m_shio.transform.localScale = new Vector3(1, 1, 1);
        }
        else
		{
            m_shio.transform.localScale = new Vector3(-1, 1, 1);
        }
        // Walks to local (fShioPos, 0, 0) over 2, and the stand animation plays when the tween
        // finishes.
        TweenPosition tp = TweenPosition.Begin(m_shio.gameObject, 2, new Vector3(fShioPos, 0, 0) );
        tp.onFinished.Clear();
        tp.onFinished.Add(new EventDelegate(delegate ()
        {
            shioAni.Play("Shio_stand");
            shioAni.SetBool("Walk", false);
            shioAni.SetInteger("Jump", 0);
            isMoving = true;
        }));

        tShioTick = UnityEngine.Random.Range(5, 15);
    }
    #endregion

}
