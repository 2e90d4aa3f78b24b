/*
 * Grid pathfinding and range queries over the tile grid held in SanGuoManager.instance.Nodelist,
 * which is indexed [x, y] and bounded by line and row. FindingPath and FindingPathIgnorePlayer run
 * an A* search. They keep per-tile costs and parent links on the shared FloorManager tiles and
 * expand through getNeibourhood or getEnemy respectively. generatePath then walks the parent links
 * back into a list. Both searches store endNode in targetNode before expanding, and the neighbour
 * functions read it to keep the target even when it is blocked. SearchEnemy and SelectAtk scan a
 * Manhattan diamond around a tile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using VALBEZA;
public class SanGuoPathManager : MonoBehaviour
{
	/// <summary>
	/// Grid width: the exclusive upper limit for x in every bounds check.
	/// </summary>
	int line;
	/// <summary>
	/// Grid height: the exclusive upper limit for y in every bounds check.
	/// </summary>
	int row;
  
	/// <summary>
	/// startposx and startposy, together with distance, feed the MoveStep value written by the
	/// neighbour functions; SelectAtk also skips the tile at (startposx, startposy).
	/// </summary>
	int startposx; 
	int startposy;
    
	int distance;

    int atkrange;
	/// <summary>
	/// Stores the grid dimensions used by all bounds checks in this class.
	/// </summary>
	public SanGuoPathManager(int line, int row)
	{
		this.line = line;
		this.row = row;
	}
	/// <summary>
	/// Returns the in-grid orthogonal neighbours, dropping walls and tiles whose FloorState is
	/// false unless they sit on targetNode's coordinates. Every tile it returns also gets MoveStep
	/// written, so calling it has that side effect on the shared grid.
	/// </summary>
	public List<FloorManager>	getNeibourhood(int posx,int posy)
	{
		List<FloorManager> nodelist = new List<FloorManager>();
		for(int i =-1;i<=1;i++)
			for(int j =-1;j<=1;j++)
			{
				// Keeps only offsets with |i|+|j| == 1, so of the nine offsets just (-1,0), (1,0),
				// (0,-1) and (0,1) survive.
				if(Mathf.Abs(i)+Mathf.Abs(j)>1 || Mathf.Abs(i)+Mathf.Abs(j)==0)
				{
					continue;
				}

				int checkx = posx + i;
				int checky = posy + j;

				if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
				{
                   // targetNode is only read when the tile is blocked, so it must be set before a
                   // blocked neighbour is met; both searches set it before expanding.
                   if((SanGuoManager.instance.Nodelist[checkx, checky].Wall||!SanGuoManager.instance.Nodelist[checkx, checky].FloorState)&&(checkx !=targetNode.PostionX ||checky!=targetNode.PostionY) )
                    {
                        continue;
                    }
					// MoveStep is distance minus the Manhattan distance from the start tile.
					// Example: start (2,2) with distance 4 gives tile (3,4), which is 3 steps
					// away, a MoveStep of 1.
					SanGuoManager.instance.Nodelist[checkx, checky].MoveStep = distance - Mathf.Abs(Mathf.Abs(checkx - startposx) + Mathf.Abs(checky - startposy));

					if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
					nodelist.Add(SanGuoManager.instance.Nodelist[checkx, checky]);
				}


			}

		return nodelist;
	}
	/// <summary>
	/// Walks the same diamond as SearchEnemy, skipping the centre, the tile at (startposx,
	/// startposy) and tiles already in SanGuoManager.instance.listopen.
	/// </summary>
	public void SelectAtk(int posx,int posy,int range){
		for(int i =-range;i<=range;i++)
			for(int j =-range;j<=range;j++)
			{
				if(Mathf.Abs(i)+Mathf.Abs(j)>range || Mathf.Abs(i)+Mathf.Abs(j)==0)
				{
					continue;
				}
				int checkx = posx + i;
				int checky = posy + j;
				if(checkx== startposx&&checky==startposy)
					continue;
				if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
				{
					if(SanGuoManager.instance.listopen.Contains(SanGuoManager.instance.Nodelist[checkx, checky])){
						continue;
					}
					if(!SanGuoManager.instance.listopen.Contains(SanGuoManager.instance.Nodelist[checkx, checky]) && !SanGuoManager.instance.Nodelist[checkx, checky].Wall )
					{
						FloorManager target =  SanGuoManager.instance.Nodelist[checkx, checky];
					}
				}
			}
	}
	/// <summary>
	/// Collects occupied tiles within Manhattan distance range of (posx, posy), centre excluded,
	/// whose occupant is on the other side. A Player or Friend caller finds Enemy tiles, and an
	/// Enemy caller finds Player or Friend tiles; any other caller type gets an empty list.
	/// </summary>
	public List<FloorManager>	SearchEnemy(int posx,int posy,int range,SanGuoStruct.PlayerType playertype){
		List<FloorManager> nodelist = new List<FloorManager>();
		for(int i =-range;i<=range;i++)
			for(int j =-range;j<=range;j++)
			{
				// The square loop visits (2*range+1)^2 offsets and keeps the diamond; for range 2
				// that is 25 offsets, of which 12 survive.
				if(Mathf.Abs(i)+Mathf.Abs(j)>range || Mathf.Abs(i)+Mathf.Abs(j)==0)
				{
					continue;
				}
				int checkx = posx + i;
				int checky = posy + j;
				if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
				{
					if(SanGuoManager.instance.Nodelist[checkx, checky].playerinfo != null)
					{
						if(playertype ==SanGuoStruct.PlayerType.Player ||playertype==SanGuoStruct.PlayerType.Friend)
                       {
					    if(SanGuoManager.instance.Nodelist[checkx, checky].playerinfo.PlayerMoveType==SanGuoStruct.PlayerType.Enemy)
					    {
						nodelist.Add(SanGuoManager.instance.Nodelist[checkx, checky]);
						continue;
					    }
                       }
                        if(playertype==SanGuoStruct.PlayerType.Enemy)
                       {
                        if (SanGuoManager.instance.Nodelist[checkx, checky].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Friend || SanGuoManager.instance.Nodelist[checkx, checky].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Player)
                            nodelist.Add(SanGuoManager.instance.Nodelist[checkx, checky]);
                       }
					}
				}
			}
		return nodelist;
	}
    /// <summary>
    /// Manhattan distance. Adjacent tiles give 1, so each step of a search adds 1 to gCost, and
    /// hCost is the count of orthogonal steps still left.
    /// </summary>
    public int getDistanceNodes(FloorManager a, FloorManager b)
    {
        return Mathf.Abs(a.PostionX - b.PostionX)+Mathf.Abs(a.PostionY-b.PostionY);
       
    }
    /// <summary>
    /// Counts node picks plus neighbour evaluations in the current search; each search resets it.
    /// </summary>
    int looktime=0;
    /// <summary>
    /// End tile of the latest search, read by getNeibourhood and getEnemy to exempt it from their
    /// blocking checks.
    /// </summary>
    FloorManager targetNode;
    /// <summary>
    /// Same A* loop as FindingPath, but it expands through getEnemy, where only walls block, so
    /// tiles whose FloorState is false can be crossed. Returns the tiles after startNode up to
    /// endNode, or null.
    /// </summary>
    public List<FloorManager> FindingPathIgnorePlayer(FloorManager startNode, FloorManager endNode)
    {
        looktime = 0;
        targetNode = endNode;
        List<FloorManager> openSet = new List<FloorManager>();
        HashSet<FloorManager> closedSet = new HashSet<FloorManager>();
        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            // The open set is a plain list scanned linearly, so each pick costs O(n). A candidate
            // replaces the current one when its fCost is lower, or equal with a lower hCost.
            FloorManager currentNode = openSet[0];
            for (int i = 0, count = openSet.Count; i < count; i++)
            {

                if (openSet[i].fCost < currentNode.fCost || openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost)
                {
                    currentNode = openSet[i];
                }
            }
            looktime++;
            openSet.Remove(currentNode);
            closedSet.Add(currentNode);
            // The search ends when endNode is picked from the open set, not when it is first
            // added; the path is then rebuilt from parent links.
            if (currentNode == endNode)
            {
                return generatePath(startNode, endNode, openSet);
            }
            foreach (FloorManager neighbour in getEnemy(currentNode.PostionX, currentNode.PostionY))
            {
                if (neighbour.Wall || closedSet.Contains(neighbour))
                {
                    continue;
                }
                int newCosttToNeighbour = currentNode.gCost + getDistanceNodes(currentNode, neighbour);
                looktime++;
                // A tile is updated when first seen or reached more cheaply. Costs and parent live
                // on the shared FloorManager, so values from an earlier search are overwritten
                // only on tiles this search touches.
                if (newCosttToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newCosttToNeighbour;
                    neighbour.hCost = getDistanceNodes(neighbour, endNode);
                    neighbour.parent = currentNode;
                    if (!openSet.Contains(neighbour))
                    {
                        openSet.Add(neighbour);
                    }
                }
            }

        }

        // The open set ran dry without picking endNode, and generatePath returns null for a null
        // end.
        return generatePath(startNode, null, openSet);
    }
    /// <summary>
    /// A* from startNode to endNode over getNeibourhood, so walls and tiles whose FloorState is
    /// false block the route except at the target. Returns the tiles after startNode through
    /// endNode, or null when no route exists.
    /// </summary>
    public List<FloorManager> FindingPath(FloorManager startNode, FloorManager endNode)
    {
        looktime = 0;
        targetNode = endNode;
        endNode.GetType(2);
        List<FloorManager> openSet = new List<FloorManager>();
        HashSet<FloorManager> closedSet = new HashSet<FloorManager>();
        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            FloorManager currentNode = openSet[0];
            for (int i = 0, count = openSet.Count; i < count; i++)
            {

                if (openSet[i].fCost < currentNode.fCost || openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost)
                {
                    currentNode = openSet[i];
                }
            }
            looktime++;
            openSet.Remove (currentNode);
            closedSet.Add (currentNode);
            if(currentNode== endNode)
            {
                return generatePath(startNode, endNode, openSet);
            }
            foreach (FloorManager neighbour in getNeibourhood(currentNode.PostionX,currentNode.PostionY))
            {
                // This Wall check still drops a walled target, so getNeibourhood's exemption only
                // lets through a target whose sole block is a false FloorState.
                if (neighbour.Wall||closedSet.Contains(neighbour))
                {
                    continue;
                }
                int newCosttToNeighbour = currentNode.gCost + getDistanceNodes(currentNode, neighbour);
                looktime++;
                if (newCosttToNeighbour < neighbour.gCost||!openSet.Contains(neighbour))
                {
                    neighbour.gCost = newCosttToNeighbour;
                    neighbour.hCost = getDistanceNodes(neighbour, endNode);
                    neighbour.parent = currentNode;
                    if (!openSet.Contains(neighbour))
                    {
                        openSet.Add(neighbour);
                    }
                }
            }

        }

        return generatePath(startNode, null, openSet);
    }

    /// <summary>
    /// Same four-neighbour scan and MoveStep side effect as getNeibourhood, but only walls block
    /// here; FloorState is not checked.
    /// </summary>
    public List<FloorManager> getEnemy(int posx,int posy)
	{
		List<FloorManager> nodelist = new List<FloorManager>();
		for(int i =-1;i<=1;i++)
			for(int j =-1;j<=1;j++)
			{
				if(Mathf.Abs(i)+Mathf.Abs(j)>1 || Mathf.Abs(i)+Mathf.Abs(j)==0)
				{
					continue;
				}
				
				int checkx = posx + i;
				int checky = posy + j;
				
				if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
				{  if((SanGuoManager.instance.Nodelist[checkx, checky].Wall )&&(checkx !=targetNode.PostionX ||checky!=targetNode.PostionY) )
                    {
                        continue;
                    }
					SanGuoManager.instance.Nodelist[checkx, checky].MoveStep = distance - Mathf.Abs(Mathf.Abs(checkx - startposx) + Mathf.Abs(checky - startposy));
					
					if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
						nodelist.Add(SanGuoManager.instance.Nodelist[checkx, checky]);
				}
				
				
			}
		
		return nodelist;
	}
    /// <summary>
    /// Follows parent links from endNode back to startNode, excluding startNode, then reverses the
    /// list. Example: route (0,0)-&gt;(0,1)-&gt;(1,1) gives [(0,1), (1,1)], and start equal to end
    /// gives an empty list. The loop relies on the parent chain from endNode reaching startNode.
    /// </summary>
    List<FloorManager> generatePath(FloorManager startNode, FloorManager endNode, List<FloorManager> openSet)
    {
        List<FloorManager>  path = new List<FloorManager>();
        if (endNode != null)
        {
            for (FloorManager i = endNode; i != startNode; i=i.parent)
            {
                path.Add(i);
            }
            path.Reverse();
        }
        if (endNode == null)
            return null;
            return (path);
    }
    public void updatePath(List<FloorManager> path,List<FloorManager> openSet)
    {
        Debug.Log("updatePath");
        updatePath2(path);
    }
    /// <summary>
    /// For each path tile, looks up the grid entry at its coordinates and calls GetType(1) and
    /// FCost() on that entry's FloorManager component.
    /// </summary>
    public void updatePath2(List<FloorManager> path)
    {
        for(int i=0;i<path.Count;i++)
        {
            FloorManager a = path[i];
            SanGuoManager.instance.Nodelist[a.PostionX, a.PostionY].GetComponent<FloorManager>().GetType(1);
            SanGuoManager.instance.Nodelist[a.PostionX, a.PostionY].GetComponent<FloorManager>().FCost();
        }
    }
    /// <summary>
    /// Plain four-neighbour lookup: no wall or FloorState filter, no MoveStep write and no use of
    /// targetNode.
    /// </summary>
    public List<FloorManager> getNeibourhood(FloorManager node)
	{
		List<FloorManager> nodelist = new List<FloorManager>();
		for(int i =-1;i<=1;i++)
			for(int j =-1;j<=1;j++)
			{
				if(Mathf.Abs(i)+Mathf.Abs(j)!=1)
				{
					continue;
				}
				
				int checkx = node.PostionX+ i;
				int checky = node.PostionY + j;
				
				if(checkx<line&&checkx>=0&&checky<row&&checky>=0)
				{
					nodelist.Add(SanGuoManager.instance.Nodelist[checkx, checky]);
				}
				
				
			}
		
		return nodelist;
	}
}
