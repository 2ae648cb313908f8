using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-26": builds the grounds on the loaded map from the save's BuildVO: corridor, road, lawn, gate and the
/// decorated cells. A new save takes the first (free) corridor, road, lawn and gate.
/// </summary>
public class BuildCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        HospitalProxy hospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
        BuildVO build = (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).m_allSavedata.m_buildVO;
        TileMap map = hospital.TILE_MAP;
        build.m_corridor = build.m_corridor ?? hospital.AvailableCorridor[0].m_id;
        build.m_road = build.m_road ?? hospital.AvailableRoad[0].m_id;
        build.m_lawn = build.m_lawn ?? hospital.AvailableLawn[0].m_id;
        build.m_gate = build.m_gate ?? hospital.AvailableGate[0].m_id;
        map.ChangeTile(1, build.GetCorridorById(build.m_corridor).m_imageSet[0]);
        map.ChangeTile(2, build.GetRoadById(build.m_road).m_imageSet[0]);
        map.ChangeTile(3, build.GetRoadById(build.m_road).m_imageSet[1]);
        map.ChangeGrass(build.GetLawnById(build.m_lawn).m_imageSet[0], build.GetLawnById(build.m_lawn).m_imageSet[1], build.lawnDensity);
        map.ChangeGate(build.GetGateById(build.m_gate).m_prefabName);
        foreach (GridItemVO item in build.m_item)
            map.SetDecoration(item.x, item.y, item.name);
    }
}
