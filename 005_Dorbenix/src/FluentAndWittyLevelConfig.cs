/*
 * Holds the ordered level list for the word game; each entry gives a time limit in seconds, the
 * target word, its picture and scale, and a spoken clip.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "FluentAndWittyLevelConfig", menuName = "LevelConfig/FluentAndWittyLevelConfig")]
public class FluentAndWittyLevelConfig : ScriptableObject
{
    public FluentAndWittyLevelInfoDatas[] infoDatas;

}

[System.Serializable]
public class FluentAndWittyLevelInfoDatas
{
    public int time;
    public string word;
    public Sprite icon;
    public float scale;
    public AudioClip clip;
}
