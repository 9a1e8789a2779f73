/*
 * Camera post-effect that redraws each rendered frame through one of eight pattern materials.
 * Awake loads the materials into a list shared by all instances. Start then works out the pattern
 * scale E from the stored check distance, the trained eye's adjustment value and the screen DPI.
 * The ChangeMat coroutine writes E, a random colour and type, and the colour intensity into the
 * current material, then moves to the next one every 15 seconds. OnRenderImage reads the same
 * index k to choose which material to blit with.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using static EyeYogaV2.Engine.TreatManager;

public class CameraBand : MonoBehaviour
{
	public static List<Material> materials;
	int k;
	float E = 50;
	bool isChange = true;
	AdjuectData checkData;
	void Awake()
	{
		// The static list is filled once and reused by later instances; the order of the Add calls
		// sets the cycling order, starting with the full-screen flash.
		if (materials == null || materials.Count == 0)
		{
			materials = new List<Material>();
			Material m1 = Resources.Load<Material>("Material/camera/Camera_CircleBand");
			Material m2 = Resources.Load<Material>("Material/camera/Camera_ColBand");
			Material m3 = Resources.Load<Material>("Material/camera/Camera_Diamond");
			Material m4 = Resources.Load<Material>("Material/camera/Camera_FullScreenFlash");
			Material m5 = Resources.Load<Material>("Material/camera/Camera_Grid");
			Material m6 = Resources.Load<Material>("Material/camera/Camera_RotateBand");
			Material m7 = Resources.Load<Material>("Material/camera/Camera_RowBand");
			Material m8 = Resources.Load<Material>("Material/camera/Camera_Square");
			materials.Add(m4);
			materials.Add(m5);
			materials.Add(m2);
			materials.Add(m7);
			materials.Add(m6);
			materials.Add(m1);
			materials.Add(m3);
			materials.Add(m8);

			// These values are written to the loaded material assets themselves, so every user of
			// them sees the change.
			m1.SetFloat("_Delta", 0.03f);
			m6.SetFloat("_Delta", 0.02f);
		}

		colors = new List<Color>();
		colors.Add(new Color(1f, 0.3411f, 0.3411f));
		colors.Add(new Color(0, 1, 0));
        colors.Add(new Color(1, 0, 1));

        checkData = EyeYogaV2.Engine.TreatManager.AdjustSetting("visualchack");
	}
	public List<Color> colors;
	void Start()
	{
		//初始化距离
		var val = Edata.GetData("CheckDistance", "2");
		int dist = 2;
		// When parsing fails, TryParse sets dist to 0, not 2, so bad stored text selects the 0.6
		// case.
		int.TryParse(val, out dist);
		switch (dist)
		{
			case 0: //6米
				VisualCheck.Instance.distance = 0.6f;
				break;
			case 1: //5米
				VisualCheck.Instance.distance = 0.5f;
				break;
			case 2: //4米
				VisualCheck.Instance.distance = 0.4f;
				break;

			case 3: //3米
				VisualCheck.Instance.distance = 0.3f;
				break;


			default:
				VisualCheck.Instance.distance = 0.4f;
				break;
		}
		string dName = "";
		var info = EyeYogaV2.Engine.TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
		// er is used only for the right-eye type, or for the first pass of the right-then-left
		// type while eyeCompletedStatus is 0; every other case uses el.
		if (info.trainEyeType == "双眼")
		{
			dName = checkData.el;
		}
		else if (info.trainEyeType == "右眼")
		{
			dName = checkData.er;
		}
		else if (info.trainEyeType == "左眼")
		{
			dName = checkData.el;
		}
		else if (info.trainEyeType == "右眼+左眼")
		{
			if (info.eyeCompletedStatus == 0)
			{
				dName = checkData.er;
			}
			else if (info.eyeCompletedStatus == 1)
			{
				dName = checkData.el;
			}
			else
			{
				dName = checkData.el;
			}
		}
		else
		{
			dName = checkData.el;
		}
		VisualCheck.Instance.RefreshList();
		VisualCheck.EyeValue val1 = null;
		foreach (var item in VisualCheck.Instance.eyeValues)
		{
			// The exact text match is tried first, then a numeric match, so "1.0" still matches
			// "1".
			if (item.value2 == dName)
			{
				val1 = item;
				break;
			}
			else
			{
				try
				{

					if (float.Parse(item.value2) == float.Parse(dName))
					{
						val1 = item;
						break;
					}
				}
				catch (System.Exception)
				{
					// One value that fails to parse ends the whole search, and the first entry is
					// used instead.
					break;
				}
			}
		}
		if (val1 == null)
		{
			val1 = VisualCheck.Instance.eyeValues[0];
		}
		// w_mm goes from millimetres to centimetres, then inches, then pixels: 20 mm at 96 dpi
		// gives 2 × 0.3937 × 96 ≈ 75.6 px, so E ≈ 15.1 × visionValue. Unity reports a DPI of 0
		// when it is unknown, which makes E 0.
		var per = val1.w_mm / 10f * 0.3937f * Screen.dpi;
		E = per / 5 * GameParam.visionValue;
		isChange = true;
		StartCoroutine(ChangeMat());

		AudioSource audioSource = Camera.main.GetComponent<AudioSource>();
		if (audioSource != null)
		{
			// float.Parse throws if the stored volume text is not a number.
			audioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
		}
	}

	/// <summary>
	/// Each material is configured just before it starts showing, and the 15-second wait comes
	/// before k advances.
	/// </summary>
	public IEnumerator ChangeMat()
	{
		while (true)
		{
			Debug.Log("k:" + k);
			var _type = Random.Range(0, 2);
			materials[k].SetColor("_Color1", colors[Random.Range(0, 2)]);
			materials[k].SetFloat("_Type", _type);
			materials[k].SetFloat("_E", E);
			materials[k].SetFloat("_BandAlpha", GameParam.colorIntensity);
			yield return new WaitForSeconds(15);

			// With eight materials, k goes from 7 back to 0.
			if (k + 1 == materials.Count)
			{
				k = 0;
			}
			else
			{
				k++;
			}
		}
	}
	void Update()
	{

    }

    private void OnDestroy()
    {
		isChange = false;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		// Runs after this camera renders, so the component has to sit on a camera to take effect.
		Graphics.Blit(source, destination, materials[k]);
	}
}
