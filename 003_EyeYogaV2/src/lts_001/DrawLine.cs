namespace lts_001 {
    using UnityEngine;
    /// <summary>
    /// Shows the link of the last matched pair (JudgeManager.Path) through the centres of its
    /// cells for a moment. With no link it clears the line.
    /// </summary>
    public class DrawLine : SingleTemplate_lts_001<DrawLine>
    {
        private LineRenderer line;

        public void CreatLine()
        {
            if (line == null)
            {
                line = GetComponent<LineRenderer>();
            }
            if (line == null)
            {
                line = gameObject.AddComponent<LineRenderer>();
            }
            Transform maps = MapManager.Instance.Maps.transform;
            line.positionCount = JudgeManager.Instance.Path.Count;
            for (int i = 0; i < JudgeManager.Instance.Path.Count; i++)
            {
                Vector2Int p = JudgeManager.Instance.Path[i];
                // The cell's place under Maps, as MapManager.BuildMap puts the tiles.
                line.SetPosition(i, maps.TransformPoint(new Vector3(p.x * MapManager.XMove, -p.y * MapManager.YMove + 0.3f, 0)));
            }
            CancelInvoke("ClearLine");
            Invoke("ClearLine", 0.3f);
        }

        void ClearLine()
        {
            line.positionCount = 0;
        }
    }
}
