/*
 * A plain data record for one scene: its names, its scene type, prefab, server and icon names,
 * joystick support, and treatment categories.
 */
using System.Collections.Generic;

namespace EyeYogaV2.Engine
{
    public class SceneInfo
    {
        /// <summary>
        /// SceneManager names the main scene's root after this value and uses it as the folder for
        /// per-scene extra assets.
        /// </summary>
        public string sceneName;
        public string sceneSCName;
        public string sceneEnName;
        public SceneType sceneType;
        /// <summary>
        /// SceneManager.get_scene_path turns this into the prefab path when a play scene loads, and
        /// the play scene's root is named after it.
        /// </summary>
        public string prefabName;
        public string serverName;
        public string iconName;
        public bool IsSupportJoySticks;
        public TreatmentType treatmentType;
        public List<TreatmentType> treatmentTypes;
    }
}
