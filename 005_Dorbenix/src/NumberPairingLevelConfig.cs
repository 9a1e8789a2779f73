/*
 * Asset of per-level settings: countdown seconds, grid dimensions, and how many sum-to-ten pairs
 * to place.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "NumberPairingLevelConfig", menuName = "LevelConfig/NumberPairingLevelConfig",order =0)]
public class NumberPairingLevelConfig : ScriptableObject
{
    public NumberPairingLevelData[] NumberPairingLevelDatas;
}

[Serializable]
public class NumberPairingLevelData
{
    public int Time;
    public int RawCount;
    public int ConstraintCount;
    public int PairNum;


}
