namespace lts_001 {
    using JALLERO.Stero;
    /// <summary>
    /// The two depth layers a fruit pair is put on: RightEye tiles stand in front with the
    /// training disparity, LeftEye tiles stay at the background depth (see Fruit_lts_001.Update).
    /// </summary>
    public static class StereOpsisManager
    {
        public static SteroLayer RightEye = SteroLayer.FRONT;
        public static SteroLayer LeftEye = SteroLayer.Default;
    }
}
