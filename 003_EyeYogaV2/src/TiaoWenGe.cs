/*
 * Cycles the RawImage through mat_group every 15 seconds with a random _Type. Each frame it passes
 * ShaderValue and the stored E value into the current material and shows E as text.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TiaoWenGe : MonoBehaviour {
	public Material[] mat_group;
	int k = 0;

	public float ShaderValue;
	TreatManager.AdjuectData checkData;
	public Text tex;
	void Awake()
	{
		checkData = TreatManager.AdjustSetting("visualchack");
	}
	// Use this for initialization
	void Start () {
		StartCoroutine(ChangeMat());
	}

	void Update()
	{
		// With no adjustment data, ?. yields null and the text shows only the label.
		tex.text = "E值是" + checkData?.E.ToString();
		GetComponent<RawImage>().material.SetFloat("_I", ShaderValue);
		if (checkData != null)
		{
			GetComponent<RawImage>().material.SetFloat("_E", checkData.E);
		}
	}

	public IEnumerator ChangeMat()
	{
		// At the end of the array k is only reset, with no new material assigned, so the last
		// material stays 15 seconds longer. For example, three materials show 0, 1, 2, unchanged,
		// then 0.
		if (k >= mat_group.Length)
		{
			k = 0;
		}
		else
		{
			this.gameObject.GetComponent<RawImage>().material = mat_group[k];
			k++;
			int l = UnityEngine.Random.Range(0, 2);
			GetComponent<RawImage>().material.SetFloat("_Type", l);
		}
		yield return new WaitForSeconds(15f);
		// Each run starts the next one instead of looping, so the cycle continues as long as this
		// component runs.
		StartCoroutine(ChangeMat());
	}
}
