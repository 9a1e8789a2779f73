/*
 * Picks one of several built-in calibration texts for the running or requested device. getPmt
 * turns a ParameterList value into a model name: Auto uses the Unity-reported
 * SystemInfo.deviceModel, and any other value uses its enum name with underscores turned into
 * spaces. It then scans deviceNames and returns the caliDatas entry at the same index, so the two
 * arrays must stay parallel. It also records in the shared static find whether a named match
 * occurred, and it returns the last caliDatas entry when none does. This class only selects the
 * text and does not parse it.
 */
using static zentaRo.AutoStereo;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Networking;
using System.Runtime.InteropServices;
using System;

namespace Calibration
{
	/// <summary>
	/// Every member is static, so the find and parameter fields are shared by every caller rather
	/// than held per instance.
	/// </summary>
	internal static class DeviceCalibration
	{
		/// <summary>
		/// Never returns null or an empty string, because either a match or the fallback assigns an
		/// element of caliDatas, and every element is a non-empty constant. Example: Auto on a
		/// device reporting "Xiaomi 24091RPADC" matches index 4 and yields pmt_Xiaomi_24091RPADC.
		/// Auto on a device reporting any unlisted model yields pmt_Mi_7Pro_TypeA. Inside this
		/// method the argument named parameter shadows the static field of the same name.
		/// </summary>
		static public string getPmt(ParameterList parameter)
		{
			// Starts empty, but every path below overwrites it before the return.
			string s = "";
			// Reset first so a match from an earlier call cannot carry over; after the call, find
			// reports only this call's outcome.
			find = false;
			string modelName;
			// With Auto, the hardware model string must equal a deviceNames entry exactly,
			// including case and spacing. Otherwise Replace swaps every underscore for a space: a
			// member named Mi_7Pro_TypeA would become "Mi 7Pro TypeA" and match index 6. A name
			// that needs a literal underscore can therefore never match.
			if (parameter == ParameterList.Auto)
				modelName = SystemInfo.deviceModel;
			else
				modelName = parameter.ToString().Replace ("_", " ");

			// A linear scan with no early exit, so if a name were listed twice the later index
			// would win. String == compares ordinally, with no culture or case folding.
			for (int i = 0; i < deviceNames.Length; i++)
			{
				if(modelName == deviceNames[i])
				{
					// Takes the profile at the matching index, which relies on caliDatas being
					// ordered exactly like deviceNames.
					s = caliDatas[i];
					find = true;
				}
			}
			if(!find) //In case of the generic profiles
			{
				// Uses the final array element, which is pmt_Mi_7Pro_TypeA in the current
				// ordering. Appending a new profile at the end of both arrays would change the
				// text that unknown devices receive.
				s = caliDatas[caliDatas.Length - 1];
			}
			return s;
		}

		/// <summary>
		/// Outcome of the most recent getPmt call: true when a deviceNames entry matched, false
		/// when the fallback was used. The field is public and writable, so any code can overwrite
		/// it between calls.
		/// </summary>
		static public bool find = false;
		/// <summary>
		/// Defaults to Auto. getPmt does not read this field, because its own argument of the same
		/// name hides it.
		/// </summary>
		static public ParameterList parameter = ParameterList.Auto;
		/// <summary>
		/// Seven model strings, each paired by index with caliDatas. A name added here without a
		/// caliDatas entry at the same position would shift or break the pairing.
		/// </summary>
		static string[] deviceNames = new string[]{
			"Xiaomi 23043RP34G", "Xiaomi 23043RP34C", "Xiaomi 23046RP50C", "Xiaomi 2405CRPFDG", "Xiaomi 24091RPADC", "Alldocube Kuwan Pad Pro", "Mi 7Pro TypeA"
		};
		/// <summary>
		/// Same length and order as deviceNames. Its elements are compile-time constants, so it is
		/// fully built even though the constants are declared after it.
		/// </summary>
		static string[] caliDatas = new string[]{
			pmt_Xiaomi_23043RP34G, pmt_Xiaomi_23043RP34C, pmt_Xiaomi_23046RP50C, pmt_Xiaomi_2405CRPFDG, pmt_Xiaomi_24091RPADC, pmt_AlldocubeKuwanPadPro, pmt_Mi_7Pro_TypeA
		};
		/// <summary>
		/// Each profile is a single string of records separated by \n, and each record is a key
		/// followed by comma-separated values. This profile has twelve hvoList rows of nine values,
		/// whose first values run from 35 to 68 in steps of 3. After them come one pgdArray record
		/// of twelve values ending in a comma, five abwList triples, and the distX, d1, d2, a, b,
		/// w1 to w3, WebCamTexSize, isOled and gain records. Then come twelve lineHP, lineVP,
		/// lineOff groups, DeviceModel, and a final WanaPara record of name,value pairs with no
		/// newline after it.
		/// </summary>
		const string pmt_Xiaomi_23043RP34G =
					   "hvoList,35,3.058255,7.778282,2,0.4946741,0.2975971,10.1931,0\n" +
					   "hvoList,38,3.058255,7.77668,1.8,0.4942576,0.3158494,10.98079,0\n" +
					   "hvoList,41,3.057875,7.775377,1.7,0.4940372,0.3318882,11.84382,0\n" +
					   "hvoList,44,3.057525,7.774576,1.8,0.4940882,0.3457973,12.732,0\n" +
					   "hvoList,47,3.057145,7.773676,1.7,0.4939487,0.3576064,13.58635,0\n" +
					   "hvoList,50,3.056785,7.772576,1.7,0.4939646,0.3681015,14.3755,0\n" +
					   "hvoList,53,3.056406,7.772377,1.7,0.4937426,0.3775194,15.31143,0\n" +
					   "hvoList,56,3.056396,7.771577,1.6,0.4937627,0.3859691,16.12955,0\n" +
					   "hvoList,59,3.056026,7.770977,1.6,0.493716,0.3936505,17.103,0\n" +
					   "hvoList,62,3.056025,7.769977,1.7,0.4937027,0.4005497,17.91026,0\n" +
					   "hvoList,65,3.055654,7.770679,1.7,0.4935795,0.407037,18.79422,0\n" +
					   "hvoList,68,3.055654,7.769978,1.7,0.4935488,0.4127578,19.65488,0\n" +
					   "pgdArray,0,0.333,0,0,0,-0.3333,0,0.3333,0,0,0,-0.3333,\n" +
					   "abwList,0.4940823,0.3576752,0\n" +
					   "abwList,0.3551477,0.3488666,2.4\n" +
					   "abwList,0.6315929,0.3552459,-2.4\n" +
					   "abwList,0.4954986,0.1130169,-0.8999999\n" +
					   "abwList,0.4925172,0.5920627,0.9\n" +
					   "distX, 68, 0.05090097\n" +
					   "d1,3.469113\n" +
					   "d2,-0.1362789\n" +
					   "a,-17.44745\n" +
					   "b,3.648446\n" +
					   "w1,-0.0002530892\n" +
					   "w2,0.03888481\n" +
					   "w3,-8.585752\n" +
					   "WebCamTexSize,1280,720\n" +
					   "isOled,0\n" +
					   "gain,1,1,1\n" +
					   "lineHP,0,3.058255\n" +
					   "lineVP,-0.0005338987,7.796968\n" +
					   "lineOff,-0.06666669,4.333334\n" +
					   "lineHP,-0.0001266797,3.063069\n" +
					   "lineVP,-0.0004342397,7.793181\n" +
					   "lineOff,-0.03333334,3.066667\n" +
					   "lineHP,-0.0001166662,3.062658\n" +
					   "lineVP,-0.0002670288,7.786325\n" +
					   "lineOff,0.03333338,0.3333313\n" +
					   "lineHP,-0.0001266003,3.063095\n" +
					   "lineVP,-0.0003000895,7.78778\n" +
					   "lineOff,-0.03333338,3.266669\n" +
					   "lineHP,-0.000120004,3.062785\n" +
					   "lineVP,-0.0003666878,7.79091\n" +
					   "lineOff,0,1.7\n" +
					   "lineHP,-0.0001263618,3.063103\n" +
					   "lineVP,-6.612142E-05,7.775882\n" +
					   "lineOff,3.973643E-08,1.699998\n" +
					   "lineHP,-3.33786E-06,3.056583\n" +
					   "lineVP,-0.0002668699,7.786521\n" +
					   "lineOff,-0.03333334,3.466667\n" +
					   "lineHP,-0.0001233419,3.063303\n" +
					   "lineVP,-0.0001999537,7.782774\n" +
					   "lineOff,0,1.6\n" +
					   "lineHP,-3.178914E-07,3.056045\n" +
					   "lineVP,-0.0003333092,7.790642\n" +
					   "lineOff,0.03333334,-0.3666673\n" +
					   "lineHP,-0.0001236598,3.063692\n" +
					   "lineVP,0.0002339681,7.755471\n" +
					   "lineOff,-3.973643E-08,1.700003\n" +
					   "lineHP,0,3.055654\n" +
					   "lineVP,-0.0002336502,7.785866\n" +
					   "lineOff,0,1.7\n" +
					   "DeviceModel,Xiaomi 23043RP34G\n" +
					   "WanaPara,blk_lv,0.001974255,white_lv,0.962494,gamma_comp,1.000076,r_comp_p,0.1042921,g_comp_p,0.1042921,b_comp_p,0.1042921,r_comp_n,0.03800451,g_comp_n,0.03800451,b_comp_n,0.03800451,nokoCoef,2.147957,nokoBias,0.4907687,nokoPow,1.222154,";

		/// <summary>
		/// Its text matches the 23043RP34G profile record for record, but it is a separate
		/// constant, so editing one does not change the other.
		/// </summary>
		const string pmt_Xiaomi_23043RP34C =
					   "hvoList,35,3.058255,7.778282,2,0.4946741,0.2975971,10.1931,0\n" +
					   "hvoList,38,3.058255,7.77668,1.8,0.4942576,0.3158494,10.98079,0\n" +
					   "hvoList,41,3.057875,7.775377,1.7,0.4940372,0.3318882,11.84382,0\n" +
					   "hvoList,44,3.057525,7.774576,1.8,0.4940882,0.3457973,12.732,0\n" +
					   "hvoList,47,3.057145,7.773676,1.7,0.4939487,0.3576064,13.58635,0\n" +
					   "hvoList,50,3.056785,7.772576,1.7,0.4939646,0.3681015,14.3755,0\n" +
					   "hvoList,53,3.056406,7.772377,1.7,0.4937426,0.3775194,15.31143,0\n" +
					   "hvoList,56,3.056396,7.771577,1.6,0.4937627,0.3859691,16.12955,0\n" +
					   "hvoList,59,3.056026,7.770977,1.6,0.493716,0.3936505,17.103,0\n" +
					   "hvoList,62,3.056025,7.769977,1.7,0.4937027,0.4005497,17.91026,0\n" +
					   "hvoList,65,3.055654,7.770679,1.7,0.4935795,0.407037,18.79422,0\n" +
					   "hvoList,68,3.055654,7.769978,1.7,0.4935488,0.4127578,19.65488,0\n" +
					   "pgdArray,0,0.333,0,0,0,-0.3333,0,0.3333,0,0,0,-0.3333,\n" +
					   "abwList,0.4940823,0.3576752,0\n" +
					   "abwList,0.3551477,0.3488666,2.4\n" +
					   "abwList,0.6315929,0.3552459,-2.4\n" +
					   "abwList,0.4954986,0.1130169,-0.8999999\n" +
					   "abwList,0.4925172,0.5920627,0.9\n" +
					   "distX, 68, 0.05090097\n" +
					   "d1,3.469113\n" +
					   "d2,-0.1362789\n" +
					   "a,-17.44745\n" +
					   "b,3.648446\n" +
					   "w1,-0.0002530892\n" +
					   "w2,0.03888481\n" +
					   "w3,-8.585752\n" +
					   "WebCamTexSize,1280,720\n" +
					   "isOled,0\n" +
					   "gain,1,1,1\n" +
					   "lineHP,0,3.058255\n" +
					   "lineVP,-0.0005338987,7.796968\n" +
					   "lineOff,-0.06666669,4.333334\n" +
					   "lineHP,-0.0001266797,3.063069\n" +
					   "lineVP,-0.0004342397,7.793181\n" +
					   "lineOff,-0.03333334,3.066667\n" +
					   "lineHP,-0.0001166662,3.062658\n" +
					   "lineVP,-0.0002670288,7.786325\n" +
					   "lineOff,0.03333338,0.3333313\n" +
					   "lineHP,-0.0001266003,3.063095\n" +
					   "lineVP,-0.0003000895,7.78778\n" +
					   "lineOff,-0.03333338,3.266669\n" +
					   "lineHP,-0.000120004,3.062785\n" +
					   "lineVP,-0.0003666878,7.79091\n" +
					   "lineOff,0,1.7\n" +
					   "lineHP,-0.0001263618,3.063103\n" +
					   "lineVP,-6.612142E-05,7.775882\n" +
					   "lineOff,3.973643E-08,1.699998\n" +
					   "lineHP,-3.33786E-06,3.056583\n" +
					   "lineVP,-0.0002668699,7.786521\n" +
					   "lineOff,-0.03333334,3.466667\n" +
					   "lineHP,-0.0001233419,3.063303\n" +
					   "lineVP,-0.0001999537,7.782774\n" +
					   "lineOff,0,1.6\n" +
					   "lineHP,-3.178914E-07,3.056045\n" +
					   "lineVP,-0.0003333092,7.790642\n" +
					   "lineOff,0.03333334,-0.3666673\n" +
					   "lineHP,-0.0001236598,3.063692\n" +
					   "lineVP,0.0002339681,7.755471\n" +
					   "lineOff,-3.973643E-08,1.700003\n" +
					   "lineHP,0,3.055654\n" +
					   "lineVP,-0.0002336502,7.785866\n" +
					   "lineOff,0,1.7\n" +
					   "DeviceModel,Xiaomi 23043RP34G\n" +
					   "WanaPara,blk_lv,0.001974255,white_lv,0.962494,gamma_comp,1.000076,r_comp_p,0.1042921,g_comp_p,0.1042921,b_comp_p,0.1042921,r_comp_n,0.03800451,g_comp_n,0.03800451,b_comp_n,0.03800451,nokoCoef,2.147957,nokoBias,0.4907687,nokoPow,1.222154,";

		/// <summary>
		/// Also identical in text to the 23043RP34G profile and also a separate constant, so each
		/// of the three must be edited on its own.
		/// </summary>
		const string pmt_Xiaomi_23046RP50C =
					   "hvoList,35,3.058255,7.778282,2,0.4946741,0.2975971,10.1931,0\n" +
					   "hvoList,38,3.058255,7.77668,1.8,0.4942576,0.3158494,10.98079,0\n" +
					   "hvoList,41,3.057875,7.775377,1.7,0.4940372,0.3318882,11.84382,0\n" +
					   "hvoList,44,3.057525,7.774576,1.8,0.4940882,0.3457973,12.732,0\n" +
					   "hvoList,47,3.057145,7.773676,1.7,0.4939487,0.3576064,13.58635,0\n" +
					   "hvoList,50,3.056785,7.772576,1.7,0.4939646,0.3681015,14.3755,0\n" +
					   "hvoList,53,3.056406,7.772377,1.7,0.4937426,0.3775194,15.31143,0\n" +
					   "hvoList,56,3.056396,7.771577,1.6,0.4937627,0.3859691,16.12955,0\n" +
					   "hvoList,59,3.056026,7.770977,1.6,0.493716,0.3936505,17.103,0\n" +
					   "hvoList,62,3.056025,7.769977,1.7,0.4937027,0.4005497,17.91026,0\n" +
					   "hvoList,65,3.055654,7.770679,1.7,0.4935795,0.407037,18.79422,0\n" +
					   "hvoList,68,3.055654,7.769978,1.7,0.4935488,0.4127578,19.65488,0\n" +
					   "pgdArray,0,0.333,0,0,0,-0.3333,0,0.3333,0,0,0,-0.3333,\n" +
					   "abwList,0.4940823,0.3576752,0\n" +
					   "abwList,0.3551477,0.3488666,2.4\n" +
					   "abwList,0.6315929,0.3552459,-2.4\n" +
					   "abwList,0.4954986,0.1130169,-0.8999999\n" +
					   "abwList,0.4925172,0.5920627,0.9\n" +
					   "distX, 68, 0.05090097\n" +
					   "d1,3.469113\n" +
					   "d2,-0.1362789\n" +
					   "a,-17.44745\n" +
					   "b,3.648446\n" +
					   "w1,-0.0002530892\n" +
					   "w2,0.03888481\n" +
					   "w3,-8.585752\n" +
					   "WebCamTexSize,1280,720\n" +
					   "isOled,0\n" +
					   "gain,1,1,1\n" +
					   "lineHP,0,3.058255\n" +
					   "lineVP,-0.0005338987,7.796968\n" +
					   "lineOff,-0.06666669,4.333334\n" +
					   "lineHP,-0.0001266797,3.063069\n" +
					   "lineVP,-0.0004342397,7.793181\n" +
					   "lineOff,-0.03333334,3.066667\n" +
					   "lineHP,-0.0001166662,3.062658\n" +
					   "lineVP,-0.0002670288,7.786325\n" +
					   "lineOff,0.03333338,0.3333313\n" +
					   "lineHP,-0.0001266003,3.063095\n" +
					   "lineVP,-0.0003000895,7.78778\n" +
					   "lineOff,-0.03333338,3.266669\n" +
					   "lineHP,-0.000120004,3.062785\n" +
					   "lineVP,-0.0003666878,7.79091\n" +
					   "lineOff,0,1.7\n" +
					   "lineHP,-0.0001263618,3.063103\n" +
					   "lineVP,-6.612142E-05,7.775882\n" +
					   "lineOff,3.973643E-08,1.699998\n" +
					   "lineHP,-3.33786E-06,3.056583\n" +
					   "lineVP,-0.0002668699,7.786521\n" +
					   "lineOff,-0.03333334,3.466667\n" +
					   "lineHP,-0.0001233419,3.063303\n" +
					   "lineVP,-0.0001999537,7.782774\n" +
					   "lineOff,0,1.6\n" +
					   "lineHP,-3.178914E-07,3.056045\n" +
					   "lineVP,-0.0003333092,7.790642\n" +
					   "lineOff,0.03333334,-0.3666673\n" +
					   "lineHP,-0.0001236598,3.063692\n" +
					   "lineVP,0.0002339681,7.755471\n" +
					   "lineOff,-3.973643E-08,1.700003\n" +
					   "lineHP,0,3.055654\n" +
					   "lineVP,-0.0002336502,7.785866\n" +
					   "lineOff,0,1.7\n" +
					   "DeviceModel,Xiaomi 23043RP34G\n" +
					   "WanaPara,blk_lv,0.001974255,white_lv,0.962494,gamma_comp,1.000076,r_comp_p,0.1042921,g_comp_p,0.1042921,b_comp_p,0.1042921,r_comp_n,0.03800451,g_comp_n,0.03800451,b_comp_n,0.03800451,nokoCoef,2.147957,nokoBias,0.4907687,nokoPow,1.222154,";

		/// <summary>
		/// Has ten hvoList rows whose first values run from 25 to 70 in steps of 5, but only nine
		/// lineHP, lineVP, lineOff groups. The number of groups therefore need not equal the number
		/// of hvoList rows. Like the first three profiles, it has no CamRotIdx or ScreenOrientation
		/// record.
		/// </summary>
		const string pmt_Xiaomi_2405CRPFDG =
					   "hvoList,25,2.410901,3.704581,0.9100001,0.4792981,0.4144376,7.297193,0\n" +
					   "hvoList,30,2.409999,3.702684,0.8,0.4808649,0.4303715,8.554844,0\n" +
					   "hvoList,35,2.409098,3.701985,0.5799997,0.4819008,0.4433424,9.947392,0\n" +
					   "hvoList,40,2.408897,3.700386,0.4099998,0.483028,0.4531649,11.4303,0\n" +
					   "hvoList,45,2.408197,3.699687,0.2999998,0.4839123,0.4607409,12.74435,0\n" +
					   "hvoList,50,2.407798,3.699087,0.2299998,0.4842137,0.4667945,14.17927,0\n" +
					   "hvoList,55,2.407598,3.698786,0.1599999,0.4845067,0.4713691,15.60411,0\n" +
					   "hvoList,60,2.407398,3.698488,0.1299999,0.4846669,0.4756083,17.00152,0\n" +
					   "hvoList,65,2.406796,3.697889,0.1599999,0.4851325,0.4791176,18.54115,0\n" +
					   "hvoList,70,2.406794,3.697489,0.0999999,0.4851394,0.4818361,19.87913,0\n" +
					   "pgdArray,0,-0.333,0,0,0,0.3333,0,-0.3333,0,0,0,0.3333,\n" +
					   "abwList,0.4838568,0.4607093,0\n" +
					   "abwList,0.3451075,0.4591862,1.88\n" +
					   "abwList,0.6214965,0.4584969,-1.88\n" +
					   "abwList,0.4839565,0.640613,1.279999\n" +
					   "abwList,0.4827492,0.2753913,-1.28\n" +
					   "distX, 0, 0\n" +
					   "d1,3.549612\n" +
					   "d2,-0.4833929\n" +
					   "a,-13.58651\n" +
					   "b,7.054022\n" +
					   "w1,-0.0001727865\n" +
					   "w2,0.02475342\n" +
					   "w3,-4.08773\n" +
					   "WebCamTexSize,640,480\n" +
					   "isOled,0\n" +
					   "gain,1,1,1\n" +
					   "lineHP,-0.0001803398,2.415409\n" +
					   "lineVP,-0.0003794193,3.714067\n" +
					   "lineOff,-0.02200001,1.460001\n" +
					   "lineHP,-0.0001801968,2.415405\n" +
					   "lineVP,-0.000139761,3.706877\n" +
					   "lineOff,-0.04400007,2.120002\n" +
					   "lineHP,-4.024506E-05,2.410507\n" +
					   "lineVP,-0.0003198624,3.71318\n" +
					   "lineOff,-0.03399997,1.769999\n" +
					   "lineHP,-0.0001399517,2.414495\n" +
					   "lineVP,-0.0001398087,3.705978\n" +
					   "lineOff,-0.022,1.29\n" +
					   "lineHP,-7.982254E-05,2.411789\n" +
					   "lineVP,-0.0001199245,3.705083\n" +
					   "lineOff,-0.014,0.9299998\n" +
					   "lineHP,-4.000664E-05,2.409798\n" +
					   "lineVP,-6.027222E-05,3.702101\n" +
					   "lineOff,-0.01399998,0.9299989\n" +
					   "lineHP,-4.000664E-05,2.409798\n" +
					   "lineVP,-5.955696E-05,3.702061\n" +
					   "lineOff,-0.005999997,0.4899997\n" +
					   "lineHP,-0.0001204014,2.414622\n" +
					   "lineVP,-0.0001198292,3.705678\n" +
					   "lineOff,0.006,-0.2300001\n" +
					   "lineHP,-4.291534E-07,2.406824\n" +
					   "lineVP,-7.996559E-05,3.703087\n" +
					   "lineOff,-0.012,0.9400001\n" +
					   "DeviceModel,Xiaomi 2405CRPFDC\n" +
					   "WanaPara,blk_lv,0.09687254,white_lv,1.130343,gamma_comp,1.172054,r_comp_p,0.1589925,g_comp_p,0.1589925,b_comp_p,0.1589925,r_comp_n,0.04440328,g_comp_n,0.04440328,b_comp_n,0.04440328,nokoCoef,0.9517232,nokoBias,0,nokoPow,0.4544,";

		/// <summary>
		/// Has seven hvoList rows (35 to 65 in steps of 5) and six line groups. pgdArray and gain
		/// are written with seven decimal places, and gain ends in a trailing comma, so the same
		/// records appear in two numeric spellings across profiles. It adds CamRotIdx and
		/// ScreenOrientation records that the earlier profiles lack.
		/// </summary>
		const string pmt_Xiaomi_24091RPADC =
					   "hvoList,35,3.046727,4.823588,1.54,0.4953125,0.3354167,9.142858,0\n" +
					   "hvoList,40,3.045829,4.822188,1.45,0.496875,0.3583333,10.32258,0\n" +
					   "hvoList,45,3.045331,4.821188,1.35,0.496875,0.3770833,11.42857,0\n" +
					   "hvoList,50,3.044833,4.820487,1.25,0.4960938,0.390625,12.54474,0\n" +
					   "hvoList,55,3.044535,4.819887,1.3,0.496875,0.4020833,13.91305,0\n" +
					   "hvoList,60,3.044237,4.819486,1.45,0.4960938,0.4125,15.60976,0\n" +
					   "hvoList,65,3.043938,4.819086,1.41,0.4953125,0.4197917,16.83175,0\n" +
					   "pgdArray,-0.3333000,0.0000000,0.0000000,0.0000000,0.3333000,0.0000000,-0.3333000,0.0000000,0.0000000,0.0000000,0.3333000,0.0000000,\n" +
					   "abwList,0.6640625,0.3708333,-2.8\n" +
					   "abwList,0.3289062,0.371875,2.8\n" +
					   "abwList,0.4960938,0.3770833,0\n" +
					   "abwList,0.4953125,0.1479167,-1.7\n" +
					   "abwList,0.4953125,0.5958334,1.7\n" +
					   "distX, 0, 0\n" +
					   "d1,3.856138\n" +
					   "d2,0.5349505\n" +
					   "a,-16.68466\n" +
					   "b,7.588909\n" +
					   "w1,-0.0003486402\n" +
					   "w2,0.05599879\n" +
					   "w3,-7.249858\n" +
					   "WebCamTexSize,640,480\n" +
					   "CamRotIdx,0\n" +
					   "isOled,0\n" +
					   "gain,1.0000000,1.0000000,1.0000000,\n" +
					   "lineHP,-0.0001796246,3.053014\n" +
					   "lineVP,-0.0002799988,4.833388\n" +
					   "lineOff,-0.01799998,2.169999\n" +
					   "lineHP,-9.961128E-05,3.049814\n" +
					   "lineVP,-0.0001999855,4.830187\n" +
					   "lineOff,-0.02000001,2.25\n" +
					   "lineHP,-9.95636E-05,3.049811\n" +
					   "lineVP,-0.0001401901,4.827497\n" +
					   "lineOff,-0.02000001,2.25\n" +
					   "lineHP,-5.960464E-05,3.047813\n" +
					   "lineVP,-0.0001200676,4.82649\n" +
					   "lineOff,0.00999999,0.7500005\n" +
					   "lineHP,-5.960464E-05,3.047813\n" +
					   "lineVP,-8.010864E-05,4.824293\n" +
					   "lineOff,0.03000002,-0.3500011\n" +
					   "lineHP,-5.979538E-05,3.047825\n" +
					   "lineVP,-8.001328E-05,4.824287\n" +
					   "lineOff,-0.008000016,1.930001\n" +
					   "ScreenOrientation,LandscapeLeft\n" +
					   "DeviceModel,Xiaomi 24091RPADC\n" +
					   "WanaPara,blk_lv,0,white_lv,1.031706,gamma_comp,1.05,r_comp_p,0.03918625,g_comp_p,0.03918625,b_comp_p,0.03918625,r_comp_n,0.01400171,g_comp_n,0.01400171,b_comp_n,0.01400171,nokoCoef,1.096296,nokoBias,0.5526695,nokoPow,1.244179,";

		/// <summary>
		/// Has five hvoList rows (30 to 70 in steps of 10) and four line groups, with distX set to
		/// 61, 0. Its eighth hvoList value lies between 900 and 1106, whereas the other profiles
		/// keep that value below 20.
		/// </summary>
		const string pmt_AlldocubeKuwanPadPro =
					   "hvoList,30,2.354815,3.930654,1.3,0.5430592,0.7270819,900.3,0\n" +
					   "hvoList,40,2.353504,3.928254,1,0.5425166,0.7168824,951.85,0\n" +
					   "hvoList,50,2.352423,3.926354,0.8,0.5401307,0.7055782,1003.3,0\n" +
					   "hvoList,60,2.351763,3.925254,0.7,0.5384613,0.6959445,1051.7,0\n" +
					   "hvoList,70,2.351333,3.924254,0.7,0.5375292,0.6875484,1105.8,0\n" +
					   "pgdArray,0,-0.333,0,0,0,0.3333,0,-0.3333,0,0,0,0.3333,\n" +
					   "abwList,0.5404875,0.7056988,0\n" +
					   "abwList,0.5083943,0.7063182,1.2\n" +
					   "abwList,0.5664823,0.7038372,-1.2\n" +
					   "abwList,0.5405129,0.7480024,-0.4000001\n" +
					   "abwList,0.5394663,0.6804634,-0.4000001\n" +
					   "distX, 61, 0\n" +
					   "d1,5.63346\n" +
					   "d2,-7.324628\n" +
					   "a,-10.49609\n" +
					   "b,4.897806\n" +
					   "w1,7E-06\n" +
					   "w2,0.001812\n" +
					   "w3,-2.955689\n" +
					   "WebCamTexSize,960,720\n" +
					   "CamRotIdx,0\n" +
					   "isOled,0\n" +
					   "gain,1,1,1\n" +
					   "lineHP,-0.0001311064,2.358748\n" +
					   "lineVP,-0.000240016,3.937855\n" +
					   "lineOff,-0.03,2.2\n" +
					   "lineHP,-0.000108099,2.357828\n" +
					   "lineVP,-0.0001899958,3.935854\n" +
					   "lineOff,-0.02,1.8\n" +
					   "lineHP,-6.599426E-05,2.355723\n" +
					   "lineVP,-0.0001099825,3.931853\n" +
					   "lineOff,-0.01,1.3\n" +
					   "lineHP,-4.301071E-05,2.354344\n" +
					   "lineVP,-0.0001000166,3.931255\n" +
					   "lineOff,0,0.7\n" +
					   "ScreenOrientation,LandscapeLeft\n" +
					   "DeviceModel,Alldocube Kuwan Pad Pro\n" +
					   "WanaPara,blk_lv,0.06830932,white_lv,1.027508,gamma_comp,1.05,r_comp_p,0.07673527,g_comp_p,0.07673527,b_comp_p,0.07673527,r_comp_n,0.03253824,g_comp_n,0.03253824,b_comp_n,0.03253824,nokoCoef,1.035042,nokoBias,0.2215737,nokoPow,1.255388,";

		/// <summary>
		/// The last element of caliDatas, so it is the profile getPmt returns for any unmatched
		/// model. It has nine hvoList rows and eight line groups. The second hvoList value and the
		/// second lineHP value are negative here, unlike every other profile.
		/// </summary>
		const string pmt_Mi_7Pro_TypeA =
					   "hvoList,26,-3.101377,4.632979,1.3,0.4936979,0.2811503,7.092481,0\n" +
					   "hvoList,30,-3.100476,4.631679,1.349999,0.4942438,0.3119279,8.185129,0\n" +
					   "hvoList,35,-3.099575,4.630177,1.299999,0.4952624,0.340407,9.414701,0\n" +
					   "hvoList,40,-3.098874,4.628876,1.179999,0.495009,0.3639811,10.79175,0\n" +
					   "hvoList,45,-3.098373,4.628075,1.139998,0.495114,0.3812251,12.1417,0\n" +
					   "hvoList,50,-3.097772,4.627475,1.129997,0.4955166,0.3952664,13.44253,0\n" +
					   "hvoList,55,-3.09747,4.626775,1.139996,0.495308,0.4065098,14.79597,0\n" +
					   "hvoList,60,-3.097169,4.626275,1.139996,0.4954948,0.4159932,16.1583,0\n" +
					   "hvoList,65,-3.096968,4.625575,1.149996,0.4952182,0.424643,17.3832,0\n" +
					   "pgdArray,-0.3333000,0.0000000,0.0000000,0.0000000,0.3333000,0.0000000,-0.3333000,0.0000000,0.0000000,0.0000000,0.3333000,0.0000000,\n" +
					   "abwList,0.4951475,0.3648184,0\n" +
					   "abwList,0.6623232,0.3566508,-2.739999\n" +
					   "abwList,0.3256783,0.3593072,2.74\n" +
					   "abwList,0.492932,0.1331789,1.929999\n" +
					   "abwList,0.4952826,0.5815333,-1.93\n" +
					   "distX, 0, 0\n" +
					   "d1,3.770469\n" +
					   "d2,-0.7234545\n" +
					   "a,-16.34433\n" +
					   "b,-8.519057\n" +
					   "w1,0.0007064216\n" +
					   "w2,-0.09471299\n" +
					   "w3,-8.513464\n" +
					   "WebCamTexSize,640,480\n" +
					   "CamRotIdx,0\n" +
					   "isOled,0\n" +
					   "gain,1.0000000,1.0000000,1.0000000,\n" +
					   "lineHP,0.0002253056,-3.107235\n" +
					   "lineVP,-0.0003249645,4.641428\n" +
					   "lineOff,0.01249975,0.9750065\n" +
					   "lineHP,0.0001801968,-3.105882\n" +
					   "lineVP,-0.0003004074,4.640691\n" +
					   "lineOff,-0.00999999,1.649999\n" +
					   "lineHP,0.0001401901,-3.104481\n" +
					   "lineVP,-0.0002602577,4.639286\n" +
					   "lineOff,-0.024,2.139999\n" +
					   "lineHP,0.0001001835,-3.102881\n" +
					   "lineVP,-0.0001601219,4.635281\n" +
					   "lineOff,-0.008000207,1.500007\n" +
					   "lineHP,0.0001202107,-3.103782\n" +
					   "lineVP,-0.0001199722,4.633474\n" +
					   "lineOff,-0.002000189,1.230006\n" +
					   "lineHP,6.041527E-05,-3.100793\n" +
					   "lineVP,-0.0001399994,4.634475\n" +
					   "lineOff,0.001999807,1.030007\n" +
					   "lineHP,6.017685E-05,-3.10078\n" +
					   "lineVP,-0.0001000404,4.632277\n" +
					   "lineOff,-2.384186E-08,1.139997\n" +
					   "lineHP,4.019737E-05,-3.099581\n" +
					   "lineVP,-0.0001399994,4.634675\n" +
					   "lineOff,0.002000022,1.019995\n" +
					   "ScreenOrientation,LandscapeLeft\n" +
					   "DeviceModel,Mi_7Pro_TypeA\n" +
					   "WanaPara,blk_lv,0,white_lv,1.000316,gamma_comp,1.004851,r_comp_p,0.03879227,g_comp_p,0.03879227,b_comp_p,0.03879227,r_comp_n,0.01545206,g_comp_n,0.01545206,b_comp_n,0.01545206,nokoCoef,1.099615,nokoBias,0.5569736,nokoPow,1.246851,";
	}
}
