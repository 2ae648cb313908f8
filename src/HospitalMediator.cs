using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The hospital map (GameFacade.m_hospitalScene). Map items register with it: the drug shop and
/// the fish trees.
/// </summary>
public class HospitalMediator : BaseMediator
{
    public new const string NAME = "mediator_hospital";

    protected List<DragShop> m_dragShops = new List<DragShop>();

    protected List<FishTree> m_fishTrees = new List<FishTree>();

    public HospitalMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public void RegistDragShop(DragShop dragShop)
    {
        if (!m_dragShops.Contains(dragShop))
            m_dragShops.Add(dragShop);
    }

    public void RegistFishTree(FishTree fishTree)
    {
        if (!m_fishTrees.Contains(fishTree))
            m_fishTrees.Add(fishTree);
    }

    public void UnregistFishTree(FishTree fishTree)
    {
        m_fishTrees.Remove(fishTree);
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "21-01", "02-03", "02-04", "02-05", NotifysConst.ANNOUNCE_HTAR_NOTIFY_UPGRADE, "02-10", "02-12", "02-13", "02-14", "01-05", "06-24", "06-26", "05-11", "05-14" };
    }

    public override void OnRegister()
    {
        initProxy("proxy_hospital", "proxy_map_region", "proxy_trouble", "proxy_pill", "proxy_wukong");
        m_scene = m_viewObject.GetComponent<HospitalScene>();
        m_pxHospital.MAP_CAMERA = m_scene.m_camera;
    }

    protected HospitalScene m_scene;

    /// <summary>The medical trouble on the map (TroubleProxy) and its cell.</summary>
    protected TroubleBoold m_trouble;
    protected int m_troubleX, m_troubleY;

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "02-05":
                // The first "02-05" (from InitGameLogicCmd) builds the map from the table; the hospital is
                // then ready ("04-01"). A later one leaves the room view (its panel closes on it): the map is back to normal.
                if (m_pxBridge.HOSPITAL_CREATE_DONE)
                {
                    m_pxHospital.MAP_MODE = GameConst.MapMode.normal;
                    break;
                }
                GameDataProxy gameData = Facade.RetrieveProxy("proxy_game_data") as GameDataProxy;
                m_pxHospital.TILE_MAP = m_scene.LoadScene(gameData.HOSPITAL_MAP, m_pxMapRegion.CUR_MAX_REGION, new HashSet<int>());
                // The decoration cells start out of build mode (their BuildingTile marks hidden, as after "02-14").
                m_pxHospital.TILE_MAP.EnableEditMode(false);
                // Each room of the map gets its mediator.
                foreach (StaticItemVO room in m_pxHospital.TILE_MAP.m_tileMapVO.m_staticItems.FindAll(x => !string.IsNullOrEmpty(x.m_roomID)))
                    Facade.RegisterMediator(new SickroomMediator(room.m_roomID, m_viewObject));
                startItems(m_pxHospital.TILE_MAP.m_mapRegions);
                // Troubles appear on the waiting areas' cells (type 1).
                List<WaittingArea> spots = new List<WaittingArea>();
                foreach (StaticItemVO area in m_pxHospital.TILE_MAP.m_tileMapVO.m_staticItems.FindAll(x => x.m_type == 1))
                    GameUtils.AddWaittingAreas(spots, area);
                spots.ForEach(m_pxTrouble.AddSpot);
                // Pill patients wait on the same cells.
                spots.ForEach(m_pxPill.AddSpot);
                // Wukong too (WuKongProxy.GetRandomSpot).
                spots.ForEach(m_pxWuKong.AddSpot);
                m_pxBridge.HOSPITAL_CREATE_DONE = true;
                // The grounds as the player decorated them (BuildCmd).
                SendNotification("09-26");
                SendNotification("04-01");
                break;
            case "21-01":
                // A tap on the map reaches the tapped patient or map item (fish tree, drug shop ...).
                GameObject selection = (notification.Body as TapGesture).Selection;
                Patient patient = selection == null ? null : selection.GetComponentInParent<Patient>();
                StaticMapItem item = selection == null ? null : selection.GetComponentInParent<StaticMapItem>();
                // A decoration cell shown for building (its BuildingTile marks on, "02-13") is placed on ("02-15").
                ItemOnGrid garnish = item == null ? null : m_pxHospital.TILE_MAP.GetItemOnGrid(item.GRID_X, item.GRID_Y);
                if (patient != null) patient.onClk();
                else if (garnish != null && garnish.m_staticItem.transform.Find("BuildingTile1").gameObject.activeSelf) SendNotification("02-15", garnish);
                else if (item != null) item.onClick();
                break;
            case "02-04":
                // Into a sickroom: it becomes current, the map turns to room mode, the camera moves onto
                // it and its panel opens.
                m_pxHospital.CURRENT_SICKROOM = notification.Type;
                m_pxHospital.MAP_MODE = GameConst.MapMode.handOff;
                int roomX, roomY;
                if (GameUtils.CalculateSickroomPositioin(notification.Type, out roomX, out roomY))
                    m_scene.MoveToGrid(new WaittingArea(roomX, roomY, 0), false);
                SendNotification("11-27");
                break;
            case NotifysConst.ANNOUNCE_HTAR_NOTIFY_UPGRADE:
                // A region opened in play (a scan, an area reward) is built at once, in place of its placeholder.
                int built = m_pxHospital.TILE_MAP.m_mapRegions.Count;
                m_pxHospital.TILE_MAP.ExpandMap(built, m_pxMapRegion.CUR_MAX_REGION, true);
                startItems(m_pxHospital.TILE_MAP.m_mapRegions.GetRange(built, m_pxHospital.TILE_MAP.m_mapRegions.Count - built));
                break;
            case "02-10":
                m_scene.MoveToGrid(notification.Body as WaittingArea, false);
                break;
            case "02-13":
                // The Build-Uncle map preview: the cells of the item's size ("1x1_item" ... "statue_item") show
                // for building; "no_item" shows none. "02-14" ends it.
                m_pxHospital.TILE_MAP.EnableEditMode(true, notification.Type);
                break;
            case "02-14":
                m_pxHospital.TILE_MAP.EnableEditMode(false);
                break;
            case "02-12":
                // A full-screen panel (today's star) opens over the map: the map is back to its whole view.
                m_pxHospital.MAP_MODE = GameConst.MapMode.normal;
                break;
            case "02-03":
                m_scene.ScaleMap((float)notification.Body, bool.Parse(notification.Type));
                break;
            case "01-05":
                // Each second the fish trees grow by the game time, and the drug shops' label follows the research cooldown.
                foreach (FishTree tree in m_fishTrees.ToArray())
                    tree.UpdateFishTree((Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time);
                foreach (DragShop shop in m_dragShops)
                    shop.RefreshTopLabel();
                // A trouble shows when one rolls (or one of the last hour comes back); a shown one times out ("06-24").
                if (m_trouble != null) m_pxTrouble.cooldownCheck();
                else if (m_pxTrouble.cooldownCheck() || m_pxTrouble.CheckTroubleAppear()) CreateTrouble();
                // The unlocked spy dog shows when due ("14-03" on a tap).
                if (m_spyDog == null && (Facade.RetrieveProxy("proxy_spy") as SpyProxy).IsSpyDogTime()) CreateSpyDog();
                // Wukong shows when his time has come (and the event is on): a tap opens the peach game ("11-84").
                if (m_wuKong == null && m_pxWuKong.IsWuKongAppear()) CreateWuKong();
                // Pill patients come: the saved ones back, then a new one when due ("05-11").
                double now = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time;
                if (m_pxPill.CheckPillPatientGenerate(now))
                {
                    PillPatientStatueVO newPatient = m_pxPill.GeneratePillPatient(now);
                    if (newPatient != null) SendNotification("05-11", newPatient);
                }
                break;
            case "05-11":
                // A pill patient waits on its cell; a tap on it opens its page in the pill box ("05-12").
                PillPatientStatueVO pillPatient = notification.Body as PillPatientStatueVO;
                StaticMapItem smi = ObjectPool.SharedInstance.CreateGO("Prefabs/PillPatient/" + pillPatient.patientID, "Hospital").GetComponent<StaticMapItemGroup>();
                smi.STATIC_ITEM_VO = new StaticItemVO { m_x = pillPatient.x, m_y = pillPatient.y, m_width = 1, m_height = 1 };
                smi.CLICK_CALLBACK = delegate () { SendNotification("05-12", smi); };
                m_pxHospital.TILE_MAP.AddStaticItem(smi);
                m_pxPill.RegistPillPatientSMI(pillPatient.patientID, smi);
                break;
            case "05-14":
                // A cured pill patient leaves the map.
                string curedID = notification.Body as string;
                m_pxHospital.TILE_MAP.RemoveStaticItem(m_pxPill.GetPillPatientSMI(curedID));
                m_pxPill.RemovePatient(curedID);
                break;
            case "06-24":
                RemoveTrouble();
                break;
            case "06-26":
                // A hit on the trouble: the tap effect on its cell.
                SendNotification("06-18", new DropInfo(0, 0, m_troubleX, m_troubleY));
                break;
        }
    }

    /// <summary>A tap on Old Peter (type 18) talks to him: his deals ("11-38"); one on the mission board (type 21) opens it ("11-66").
    /// The map's own items start as the built ones do (TileMap.AddStaticItem): fish trees grow, drug shops register.</summary>
    protected void startItems(List<MapRegion> regions)
    {
        foreach (MapRegion region in regions)
            foreach (IStaticMapItem mapItem in region.m_staticItems)
            {
                if (mapItem.STATIC_ITEM_VO.m_type == 18)
                    mapItem.CLICK_CALLBACK = () => SendNotification("11-38");
                else if (mapItem.STATIC_ITEM_VO.m_type == 21)
                    mapItem.CLICK_CALLBACK = () => SendNotification("11-66");
                if (mapItem is StaticMapItem started)
                    started.onSMICreate();
            }
    }

    /// <summary>The spy dog on the map, on a waiting area's cell: a tap catches it ("14-03" with its cell).</summary>
    protected GameObject m_spyDog;

    protected void CreateSpyDog()
    {
        WaittingArea cell = m_pxHospital.GetStaticItemPosition(1);
        m_spyDog = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/SpyDog"));
        m_spyDog.transform.SetParent(m_pxHospital.TILE_MAP.transform, false);
        float x, y;
        m_pxHospital.TILE_MAP.GridToCoordinate(cell._x, cell._y, out x, out y);
        m_spyDog.transform.localPosition = new Vector3(x, y, 0);
        m_spyDog.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            GameObject.Destroy(m_spyDog);
            m_spyDog = null;
            SendNotification("14-03", new DropInfo(0, 0, cell._x, cell._y));
        }));
    }

    /// <summary>Wukong on the map, on a free waiting cell; a tap sends him off until his next time and opens the
    /// peach game.</summary>
    protected GameObject m_wuKong;

    protected void CreateWuKong()
    {
        int wx, wy;
        m_pxWuKong.GetRandomSpot(out wx, out wy);
        m_wuKong = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/WuKong"));
        m_wuKong.transform.SetParent(m_pxHospital.TILE_MAP.transform, false);
        float x, y;
        m_pxHospital.TILE_MAP.GridToCoordinate(wx, wy, out x, out y);
        m_wuKong.transform.localPosition = new Vector3(x, y, 0);
        m_wuKong.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            GameObject.Destroy(m_wuKong);
            m_wuKong = null;
            m_pxWuKong.RestartWuKong();
            SendNotification("11-84");
        }));
    }

    protected void CreateTrouble()
    {
        m_pxTrouble.GetRandomSpot(out m_troubleX, out m_troubleY);
        GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/MedicalTrouble"));
        go.transform.SetParent(m_pxHospital.TILE_MAP.transform, false);
        float x, y;
        m_pxHospital.TILE_MAP.GridToCoordinate(m_troubleX, m_troubleY, out x, out y);
        go.transform.localPosition = new Vector3(x, y, 0);
        m_trouble = go.GetComponent<TroubleBoold>();
        m_trouble.RandomHp();
        // A tap on the trouble hits it (SubHp holds the map's gestures meanwhile); at 0 HP it is fixed.
        go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate () { if (m_trouble.SubHp()) RemoveTrouble(); }));
        SendNotification("06-25", null, "1");
    }

    /// <summary>Fixed (HP down to 0) or timed out: the trouble goes and the next one waits its cooldown.</summary>
    protected void RemoveTrouble()
    {
        if (m_trouble == null)
            return;
        GameObject.Destroy(m_trouble.gameObject);
        m_trouble = null;
        m_pxTrouble.RestartTrouble();
        GestureMgr.Instance.SetMapGestureEnable(true);
        SendNotification("06-25", null, "0");
    }
}
