/*
 * Pickup that grants an ability by adding a new HitMove or CrawlMove to the player; the default
 * throw covers values outside the two enum members.
 */
using UnityEngine;

public class MovePickUp : PickUp
{
    public MoveType type;

    public override void PickIt()
    {
        switch(type)
        {
            case MoveType.Hit:
                playerController.AddMove(new HitMove());
                break;
            case MoveType.Crawl:
                playerController.AddMove(new CrawlMove());
                break;
            default: throw new System.NotImplementedException("Implement move pick type");
        }
    }

    public enum MoveType
    {
        Hit,
        Crawl,
    }
}
