/*
 * Draws one wavy line from pointUp to pointDown with a LineRenderer. DrawLine builds control
 * points evenly spaced between the two markers, with random horizontal jitter on the inner ones.
 * Each Update then re-pins the last control point 0.3 above pointDown and redraws a Catmull-Rom
 * curve through all the points. Because of that, moving pointDown after DrawLine, as the game
 * manager does, bends the line's end to follow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConnectionCharacterLine : MonoBehaviour
{
    [SerializeField]
    public LineRenderer lineRenderer;

    [SerializeField]
    public GameObject pointUp;
    [SerializeField]
    public GameObject pointDown;

    public List<Vector3> controlPoints;

    public int numSegments = 2;

    /// <summary>
    /// Update draws nothing until DrawLine has built controlPoints and set this flag.
    /// </summary>
    private bool _draw;

    private Vector3 pointDownVec;

    public void DrawLine(int numSegments)
    {
        _draw = true;
        this.numSegments = numSegments;
        GenerateCurve();
    }
    void Update()
    {
        if (_draw)
        {
            pointDownVec = new Vector3(pointDown.transform.position.x, pointDown.transform.position.y + 0.3f, pointDown.transform.position.z);
            controlPoints[controlPoints.Count-1] = pointDownVec;
            DrawBezierCurve(controlPoints);
        }
    }
    void GenerateCurve()
    {
        float randomRange = 1f;

        Vector3[] vector3s = new Vector3[numSegments + 1];

        // 第一个点和最后一个点固定
        vector3s[0] = pointUp.transform.position;
        // The end point sits 0.3 above the end marker, as in Update, which keeps it tracking later.
        pointDownVec = new Vector3(pointDown.transform.position.x, pointDown.transform.position.y + 0.3f, pointDown.transform.position.z);
        vector3s[numSegments] = pointDownVec;

        for (int i = 1; i < numSegments; i++)
        {
            // 根据分段数计算均匀分布的位置
            float t = i / (float)numSegments;

            Vector3 nextPosition = Vector3.Lerp(pointUp.transform.position, pointDownVec, t);

            // 添加随机扰动（水平方向为主）
            if (i < numSegments - 1)
            {
                // Only inner points before the second-to-last get jitter of up to randomRange in
                // x. With 3 segments, point 1 is jittered and point 2 stays on the straight line.
                nextPosition.x += Random.insideUnitSphere.x * randomRange;
            }

            vector3s[i] = nextPosition;
        }
        controlPoints = vector3s.ToList();
    }
    void DrawBezierCurve(List<Vector3> positions)
    {
        if (positions.Count < 2)
        {
            return;
        }

        int curveResolution = 20; // 插值点的数量，控制曲线的平滑度

        // Vertex count is (points − 1) × 20; for example, 4 control points give 60 vertices.
        lineRenderer.positionCount = 0;
        // 设置 LineRenderer 的顶点数量
        lineRenderer.positionCount = (positions.Count - 1) * curveResolution;

        // 遍历每段曲线并生成插值点
        for (int i = 0; i < positions.Count - 1; i++)
        {
            // At the first and last segments the missing outer neighbour is replaced by the
            // endpoint itself, so the curve still runs from the first control point through every
            // segment.
            Vector3 p0 = (i == 0) ? positions[0] : positions[i - 1]; // 起点（第一段为两个指定点）
            Vector3 p1 = positions[i];
            Vector3 p2 = positions[i + 1];
            Vector3 p3 = (i == positions.Count - 2) ? positions[positions.Count - 1] : positions[i + 2]; // 终点

            for (int j = 0; j < curveResolution; j++)
            {
                // t runs from 0 to 19/20, so each segment stops short of its end point. The last
                // vertex is the last segment at t = 0.95, not the final control point itself.
                float t = (float)j / curveResolution; // 插值参数
                Vector3 curvePoint = GetPoint(p0, p1, p2, p3, t); // 计算曲线上的点
                // Every vertex gets z = 89, whatever the markers' depth.
                curvePoint.z = 89;
                // 设置到 LineRenderer 中
                lineRenderer.SetPosition(i * curveResolution + j, curvePoint);
            }
        }
    }

    // 计算 Catmull-Rom 样条曲线上的点
    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        // This is a uniform Catmull-Rom point between p1 and p2. Tracing the terms, t = 0 gives
        // exactly p1 and t = 1 gives exactly p2.
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
    }
}
