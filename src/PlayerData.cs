/*
 * The player's progress, which DataManager reads from and writes to JSON.
 */
using System;

[Serializable]
public class PlayerData
{
    public int curLevelId;
    public int gold;
    public int diamond;
}
