using UnityEngine;
using Xunit;

public class AStarTests
{
    // A TileMap whose nodes are laid out directly, as LoadMap would leave them before PreprocessMap.
    class GridMap : TileMap
    {
        public static GridMap Make(int width, int height, params (int x, int y)[] blocked)
        {
            GridMap map = new GameObject("map").AddComponent<GridMap>();
            map.m_mapWidth = width;
            map.m_mapHeight = height;
            map.m_mapNodes = new MapNode[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    map.m_mapNodes[x, y] = new MapNode(new TileVO(), x, y);
            foreach (var b in blocked)
                map.m_mapNodes[b.x, b.y].m_block = true;
            return map;
        }
    }

    static PathInfo Find(TileMap map, int w, int h, int sx, int sy, int dx, int dy)
    {
        AStar.PreprocessMap(w, h, map);
        return AStar.GetPath(map, sx, sy, dx, dy);
    }

    [Fact]
    public void StraightLineIsWalkedCellByCell()
    {
        PathInfo path = Find(GridMap.Make(3, 1), 3, 1, 0, 0, 2, 0);
        Assert.Equal(3, path.Count);
        for (int i = 0; i < 3; i++)
            Assert.Equal((i, 0), (path[i]._x, path[i]._y));
    }

    [Fact]
    public void PathGoesAroundABlockedCellAndCutsDiagonalsOnlyWhereBothSidesAreOpen()
    {
        // 3x3 with the centre blocked: (0,0) to (2,2) must go round the edge.
        PathInfo path = Find(GridMap.Make(3, 3, (1, 1)), 3, 3, 0, 0, 2, 2);
        Assert.Equal(5, path.Count);
        Assert.Equal((0, 0), (path[0]._x, path[0]._y));
        Assert.Equal((2, 2), (path[4]._x, path[4]._y));
        for (int i = 0; i < path.Count; i++)
            Assert.False(path[i]._x == 1 && path[i]._y == 1);

        // Open 2x2: one diagonal step.
        PathInfo diagonal = Find(GridMap.Make(2, 2), 2, 2, 0, 0, 1, 1);
        Assert.Equal(2, diagonal.Count);
        // The other diagonal too, from a cell of the last column.
        Assert.Equal(2, Find(GridMap.Make(2, 2), 2, 2, 1, 0, 0, 1).Count);
    }

    [Fact]
    public void WallsCutLinksAndAnUnreachableCellGivesAnEmptyPath()
    {
        GridMap map = GridMap.Make(2, 1);
        map.m_mapNodes[0, 0].m_wallInfo[0] = true;   // wall on the +x side of (0,0)
        Assert.Equal(0, Find(map, 2, 1, 0, 0, 1, 0).Count);

        // The search state is cleaned, so a second search on another map works.
        Assert.Equal(2, Find(GridMap.Make(2, 1), 2, 1, 0, 0, 1, 0).Count);
    }
}
