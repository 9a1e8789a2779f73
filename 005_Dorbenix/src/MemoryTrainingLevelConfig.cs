/*
 * Stores per-level settings as an asset: grid side length, filled cell count, image types, hint
 * cost and pass reward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "LevelConfig", order = 0)]
public class MemoryTrainingLevelConfig : ScriptableObject
{
    public LevelInfoData[] LevelInfoDatas;
}

[System.Serializable]
public class LevelInfoData
{
    public int MatrixLength;

    public int CharacterCount;

    public string[] CharacterArray;

    public int HintConsumeKeyCount;

    public int PassGiveKeyCount;

}
