//城市数据管理功能

using EyeYogaV2.Tool.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaceName
{

    /// <summary>
    /// Parsed table keyed by comma-joined code paths: "0" maps province code to name,
    /// "0,&lt;province&gt;" maps that province's cities, and "0,&lt;province&gt;,&lt;city&gt;" maps
    /// its districts.
    /// </summary>
    public static Hashtable Region = new Hashtable();
    /// <summary>
    /// Maps province code to name and is filled from Region["0"]; the Get methods search it by
    /// value to recover a code.
    /// </summary>
    public static Dictionary<string, string> ProvinceList = new Dictionary<string, string>();

    /// <summary>
    /// Must run before the Get methods, which otherwise hit missing keys, log, and return null. A
    /// second call re-adds the same keys, so Dictionary.Add throws and is logged, and ProvinceList
    /// keeps its first entries.
    /// </summary>
    public static void LoadJsonFile()
    {
        try
        {
            TextAsset obj = Resources.Load("省市区配置表") as TextAsset;
            // A missing resource returns quietly and leaves both tables unchanged.
            if (obj == null)
                return;
            Region = obj.text.ToHashtble();
            Hashtable a = Region["0"] as Hashtable;
            foreach (string item in a.Keys)
            {
                ProvinceList.Add(item, a[item].ToString());
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public static List<string> GetProvinceArray()
    {
        try
        {
            // Names are returned in this fixed order, not the table's. A code absent from
            // ProvinceList throws KeyNotFoundException, which is logged, and the whole result is
            // then null.
            List<string> provinceData = new List<string>();
            provinceData.Add("210000");
            provinceData.Add("110000");
            provinceData.Add("310000");
            provinceData.Add("120000");
            provinceData.Add("500000");
            provinceData.Add("350000");
            provinceData.Add("440000");
            provinceData.Add("450000");
            provinceData.Add("520000");
            provinceData.Add("620000");
            provinceData.Add("410000");
            provinceData.Add("420000");
            provinceData.Add("430000");
            provinceData.Add("230000");
            provinceData.Add("130000");
            provinceData.Add("460000");
            provinceData.Add("340000");
            provinceData.Add("220000");
            provinceData.Add("320000");
            provinceData.Add("360000");
            provinceData.Add("150000");
            provinceData.Add("640000");
            provinceData.Add("630000");
            provinceData.Add("140000");
            provinceData.Add("610000");
            provinceData.Add("370000");
            provinceData.Add("510000");
            provinceData.Add("530000");
            provinceData.Add("330000");
            provinceData.Add("650000");
            provinceData.Add("540000");
            provinceData.Add("810000");
            provinceData.Add("820000");
            provinceData.Add("710000");
            provinceData.Add("990000");

            List<string> pName = new List<string>();
            foreach (string item in provinceData)
            {
                pName.Add(ProvinceList[item]);
            }

            return pName;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
        return null;
    }

    public static List<string> GetCityList(string name)
    {
        try
        {
            string _id = "";
            // Reverse lookup by name, where the last match wins. With no match _id stays empty,
            // the key becomes "0,", and a missing entry ends in a logged NullReferenceException
            // and null.
            foreach (KeyValuePair<string, string> p in ProvinceList)
            {
                if (p.Value.Equals(name))
                {
                    _id = p.Key;
                }
            }
            // For example, a match under code "440000" gives the key "0,440000".
            _id = "0," + _id;
            Hashtable a = Region[_id] as Hashtable;

            List<string> citys = new List<string>();
            // Only names are returned, in Hashtable enumeration order, which is unsorted.
            foreach (string item in a.Values)
            {
                citys.Add(item);
            }
            return citys;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

        return null;
    }

    /// <summary>
    /// Resolves the province code as GetCityList does, finds the city code by name among that
    /// province's entries, then reads district names under "0,&lt;province&gt;,&lt;city&gt;".
    /// </summary>
    public static List<string> Getdistrict(string Province, string City)
    {
        try
        {
            string _id = "";
            foreach (KeyValuePair<string, string> p in PlaceName.ProvinceList)
            {
                if (p.Value.Equals(Province))
                {
                    _id = p.Key;
                }

            }
            _id = "0," + _id;
            Hashtable a = Region[_id] as Hashtable;
            List<string> key = new List<string>();
            List<string> values = new List<string>();
            Dictionary<string, string> cityDic = new Dictionary<string, string>();

            foreach (string item in a.Values)
            {
                values.Add(item);
            }

            foreach (string item in a.Keys)
            {
                key.Add(item);
            }

            // Keys and Values of one unmodified Hashtable enumerate in matching order, so pairing
            // them by index rebuilds the code-to-name pairs.
            for (int i = 0; i < key.Count; i++)
            {
                cityDic.Add(key[i], values[i]);
            }

            foreach (KeyValuePair<string, string> p in cityDic)
            {
                // Each matching city appends a segment. An unknown city leaves the key at province
                // level, so the method returns city names instead of districts.
                if (p.Value == City)
                {
                    _id = _id + "," + p.Key;
                }
            }
            Hashtable s = Region[_id] as Hashtable;
            List<string> districtList = new List<string>();
            foreach (string item in s.Values)
            {
                districtList.Add(item);
            }
            return districtList;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

        return null;
    }

}
