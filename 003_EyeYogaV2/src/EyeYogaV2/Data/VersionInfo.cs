/*
 * Describes a software release and supplies a four-part Version type. Version can be parsed from
 * and printed as dotted text and compared part by part. Comparison runs major, minor, revision,
 * then build, and the operators all delegate to CompareTo.
 */
using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 版本信息
    /// </summary>
    public class VersionInfo
    {

        /// <summary>
        /// ID
        /// </summary>
        public int id;
        /// <summary>
        /// 软件版本
        /// </summary>
        public Version version = new Version();
        /// <summary>
        /// 更新描述
        /// </summary>
        public string updateContent;
        /// <summary>
        /// 更新功能
        /// </summary>
        public string freatures;
        /// <summary>
        ///  更新时间
        /// </summary>
        public string updateTime;
        /// <summary>
        /// 安装包文件包下载URL
        /// </summary>
        public string setupUrl;
        /// <summary>
        /// 安装包版本
        /// </summary>
        public Version setupVersion;
    }


    [Serializable]

    public class Version : IComparable
    {
        /// <summary>
        /// The four parts, listed in comparison priority from first to last.
        /// </summary>
        public int majorVersion;
        public int minorVersion;
        public int revisionVersion;
        public int buildVersion;
        public int CompareTo(object obj)
        {
            var tager = (Version)obj;
            if (this.majorVersion > tager.majorVersion)
            {
                return 1;
            }
            if (this.majorVersion == tager.majorVersion)
            {
                if (this.minorVersion > tager.minorVersion)
                {
                    return 1;
                }
                if (this.minorVersion == tager.minorVersion)
                {
                    if (this.revisionVersion > tager.revisionVersion)
                    {
                        return 1;
                    }
                    if (this.revisionVersion == tager.revisionVersion)
                    {
                        if (this.buildVersion > tager.buildVersion)
                        {
                            return 1;
                        }
                        else
                        {
                            if (this.buildVersion == tager.buildVersion)
                            {
                                return 0;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// No null check here, unlike ==, so a null left operand throws.
        /// </summary>
        public static bool operator >(Version a, Version b)
        {
            return a.CompareTo(b) > 0;
        }
        /// <summary>
        /// Two nulls are equal and one null is unequal. Otherwise the result comes from CompareTo.
        /// </summary>
        public static bool operator ==(Version a, Version b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.CompareTo(b) == 0;
        }
        public static bool operator !=(Version a, Version b)
        {
            return !(a == b);
        }
        public static bool operator <(Version a, Version b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// Produces the same dotted form Parse reads, for example 2.0.1.15.
        /// </summary>
        public override string ToString()
        {
            return majorVersion + "." + minorVersion + "." + revisionVersion + "." + buildVersion;
        }

        /// <summary>
        /// Needs exactly four dot-separated parts, so "1.0.2" returns null. A non-numeric part such
        /// as "1.a.0.0" makes int.Parse throw, and a null str throws on Split.
        /// </summary>
        public static Version Parse(string str)
        {
            var strs = str.Split('.');
            if(strs.Length == 4)
            {
                Version version = new Version();
                version.majorVersion = int.Parse(strs[0]);
                version.minorVersion = int.Parse(strs[1]);
                version.revisionVersion = int.Parse(strs[2]);
                version.buildVersion = int.Parse(strs[3]);
                return version;
            }
            return null;
        }
    }

    /// <summary>
    /// 资源
    /// </summary>
    public class UpdataFileInfo
    {
    }
}
