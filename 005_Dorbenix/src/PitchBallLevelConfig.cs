/*
 * A ScriptableObject asset listing each level's desk pose, cup position and cup swing flag, which
 * PitchBallGameManager indexes cyclically.
 */
using EyeYogaV2.Engine;
using UnityEngine;

[CreateAssetMenu(fileName = "PitchBallLevelConfig", menuName = "PitchBallLevelConfig", order = 0)]
public class PitchBallLevelConfig : ScriptableObject
{
    public PitchBallLevelData[] PitchBallLevelDatas;
}

[System.Serializable]
public class PitchBallLevelData
{
    public Vector3 DeskTopPos;
    public Vector3 DeskTopRot;
    public Vector3 CupPos;
    public bool CanMove;
}
