using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    [Serializable,Hotfix(HotfixFlag.Stateless)]
    public class CaseInfo
    {
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime;
        /// <summary>
        /// 纸质病历ID
        /// </summary>
        public int paperCaseId;
        /// <summary>
        /// 医生编号
        /// </summary>
        public int doctorId;
        /// <summary>
        /// 案例类型
        /// cheshi测试
        /// fensoutuiliyansheng分水推拉延升
        /// shenshuizhiqushisheng深水直取视盛
        /// ganshefuxun干涉复训
        /// xieshuifuxun斜竖复训
        /// </summary>
        public string category;
        /// <summary>
        /// 案例状态
        /// activited已激活 未激活则为 draft
        /// </summary>
        public int status;
        /// <summary>
        /// 训练方式
        /// 1右眼单眼训练
        /// 2左眼单眼训练
        /// 3交替训练
        /// </summary>
        public string trainWay;
        /// <summary>
        /// 疗程
        /// 1全疗程
        /// 2半疗程
        /// </summary>
        public string trainPosition;
        /// <summary>
        /// 诊断意见
        /// </summary>
        public string diagnosis;
        /// <summary>
        /// 视力左眼
        /// </summary>
        public float leftNv;
        /// <summary>
        /// 视力左眼先锋
        /// </summary>
        public float leftCv;
        /// <summary>
        /// 球镜左眼
        /// </summary>
        public float leftDs;
        /// <summary>
        /// 柱镜左眼
        /// </summary>
        public float leftDc;
        /// <summary>
        /// 轴位左眼
        /// </summary>
        public float leftAxis;
        /// <summary>
        /// 屈光类型左眼 
        /// emmetropic正视 hyperopia远视 myopia近视 astigmatism散光
        /// </summary>
        public string leftRefractionType;
        /// <summary>
        /// 视力右眼 
        /// </summary>
        public float rightNv;
        /// <summary>
        /// 视力右眼先锋
        /// </summary>
        public float rightCv;
        /// <summary>
        /// 球镜右眼
        /// </summary>
        public float rightDs;
        /// <summary>
        /// 柱镜右眼
        /// </summary>
        public float rightDc;
        /// <summary>
        /// 轴位右眼
        /// </summary>
        public float rightAxis;
        /// <summary>
        /// 屈光类型右眼
        /// </summary>
        public string rightRefractionType;
        /// <summary>
        /// 左眼对比敏感度
        /// </summary>
        public float leftCSF;
        /// <summary>
        /// 右眼对比敏感度
        /// </summary>
        public float rightCSF;
        /// <summary>
        /// VEP左眼视力-频率
        /// </summary>
        public float leftFrequency;
        /// <summary>
        /// VEP左眼视力-N1
        /// </summary>
        public float leftN1;
        /// <summary>
        /// VEP左眼视力-N2
        /// </summary>
        public float leftN2;
        /// <summary>
        /// VEP左眼视力-P100
        /// </summary>
        public float leftP100;
        /// <summary>
        /// VEP右眼视力担任-频率
        /// </summary>
        public float rightFrequency;
        /// <summary>
        /// VEP右眼视力担任-N1
        /// </summary>
        public float rightN1;
        /// <summary>
        /// VEP右眼视力担任-N2
        /// </summary>
        public float rightN2;
        /// <summary>
        /// VEP右眼视力担任-P100
        /// </summary>
        public float rightP100;
        /// <summary>
        /// VEP-VEP_left-左眼视力
        /// </summary>
        public float leftVv;
        /// <summary>
        /// VEP-VEP_right-右眼视力
        /// </summary>
        public float rightVv;
        /// <summary>
        /// 粗测值 normal正常 strabismus斜视 amblyopia弱视 amblyopiaAndStrabismus弱视B斜视
        /// </summary>
        public string worthLight;
        /// <summary>
        /// 优势眼 left左眼 right右眼
        /// </summary>
        public string domiEye;

        /// <summary>
        /// 融合功能
        /// </summary>
        public string fusion;
        /// <summary>
        /// 线分离
        /// </summary>
        public float lineDive;
        /// <summary>
        /// 线聚合
        /// </summary>
        public float lineConv;
        /// <summary>
        /// 点分离
        /// </summary>
        public float dotDive;
        /// <summary>
        /// 点聚合
        /// </summary>
        public float dotConv;

        /// <summary>
        /// FD 动静图
        /// </summary>
        public float lineStereo;
        /// <summary>
        /// FD 大静图
        /// </summary>
        public float statStereo;
        /// <summary>
        /// FD Titmus图
        /// </summary>
        public float titmus;

        /// <summary>
        /// 病史
        /// </summary>
        public string case_history;
    }

}
