// Part of the start (stubs/Player): the prefabs that EyeYogaV2.Engine.SceneManager and BundleUnit
// load from the asset bundles (the main menu, each game and check, the Lua components). Each area's
// file adds a Register* method to this class; RegisterAll calls every one of them.
using System.Reflection;

namespace StandIn.Player
{
    public static partial class Prefabs
    {
        public const string ScenePath = "Assets/Res/Prefabs/Scenes/";

        /// <summary>Registers every prefab: calls each static Register* method of this class.</summary>
        public static void RegisterAll()
        {
            foreach (MethodInfo m in typeof(Prefabs).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name.StartsWith("Register") && m.Name != "RegisterAll" && m.GetParameters().Length == 0)
                {
                    m.Invoke(null, null);
                }
            }
        }
    }
}
