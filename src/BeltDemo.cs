/*
 * At start, it finds the scene's belt player, every belt mover and every belt follower, then asks
 * each follower to attach itself to the nearest of the collected movers. Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeltDemo : MonoBehaviour 
{
    public BeltPlayer player;
    public List<BeltMover> moverList = new List<BeltMover>();
    public List<BeltFollowItem> followItems = new List<BeltFollowItem>();
    void Start()
    {
        player = FindObjectOfType<BeltPlayer>();
        moverList.Clear();
        moverList.AddRange(FindObjectsOfType<BeltMover>());
        followItems.Clear();
        followItems.AddRange(FindObjectsOfType<BeltFollowItem>());
        for ( int i = 0 ; i < followItems.Count ; i++ )
        {
            followItems[i].SetToNearstBelt(moverList);
        }
    }

    void Update()
    {

    }
}
