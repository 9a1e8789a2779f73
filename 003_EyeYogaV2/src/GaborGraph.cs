/*
 * Draws each eye's recorded values as a line chart. Points keep their preset x and get a y from
 * their value, and lines cloned from proto_Line join neighbouring points. RanderGraph expects
 * rightEyeEVals and leftEyeEVals to be filled and no longer than the matching point lists. It
 * fills the axis labels from GaborCheck's scales and shows the graph, and btnCloseClick hides it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaborGraph : MonoBehaviour
{
    public GameObject proto_Point; //样板的 Point
    public GameObject proto_Line; //样板的 Line

    public GameObject container_left; //左眼
    public GameObject container_right; //右眼

    public GameObject graph;

    public List<GameObject> PointsLeft = new List<GameObject>();
    public List<GameObject> PointsRight = new List<GameObject>();

    private List<GameObject> LinesLeft = new List<GameObject>();
    private List<GameObject> LinesRight = new List<GameObject>();

    public List<float> rightEyeEVals; //右眼收集到的E值
    public List<float> rightEyeCPDValues; //右眼图线
    public List<float> leftEyeEVals; //左眼收集到的E值
    public List<float> leftEyeCPDValues; //左眼图线

    public Color LeftColor = Color.red; //左眼专属颜色
    public Color RightColor = Color.blue; //右眼专属颜色

    public List<Text> CSFScaleLeft = new List<Text>(); //y轴刻度文字
    public List<Text> CPDScaleLeft = new List<Text>(); //x轴刻度文字

    public List<Text> CSFScaleRight = new List<Text>(); //y轴刻度文字
    public Button buttonClose;

    public List<Text> CPDScaleRight = new List<Text>(); //x轴刻度文字

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>渲染图形</summary>
    public void RanderGraph()
    {
        // Each call appends one line per gap between points to the lists. The loops below position
        // lines from the start of those lists.
        for (int i = 0; i < PointsLeft.Count - 1; i++)
        {
            GameObject line = Instantiate(proto_Line, container_left.transform);
            LinesLeft.Add(line);
        }

        for (int i = 0; i < PointsRight.Count - 1; i++)
        {
            GameObject line = Instantiate(proto_Line, container_right.transform);
            LinesRight.Add(line);
        }

        RectTransform graphRect = graph.GetComponent<RectTransform>();
        for (int i = 0; i < this.rightEyeEVals.Count; i++)
        {
            GameObject point = PointsRight[i];
            // Maps a value from 0 to 250 onto a position from -200 to 25. A value of 250 gives y 0
            // and position 25, a value of 2 gives 223.2 and -198.2, and 0 gives -200.
            float y = (1f - this.rightEyeEVals[i] / 250) * 225;
            var vec = point.GetComponent<RectTransform>().anchoredPosition;
            point.GetComponent<RectTransform>().anchoredPosition = new Vector2(vec.x, 25 - y);

            point.SetActive(true);
        }

        for (int i = 1; i < this.rightEyeEVals.Count; i++)
        {
            GameObject line = LinesRight[i - 1];
            line.GetComponent<Image>().color = this.RightColor;
            RectTransform lineRect = line.GetComponent<RectTransform>();
            RectTransform leftPoint = PointsRight[i - 1].GetComponent<RectTransform>();
            RectTransform rightPoint = PointsRight[i].GetComponent<RectTransform>();

            // The line is centred halfway between the two points.
            lineRect.anchoredPosition = new Vector2(
                Mathf.Min(rightPoint.anchoredPosition.x, leftPoint.anchoredPosition.x) +
                Mathf.Abs(rightPoint.anchoredPosition.x - leftPoint.anchoredPosition.x) / 2f,
                Mathf.Min(rightPoint.anchoredPosition.y, leftPoint.anchoredPosition.y) +
                Mathf.Abs(rightPoint.anchoredPosition.y - leftPoint.anchoredPosition.y) / 2f
            );

            // Atan2 gives the direction from the earlier point to the later one. Adding 90 degrees
            // turns the line's height axis onto it, since the length is set as the height.
            float angle = Mathf.Atan2(rightPoint.anchoredPosition.y - leftPoint.anchoredPosition.y,
                rightPoint.anchoredPosition.x - leftPoint.anchoredPosition.x);
            float dist = Vector2.Distance(rightPoint.anchoredPosition, leftPoint.anchoredPosition);

            lineRect.localEulerAngles = new Vector3(0, 0, Mathf.Rad2Deg * angle + 90f);
            // The line is 2 wide and 14 shorter than the distance between centres, leaving 7
            // uncovered at each end near the points.
            lineRect.sizeDelta = new Vector2(2, dist - 14);

            line.SetActive(true);
        }

        // The left eye uses the same mapping and joining as the right, with LeftColor.
        for (int i = 0; i < this.leftEyeEVals.Count; i++)
        {
            GameObject point = PointsLeft[i];
            float y = (1f - this.leftEyeEVals[i] / 250) * 225;
            var vec = point.GetComponent<RectTransform>().anchoredPosition;
            point.GetComponent<RectTransform>().anchoredPosition = new Vector2(vec.x, 25 - y);
            point.SetActive(true);
        }

        for (int i = 1; i < this.leftEyeEVals.Count; i++)
        {
            GameObject line = LinesLeft[i - 1];
            line.GetComponent<Image>().color = this.LeftColor;
            RectTransform lineRect = line.GetComponent<RectTransform>();
            RectTransform leftPoint = PointsLeft[i - 1].GetComponent<RectTransform>();
            RectTransform rightPoint = PointsLeft[i].GetComponent<RectTransform>();

            lineRect.anchoredPosition = new Vector2(
                Mathf.Min(rightPoint.anchoredPosition.x, leftPoint.anchoredPosition.x) +
                Mathf.Abs(rightPoint.anchoredPosition.x - leftPoint.anchoredPosition.x) / 2f,
                Mathf.Min(rightPoint.anchoredPosition.y, leftPoint.anchoredPosition.y) +
                Mathf.Abs(rightPoint.anchoredPosition.y - leftPoint.anchoredPosition.y) / 2f
            );

            float angle = Mathf.Atan2(rightPoint.anchoredPosition.y - leftPoint.anchoredPosition.y,
                rightPoint.anchoredPosition.x - leftPoint.anchoredPosition.x);
            float dist = Vector2.Distance(rightPoint.anchoredPosition, leftPoint.anchoredPosition);

            lineRect.localEulerAngles = new Vector3(0, 0, Mathf.Rad2Deg * angle + 90f);
            lineRect.sizeDelta = new Vector2(2, dist - 14);

            line.SetActive(true);
        }

        // Label lists must be no longer than the scales, which have 7 CPD and 6 CSF entries. Each
        // right list must be at least as long as its left one.
        for (int i = 0; i < CPDScaleLeft.Count; i++)
        {
            CPDScaleLeft[i].text = GaborCheck.CPDScale[i].ToString();
            CPDScaleRight[i].text = GaborCheck.CPDScale[i].ToString();
        }

        for (int i = 0; i < CSFScaleLeft.Count; i++)
        {
            CSFScaleLeft[i].text = GaborCheck.CSFScale[i].ToString();
            CSFScaleRight[i].text = GaborCheck.CSFScale[i].ToString();
        }

        graph.SetActive(true);
    }

    public void btnCloseClick()
    {
        graph.SetActive(false);
    }
}
