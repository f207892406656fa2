/*
 * Asset holding level progress, three volume levels and a static set of player moves shared across
 * scenes. Whenever the set is null or empty it is rebuilt with walking and jumping only.
 * OnValidate nulls it, so editor edits reset it.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class GameSettings : ScriptableObject
{
    public LevelProgress levelProgress;

    public float masterVolume = 1f;
    public float musicVolume = 1f;
    public float effectsVolume = 1f;

    private static HashSet<Move> moves;
    public static HashSet<Move> Moves
    {
        get
        {
            if (moves == null || moves.Count == 0)
            {
                // Move does not override Equals, so the set tells entries apart by instance.
                moves = new HashSet<Move>
                {
                    new HorizontalMove(),
                    new JumpMove(),
                };
            }
            return moves;
        }

        private set
        {
            moves = value;
        }
    }

    void OnValidate()
    {
        moves = null;
    }
}
