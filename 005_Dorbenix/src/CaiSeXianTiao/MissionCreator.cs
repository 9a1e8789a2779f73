using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace CaiSeXianTiao
{
	[DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class MissionCreator : MonoBehaviour
    {
#if UNITY_EDITOR

	    [HideInInspector]
	    public bool distoryed;
	    [HideInInspector]
	    public bool refreshed;
	    [HideInInspector]
	    public bool change;

#endif
    }
}
