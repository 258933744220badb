/*
 * Finds grid paths for battle units toward the nearest unit picked by a list of matchers. The
 * constructor builds a width by height grid of Node objects, and analyze links each node to up to
 * eight neighbours: UP and DOWN decrease and increase y, and LEFT and RIGHT decrease and increase
 * x. findPath marks the cells from which the target is within attack range. It then runs a
 * best-first search from the start cell, ordered by accumulated cost plus a heuristic weight, and
 * follows the back links of the last node taken to build the path. The attackables set is shared
 * with the caller and has dead units removed on each search. The inherited conversion delegates
 * need to be set before searching, since the base wrappers otherwise return null or the origin.
 */
using System.Collections.Generic;
using UnityEngine;
using model;
using utils;
using COTK.Models;
namespace pathfinder{
    public class LinePathFinder : PathFinder
    {
        public const int UP = 0;
        public const int DOWN = 1;
        public const int LEFT = 2;
        public const int RIGHT = 3;
        public const int LEFT_UP = 4;
        public const int LEFT_DOWN = 5;
        public const int RIGHT_UP = 6;
        public const int RIGHT_DOWN = 7;
        public const int TOTAL_DIR = 8;
        private const int X = 0;//point's index
        private const int Y = 1;
        /// <summary>
        /// Extra cost added in evaluateWeight for each unit standing on a node, and in findPath for
        /// each step onto a row whose line differs from the finder's line.
        /// </summary>
        private const int OCCUPIED_OBSTABLE = 10;
        /// <summary>
        /// Limit on the number of nodes taken from the queue, applied only when findPath has no
        /// target.
        /// </summary>
        private int maxStep;
        /// <summary>
        /// Battle line of each grid row, indexed by y; its length should equal the grid height.
        /// </summary>
        private int[] lineID;
        /// <summary>
        /// Tolerance below which NodeComparator treats two totals as equal.
        /// </summary>
        private static readonly float FLOAT_MISRANGE = 0.01f;
        private bool analyzed;

        public LinePathFinder(int width, int height, int[] lineID, HashSet<IBattleUnit> attackables, int maxStep = 3)
        {
            this.maxStep = maxStep;
            this.attackables = attackables;
            this.traces = new Dictionary<IBattleUnit, HashSet<LinePathFinder.Node>>();
            this.gridMap = new Node[width, height];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    gridMap[i, j] = new Node(i, j);
                }
            }
            // A mismatch is only logged; construction goes on, and lineID is still indexed by row
            // in findPath.
            if (height != lineID.Length)
            {
                Debug.LogError("height is not right");
            }
            this.lineID = lineID;
            analyze();
        }

        public override void moveOn(IBattleUnit attackable, int[] point)
        {
        }
        public override void moveAway(IBattleUnit attackable, int[] point)
        {
        }
        

        /// <summary>
        /// Each pair of adjacent nodes is linked from both sides, and edge nodes keep null in
        /// directions that leave the grid. The analyzed flag makes later calls return at once, so
        /// the links are built only by the constructor's call.
        /// </summary>
        public override void analyze()
        {
            if (this.analyzed)
            {
                return;
            }
            for (int i = 0; i < gridMap.GetLength(0); ++i)
            {
                for (int j = 0; j < gridMap.GetLength(1); ++j)
                {
                    if (i > 0)
                    {
                        gridMap[i - 1, j].neighbors[RIGHT] = gridMap[i, j];
                        gridMap[i, j].neighbors[LEFT] = gridMap[i - 1, j];
                        if (j > 0)
                        {
                            gridMap[i - 1, j - 1].neighbors[RIGHT_DOWN] = gridMap[i, j];
                            gridMap[i, j].neighbors[LEFT_UP] = gridMap[i - 1, j - 1];
                        }
                        if (j < gridMap.GetLength(1) - 1)
                        {
                            gridMap[i - 1, j + 1].neighbors[RIGHT_UP] = gridMap[i, j];
                            gridMap[i, j].neighbors[LEFT_DOWN] = gridMap[i - 1, j + 1];
                        }
                    }
                    if (i < gridMap.GetLength(0) - 1)
                    {
                        gridMap[i + 1, j].neighbors[LEFT] = gridMap[i, j];
                        gridMap[i, j].neighbors[RIGHT] = gridMap[i + 1, j];
                        if (j > 0)
                        {
                            gridMap[i + 1, j - 1].neighbors[LEFT_DOWN] = gridMap[i, j];
                            gridMap[i, j].neighbors[RIGHT_UP] = gridMap[i + 1, j - 1];
                        }
                        if (j < gridMap.GetLength(1) - 1)
                        {
                            gridMap[i + 1, j + 1].neighbors[LEFT_UP] = gridMap[i, j];
                            gridMap[i, j].neighbors[RIGHT_DOWN] = gridMap[i + 1, j + 1];
                        }
                    }
                    if (j > 0)
                    {
                        gridMap[i, j - 1].neighbors[DOWN] = gridMap[i, j];
                        gridMap[i, j].neighbors[UP] = gridMap[i, j - 1];
                    }
                    if (j < gridMap.GetLength(1) - 1)
                    {
                        gridMap[i, j + 1].neighbors[UP] = gridMap[i, j];
                        gridMap[i, j].neighbors[DOWN] = gridMap[i, j + 1];
                    }
                }
            }
            this.analyzed = true;
        }

        public override void update(IObservable<GameEvent> notifier, GameEvent evt)
        {
        }

        private float distance(float[] a, float[] b)//point (x, y)
        {
            return Mathf.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
        }
        /// <summary>
        /// Units in the CHEER state are skipped, and each other unit's renderer radius is
        /// subtracted, so a unit counts once its edge reaches the range. Example: a unit at (3, 4)
        /// with radius 1 and pos (0, 0) gives 5 - 1 = 4, so it is included for range 4 but not for
        /// 3.9. Positions go through the v2p delegate directly.
        /// </summary>
        public override IEnumerable<IBattleUnit> getAttackableInRange(float[] pos, float range)
        {
            LinkedList<IBattleUnit> res = new LinkedList<IBattleUnit>();
            foreach (IBattleUnit unit in attackables)
            {
                if (unit.getState() != BattleUnitState.CHEER)
                {
                    float[] uPos = v2p(unit.getPosition());
                    float rangeDis = distance(uPos, pos) - unit.getBattleUnitRenderer().GetRadius();
                    unit.getBattleUnitRenderer();
                    if (rangeDis <= range)
                    {
                        res.AddLast(unit);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// True when any unit on the node satisfies any non-null matcher in the list; an empty node
        /// gives false.
        /// </summary>
        public bool matches(List<IMatcher> matchers, Node node)
        {
            foreach (IBattleUnit unit in node.attackables)
            {
                foreach (IMatcher matcher in matchers)
                {
                    if (matcher != null && matcher.matches(unit))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Logs the unit count of each node, one text row per y value.
        /// </summary>
        private void printDebugInfO()
        {
            string info = string.Empty;
            for (int j = 0; j < gridMap.GetLength(1); ++j)
            {
                for (int i = 0; i < gridMap.GetLength(0); ++i)
                {
                    info += gridMap[i, j].attackables.Count + "\t";
                }
                info += "\n";
            }
            Debug.Log(info);
        }

        /// <summary>
        /// The matchers act as a priority list: all live units matched by the first matcher that
        /// matches any unit are returned, and later matchers are not tried. Removing units with HP
        /// at or below zero changes the shared attackables set itself.
        /// </summary>
        private List<IBattleUnit> matchedUnit(List<IMatcher> matcherLst, out IMatcher currentMatcher)
        {
            List<IBattleUnit> matched = new List<IBattleUnit>();
            IMatcher curMatcher = null;
            attackables.RemoveWhere((IBattleUnit u) => { return u.getHP() <= 0; });
            foreach (IMatcher matcher in matcherLst)
            {
                foreach (IBattleUnit unit in attackables)
                {
                    if (matcher.matches(unit))
                    {
                        curMatcher = matcher;
                        matched.Add(unit);
                    }
                }
                if (curMatcher != null)
                {
                    break;
                }
            }
            currentMatcher = curMatcher;
            return matched;
        }

        /// <summary>
        /// Clamps both ranges in place to the grid bounds; a range lying wholly outside the grid
        /// leaves the caller's loops empty.
        /// </summary>
        private void checkRange(int[] xrange, int[] yrange)
        {
            if (xrange[0] < 0)
            {
                xrange[0] = 0;
            }
            if (xrange[1] >= gridMap.GetLength(0))
            {
                xrange[1] = gridMap.GetLength(0) - 1;
            }
            if (yrange[0] < 0)
            {
                yrange[0] = 0;
            }
            if (yrange[1] >= gridMap.GetLength(1))
            {
                yrange[1] = gridMap.GetLength(1) - 1;
            }
        }
        /// <summary>
        /// For each unit, a bounding box is taken from the floor and ceiling of its position plus
        /// or minus attackRange and clipped to the grid. Cells in that box whose integer
        /// coordinates lie within attackRange of the unit are marked. Example: for a unit at (5, 2)
        /// with range 1.5, x runs from 3 to 7 and y from 0 to 4; cell (6, 3), at about 1.41, is
        /// marked, and (7, 2), at 2, is not.
        /// </summary>
        private void markAttackable(bool[,] attackableMark, List<IBattleUnit> matched, float attackRange)
        {
            List<float[]> points = new List<float[]>();
            foreach (IBattleUnit unit in matched)
            {
                float[] p = this.Vector2Point(unit.getPosition());
                points.Add(new float[] { p[0], p[1], attackRange, attackRange });
            }
            int[] xrange = new int[2];
            int[] yrange = new int[2];
            foreach (float[] p in points)
            {
                xrange[0] = Mathf.FloorToInt(p[0] - p[2]);
                xrange[1] = Mathf.CeilToInt(p[0] + p[2]);
                yrange[0] = Mathf.FloorToInt(p[1] - p[3]);
                yrange[1] = Mathf.CeilToInt(p[1] + p[3]);
                checkRange(xrange, yrange);
                for (int x = xrange[0]; x <= xrange[1]; ++x)
                {
                    for (int y = yrange[0]; y <= yrange[1]; ++y)
                    {
                        if (this.distance(new float[] { x, y }, new float[] { p[0], p[1] }) <= attackRange)
                        {
                            attackableMark[x, y] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attackers may step toward higher x and defenders toward lower x, and both may also step
        /// straight up or down. Any other side gets no valid direction, so the search cannot leave
        /// the start cell.
        /// </summary>
        private bool isDirValid(int dir, GameSide side)
        {
            if (side == GameSide.attacker)
            {
                return dir == RIGHT || dir == RIGHT_UP || dir == RIGHT_DOWN || dir == UP || dir == DOWN;
            }
            else if (side == GameSide.defencer)
            {
                return dir == LEFT || dir == LEFT_UP || dir == LEFT_DOWN || dir == UP || dir == DOWN;
            }
            return false;
        }
        /// <summary>
        /// Heuristic part of a node's priority. It is the Euclidean distance to the target when
        /// there is one, otherwise the distance to the far edge the side moves toward, plus
        /// OCCUPIED_OBSTABLE for each unit on the node. Example: with width 20, an attacker at x
        /// 15, no target and one unit on the node gives 5 + 10 = 15.
        /// </summary>
        private float evaluateWeight(GameSide side, NodeWithDistance currentNode, float[] nearestTargetPos)
        {
            int occupiedObstacle = currentNode.node.attackables.Count * OCCUPIED_OBSTABLE;
            float existingDis = 0.0f;
            float[] nodepos = new float[] { currentNode.node.x, currentNode.node.y };
            if (nearestTargetPos != null)
            {
                existingDis = this.distance(nodepos, nearestTargetPos);
            }
            else if (side == GameSide.attacker)
            {
                existingDis = this.gridMap.GetLength(0) - nodepos[X];
            }
            else if (side == GameSide.defencer)
            {//side == defencer
                existingDis = nodepos[X];
            }
            return existingDis + occupiedObstacle;
        }
        /// <summary>
        /// Points outside the grid are reported free without calling the callback; inside, the
        /// callback sees every unit on the cell before the occupancy result is returned.
        /// </summary>
        public override bool isOccupied(int[] point, IterateOccupied targetIter)
        {
            if (point[0] >= 0 && point[0] < this.gridMap.GetLength(0) && point[1] >= 0 
                && point[1] < this.gridMap.GetLength(1))
                {
                    if (targetIter != null)
                    {
                        foreach (IBattleUnit unit in this.gridMap[point[0], point[1]].attackables)
                        {
                            targetIter(unit);
                        }
                    }
                    return this.gridMap[point[0], point[1]].attackables.Count > 0;
                }
            return false;
        }
        /// <summary>
        /// Empties every node's unit set and the shared attackables set, but keeps the neighbour
        /// links.
        /// </summary>
        public override void Reset()
        {
            for (int x = 0; x < gridMap.GetLength(0); ++x)
            {
                for (int y = 0; y < gridMap.GetLength(1); ++y)
                {
                    gridMap[x, y].attackables.Clear();
                }
            }
            if (attackables != null)
            {
                attackables.Clear();
            }
        }

        public override LinkedList<Vector3> findPath(IBattleUnit finder, float[] startPos, List<IMatcher> matcherLst, out IBattleUnit target)
        {
            // The start is rounded to the nearest cell and clamped into the grid, while the
            // nearest-target search below uses the unrounded startPos.
            int[] start = new int[2];
            start[0] = Mathf.RoundToInt(startPos[0]);
            start[1] = Mathf.RoundToInt(startPos[1]);
            if (start[0] >= gridMap.GetLength(0))
            {
                start[0] = gridMap.GetLength(0) - 1;
            }
            if (start[0] < 0)
            {
                start[0] = 0;
            }
            if (start[1] >= gridMap.GetLength(1))
            {
                start[1] = gridMap.GetLength(1) - 1;
            }
            if (start[1] < 0)
            {
                start[1] = 0;
            }

            BattleLine line = finder.line;
            IMatcher _matcher;
            List<IBattleUnit> matched = matchedUnit(matcherLst, out _matcher);

            IBattleUnit unitWithMinDis = null;
            float minDis = float.MaxValue;
            // Only the nearest matched unit is kept; with no match, the target is null and no cell
            // is marked.
            foreach (IBattleUnit unit in matched)
            {
                float dis = distance(startPos, this.Vector2Point(unit.getPosition()));
                if (dis < minDis)
                {
                    minDis = dis;
                    unitWithMinDis = unit;
                }
            }
            matched.Clear();
            if (unitWithMinDis != null)
            {
                matched.Add(unitWithMinDis);
            }
            // The target's own rounded cell is marked as well, even when attackRange alone would
            // not reach it.
            bool[,] attackableMark = new bool[gridMap.GetLength(0), gridMap.GetLength(1)];
            foreach (IBattleUnit unit in matched)
            {
                float[] p = Vector2Point(unit.getPosition());
                int[] point = new int[] { Mathf.RoundToInt(p[0]), Mathf.RoundToInt(p[1]) };
                if (point[0] >= 0 && point[0] < gridMap.GetLength(0) && point[1] >= 0 && point[1] < gridMap.GetLength(1))
                {
                    attackableMark[point[0], point[1]] = true;
                }
            }
            int[] st = start;
            float[] tup = new float[] { st[0], st[1] };
            PriorityQueue<NodeWithDistance> queue = new PriorityQueue<NodeWithDistance>(new NodeComparator());
            this.markAttackable(attackableMark, matched, finder.attackRange);
            Node startNode = gridMap[start[0], start[1]];
            NodeWithDistance n = new NodeWithDistance(startNode);
            queue.Add(n);
            NodeWithDistance[,] visited = new NodeWithDistance[gridMap.GetLength(0), gridMap.GetLength(1)];
            visited[st[0], st[1]] = n;
            visited[st[0], st[1]].distance = 0;
            bool find = false;
            NodeWithDistance last = null;
            target = unitWithMinDis;
            // When the start cell is already in range, the result holds only the start cell's
            // position, whereas the normal path drops it.
            if (attackableMark[st[0], st[1]])
            {
                LinkedList<Vector3> lst = new LinkedList<Vector3>();
                Vector3 v = Point2Vector(tup);
                lst.AddLast(v);
                return lst;
            }
            //if this unit has a target.
            float[] targetPos = null;
            if (unitWithMinDis != null)
            {
                targetPos = this.Vector2Point(unitWithMinDis.getPosition());
            }
            bool arrived = false;
            // depth counts down only when there is no target, so without one at most maxStep nodes
            // are taken, the start among them. With a target, the loop runs until a marked node is
            // taken or the queue is empty.
            int depth = this.maxStep;
            while (queue.Count > 0 && !arrived && depth>0)
            {
                if (unitWithMinDis == null)
                {
                    depth--;
                }
                NodeWithDistance current = queue.Remove();
                last = current;
                int[] cur = new int[] { current.node.x, current.node.y };
                Node currentNode = gridMap[cur[0], cur[1]];
                // Stopping here makes this node the end of the path; if the queue empties first,
                // the path ends at the last node taken, which may not be in range.
                if (attackableMark[current.node.x, current.node.y])
                {
                    break;
                }
                for (int dir = 0; dir < TOTAL_DIR; dir++)
                {
                    if (isDirValid(dir, finder.getGameSide()))//if the side can reach that direction
                    {
                        // A node is marked visited when first queued and is never queued again, so
                        // it keeps the cost from the first node that reached it.
                        if (currentNode.neighbors[dir] != null && visited[currentNode.neighbors[dir].x, currentNode.neighbors[dir].y] == null)
                        {
                            Node neighbor = currentNode.neighbors[dir];
                            NodeWithDistance dn = new NodeWithDistance(neighbor);
                            visited[neighbor.x, neighbor.y] = dn;
                            // The step costs 1 straight or about 1.414 diagonally, added to the
                            // cost so far, plus OCCUPIED_OBSTABLE when the neighbour's row belongs
                            // to another line. Example: from cost 2, a diagonal step onto another
                            // line's row gives 2 + 1.414 + 10 = 13.414.
                            float dis = currentNode.distanceTo(neighbor) + current.distance + (lineID[neighbor.y] == (int)finder.line ? 0 : OCCUPIED_OBSTABLE);
                            dn.weight = this.evaluateWeight(finder.getGameSide(), dn, targetPos);
                            dn.distance = dis;
                            dn.previousNode = current;
                            queue.Add(visited[neighbor.x, neighbor.y]);
                        }
                    }
                }
            }
            // Back links are followed from the last node, with each cell inserted at the front, so
            // the list runs from start to end. The start cell is then removed, leaving the next
            // step first.
            LinkedList<Vector3> path = new LinkedList<Vector3>();
            for (NodeWithDistance n1 = last; n1 != null; n1 = n1.previousNode)
            {
                Vector3 v = Point2Vector(new float[] { n1.node.x, n1.node.y });
                path.AddFirst(v);
            }
            if (path.Count > 0)
            {
                path.RemoveFirst();
            }
            return path;
        }
        protected Dictionary<IBattleUnit, HashSet<LinePathFinder.Node>> traces;
        protected HashSet<IBattleUnit> attackables;
        private Node[,] gridMap;
        private int range;
        /// <summary>
        /// A grid cell with its coordinates, the units standing on it and its neighbours, indexed
        /// by the direction constants and null past the grid edge.
        /// </summary>
        public class Node
        {
            public Node(int x, int y)
            {
                this.attackables = new HashSet<IBattleUnit>();
                this.neighbors = new Node[TOTAL_DIR];
                this.x = x;
                this.y = y;
            }
            public int x { get; set; }
            public int y { get; set; }
            public int Count
            {
                get { return attackables.Count; }
            }
            public HashSet<IBattleUnit> attackables;
            public Node[] neighbors;
            public void addAttackable(IBattleUnit attackable)
            {
                attackables.Add(attackable);
            }
            public void removeAttackable(IBattleUnit attackable)
            {
                attackables.Remove(attackable);
            }
            public float distanceTo(Node n)
            {
                // Euclidean distance in cells; for linked neighbours this is 1 or the square root
                // of 2.
                return Mathf.Sqrt((n.x - x) * (n.x - x) + (n.y - y) * (n.y - y));
            }
        }
        /// <summary>
        /// Search record for one node: distance is the cost accumulated from the start, weight is
        /// the heuristic from evaluateWeight, and previousNode is the link used to rebuild the
        /// path.
        /// </summary>
        protected class NodeWithDistance
        {
            public NodeWithDistance(Node node)
            {
                this.node = node;
            }
            public float distance { get; set; }
            public NodeWithDistance previousNode { get; set; }
            public float weight { get; set; }
            public Node node { get; set; }
        }
        protected class NodeComparator : IComparer<NodeWithDistance>
        {
            /// <summary>
            /// Orders by weight plus distance and treats totals within FLOAT_MISRANGE as equal.
            /// Example: totals of 5.000 and 5.005 compare as 0, while 5.000 and 5.02 compare as -1.
            /// </summary>
            public int Compare(NodeWithDistance x, NodeWithDistance y)
            {
                if (x.weight + FLOAT_MISRANGE + x.distance < y.weight + y.distance)
                {
                    return -1;
                }
                else if (x.weight + x.distance > y.weight + FLOAT_MISRANGE + y.distance)
                {
                    return 1;
                }
                return 0;
            }
        }
    }

    
}
