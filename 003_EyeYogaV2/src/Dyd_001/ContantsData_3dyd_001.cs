/*
 * Holds the asset paths and image names that SpeedPicController_3dyd_001 loads at startup: ten
 * bare front-image names that the loader turns into full png paths, and six background texture
 * paths that it uses as they are.
 */
namespace Dyd_001
{
    public static class ContantsData_3dyd_001
    {
        public static string qg_atlas = "Assets/Res/Atlas/Scenes_rhs_tuxiang3dyundong.spriteatlas";
        /// <summary>
        /// These are bare names, not paths: SpeedPicController_3dyd_001 adds the image folder in
        /// front and .png after before loading, and qg1 ends up at index 0 of its fronts list.
        /// </summary>
        public static string qg1 = "qg1_3dyd_001";
        public static string qg2 = "qg2_3dyd_001";
        public static string qg3 = "qg3_3dyd_001";
        public static string qg4 = "qg4_3dyd_001";
        public static string qg5 = "qg5_3dyd_001";
		public static string qg6 = "qg6_3dyd_001";
		public static string qg7 = "qg7_3dyd_001";
		public static string qg8 = "qg8_3dyd_001";
		public static string qg9 = "qg9_3dyd_001";
		public static string qg10 = "qg10_3dyd_001";

        /// <summary>
        /// These are full paths loaded directly as textures, and the order bg1..bg6 fixes the
        /// indexes 0..5 that GetBg takes, so GetBg(4) picks bg5.
        /// </summary>
        public static string bg1 = "Assets/Res/Img/0/bg1_3dyd_00102.png";
        public static string bg2 = "Assets/Res/Img/0/bg2_3dyd_00102.png";
        public static string bg3 = "Assets/Res/Img/0/bg3_3dyd_00102.png";
        public static string bg4 = "Assets/Res/Img/0/bg4_3dyd_00102.png";
        public static string bg5 = "Assets/Res/Img/0/bg5_3dyd_00102.png";
        public static string bg6 = "Assets/Res/Img/0/bg6_3dyd_00102.png";

    }
}
