/*
 * One level's record, read into fields from the data file's JSON.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    public int id;
    public Vector3 cameraPos;
    public int time;
    public Vector3 playerGenPoint;
    public int winDiamond;
}
