// Part of the start (stubs/Player): the program's editions. The maker's build of an edition sets
// Loading's static edition flags before the start scene loads; `--edition NAME` and the tests set
// them here, and nothing else: the licence and the paid training days stay in force in every edition.
namespace StandIn.Player
{
    public static class Edition
    {
        public static readonly string[] Names = { "Global", "ALB", "V2", "NoLogo", "Professor" };

        /// <summary>Sets the flags of the edition by name; false for an unknown name.</summary>
        public static bool Set(string name)
        {
            switch (name)
            {
                case "Global":    // overseas: the first-launch setup (InitGuid) and English in the settings
                    Loading.IsGlobalVersion = true;
                    return true;
                case "ALB":       // its own server, texts and logos; no language choice, no updates
                    Loading.IsALBVersion = true;
                    return true;
                case "V2":        // the lite game set (no visual-function scenes)
                    Loading.IsV2GameSet = true;
                    return true;
                case "NoLogo":    // its own server, no maker's logo (logoType 3: none)
                    Loading.IsNoLogoVersion = true;
                    Loading.logoType = 3;
                    return true;
                case "Professor": // game lists kept in order, not shuffled
                    Loading.IsProfessorModel = true;
                    return true;
            }
            return false;
        }
    }
}
