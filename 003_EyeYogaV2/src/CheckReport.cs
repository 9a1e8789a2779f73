/*
 * Fills a check-report panel from the server each time the panel is enabled. OnEnable starts
 * BindData, which posts the user id and the time field to checkRecordReport. It parses
 * HTTPAPI.RESULT into CheckReportModel with Json.NET and copies each section into its Text fields
 * or the Gabor graph. A section the server leaves null blanks its fields or hides the graph, so a
 * partial report still renders. The nested classes mirror the JSON the response is parsed into.
 */
using EyeYogaV2.Data;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckReport : MonoBehaviour {
    /// <summary>
    /// Sent as loginTime and shown as the check time. It must be set before the panel is enabled,
    /// because BindData builds the request from it right away.
    /// </summary>
    public string time;
    
    public Text hospital;
    public Text skd_1;/// 疏密型
    public Text skd_2;
    public Text sdk_3;

    public Text zjyw_1;
    public Text zjyw_2;
    public Text zjyw_3;
    public Text zjyw_4;
    

    public Text fk_1;
    public Text fk_2;

    public Text fc_1;
    public Text fc_2;

    public Text v_1;
    public Text v_2;

    public Text estimate;
    public Text tss;

    public Text eyePosition;
    public Text dispersionDegree;
    public Text setDegree;
    public Text stereoDegree;
    public Text checkTime;

    /// <summary>
    /// Plots each eye's values against the shared standardList, and is hidden when the report has
    /// no vision result.
    /// </summary>
    public  GaborGraph graph;

    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
        // Binding on every enable means that reopening the panel fetches the report again.
        StartCoroutine(BindData());
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    public void OnPrintClick()
    {

    }

    public IEnumerator BindData()
    {
        // With id abc and time t1 the body is {"userId":"abc", "loginTime": "t1"}, built by string
        // formatting.
        string p = "{" + string.Format("\"userId\":\"{0}\", \"loginTime\": \"{1}\"", AccountInfo.id, time) + "}";
        // Waits for the POST to finish; the response body is then read from the static
        // HTTPAPI.RESULT, not from this call.
        yield return HTTPAPI.POST("checkRecordReport", p, null, true);

        CheckReportModel model = JsonConvert.DeserializeObject<CheckReportModel>(HTTPAPI.RESULT);
        
        hospital.text = model.hospital;
        if (model.visionResult == null)
        {
            graph.gameObject.SetActive(false);
        }
        else
        {
            graph.gameObject.SetActive(true);
            // Each array is copied into a new list, and both eyes use the same standardList as
            // their CPD values.
            graph.rightEyeEVals = new List<float>(model.visionResult.right);
            graph.leftEyeEVals = new List<float>(model.visionResult.left);
            graph.rightEyeCPDValues = new List<float>(model.visionResult.standardList);
            graph.leftEyeCPDValues = new List<float>(model.visionResult.standardList);
            graph.RanderGraph();
        }
        // Each section follows the same pattern: a missing section clears its fields, so text from
        // a previously shown report is not left on screen.
        if(model.simultaneousResult == null)
        {
            skd_1.text = string.Empty;
            skd_2.text = string.Empty;
            sdk_3.text = string.Empty;
            zjyw_1.text = string.Empty;
            zjyw_2.text = string.Empty;
            zjyw_3.text = string.Empty;
            zjyw_4.text = string.Empty;
        }
        else
        {
            skd_1.text = model.simultaneousResult.skd_1;
            skd_2.text = model.simultaneousResult.skd_2;
            // The skd_3 value goes into the field named sdk_3.
            sdk_3.text = model.simultaneousResult.skd_3;
            zjyw_1.text = model.simultaneousResult.zjyw_1;
            zjyw_2.text = model.simultaneousResult.zjyw_2;
            zjyw_3.text = model.simultaneousResult.zjyw_3;
            zjyw_4.text = model.simultaneousResult.zjyw_4;
        }
        if(model.fusionResult == null){
            fk_1.text = string.Empty;
            fk_2.text = string.Empty;
            fc_1.text = string.Empty;
            fc_2.text = string.Empty;
        }
        else
        {
            fk_1.text = model.fusionResult.fk_1;
            fk_2.text = model.fusionResult.fk_2;
            fc_1.text = model.fusionResult.fc_1;
            fc_2.text = model.fusionResult.fc_2;
        }
        if(model.stereoscopicResult == null)
        {
            v_1.text = string.Empty;
            v_2.text = string.Empty;
        }
        else
        {
            v_1.text = model.stereoscopicResult.v_1;
            v_2.text = model.stereoscopicResult.v_2;
        }
        
        estimate.text = model.estimate;
        // The null-conditional gives tss a null text when there is no simultaneous result, in line
        // with the cleared skd fields.
        tss.text = model.simultaneousResult?.skd_2;
        eyePosition.text = model.eyePosition;
        dispersionDegree.text = model.dispersionDegree;
        setDegree.text = model.setDegree;
        stereoDegree.text = model.stereoDegree;
        checkTime.text = time;
    }

    /// <summary>
    /// Deserialization target whose property names match the response's JSON keys; any section
    /// absent from the JSON stays null.
    /// </summary>
    public class CheckReportModel
    {
        public string stereoDegree { get; set; }
        public Stereoscopicresult stereoscopicResult { get; set; }
        public Simultaneousresult simultaneousResult { get; set; }
        public Visionresult visionResult { get; set; }
        public string estimate { get; set; }
        public string dispersionDegree { get; set; }
        public string eyePosition { get; set; }
        public string hospital { get; set; }
        public string setDegree { get; set; }
        public Fusionresult fusionResult { get; set; }
    }

    public  class Stereoscopicresult
    {
        public string v_2 { get; set; }
        public string v_1 { get; set; }
    }

    public class Simultaneousresult
    {
        public string skd_3 { get; set; }
        public string skd_1 { get; set; }
        public string skd_2 { get; set; }
        public string zjyw_2 { get; set; }
        public string zjyw_1 { get; set; }
        public string zjyw_4 { get; set; }
        public string zjyw_3 { get; set; }
    }

    public  class Visionresult
    {
        /// <summary>
        /// standardList is shared by both eyes, while left and right hold each eye's own values.
        /// </summary>
        public float[] standardList { get; set; }
        public float[] left { get; set; }
        public float[] right { get; set; }
    }

    public  class Fusionresult
    {
        public string fc_1 { get; set; }
        public string fk_2 { get; set; }
        public string fk_1 { get; set; }
        public string fc_2 { get; set; }
    }
}
