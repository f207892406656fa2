/*
 * Serializable save data: a list of levels, each with a name, thumbnail, finished flag and, by
 * default, three collectible flags.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelProgress
{
    public const int collectibleCount = 3;
    public List<Level> levels = new List<Level>();
    [System.Serializable]
    public class Level
    {
        public string name;
        public Sprite thumbNail;
        public bool finished = false;
        public bool[] collectiblesFound = new bool[collectibleCount];
    }
}
