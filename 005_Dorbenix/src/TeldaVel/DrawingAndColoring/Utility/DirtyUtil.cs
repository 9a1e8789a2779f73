#if UNITY_EDITOR
using UnityEditor.SceneManagement;
#endif
namespace TeldaVel.DrawingAndColoring.Utility
{
    public class DirtyUtil
    {
        /// <summary>
        /// Mark the current scene as modified to make the inspector compatible with undo - redo
        /// </summary>
        public static void MarkSceneDirty()
        {
#if UNITY_EDITOR
            EditorSceneManager.MarkSceneDirty(UnityEngine.SceneManagement.SceneManager.GetActiveScene());
#endif
        }
    }
}
