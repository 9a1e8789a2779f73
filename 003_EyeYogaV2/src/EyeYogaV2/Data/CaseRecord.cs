using System;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    public class CaseRecord
    {
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime updateTime;
        /// <summary>
        /// 编号
        /// </summary>
        public int paperCaseId;
        /// <summary>
        /// 训练方式
        /// 1右眼单眼训练
        /// 2左眼单眼训练
        /// 3交替训练
        /// </summary>
        public string trainWay;
        /// <summary>
        /// 训练部位
        /// 1全疗程
        /// 2半疗程
        /// </summary>
        public string trainPosition;
        /// <summary>
        /// 诊断意见
        /// </summary>
        public string diagnosis;

        /// <summary>
        /// 左眼视力
        /// </summary>
        public float leftNv;
        /// <summary>
        /// 左眼先锋
        /// </summary>
        public float leftCv;
        /// <summary>
        /// 左眼球镜
        /// </summary>
        public float leftDs;
        /// <summary>
        /// 左眼柱镜
        /// </summary>
        public float leftDc;
        /// <summary>
        /// 左眼轴向
        /// </summary>
        public float leftAxis;
        /// <summary>
        /// 左眼屈光类型
        /// emmetropic正视 hyperopia远视 myopia近视 astigmatism散光
        /// </summary>
        public string leftRefractionType;
        /// <summary>
        /// 左眼对比敏感度
        /// </summary>
        public float leftCSF;
        /// <summary>
        /// VEP左眼频率
        /// </summary>
        public float leftFrequency;
        /// <summary>
        /// VEP左眼N1
        /// </summary>
        public float leftN1;
        /// <summary>
        /// VEP左眼N2
        /// </summary>
        public float leftN2;
        /// <summary>
        ///  VEP左眼P100
        /// </summary>
        public float leftP100;
        /// <summary>
        /// VEP左眼vv
        /// </summary>
        public float leftVv;
        /// <summary>
        /// 右眼视力
        /// </summary>
        public float rightNv;
        /// <summary>
        /// 右眼先锋
        /// </summary>
        public float rightCv;
        /// <summary>
        /// 右眼球镜
        /// </summary>
        public float rightDs;
        /// <summary>
        /// 右眼柱镜
        /// </summary>
        public float rightDc;
        /// <summary>
        /// 右眼轴向
        /// </summary>
        public float rightAxis;
        /// <summary>
        /// 右眼屈光类型
        /// emmetropic正视 hyperopia远视 myopia近视 astigmatism散光
        /// </summary>
        public string rightRefractionType;
        /// <summary>
        /// 右眼对比敏感度
        /// </summary>
        public float rightCSF;
        /// <summary>
        /// VEP右眼频率
        /// </summary>
        public float rightFrequency;
        /// <summary>
        /// VEP右眼N1
        /// </summary>
        public float rightN1;
        /// <summary>
        /// VEP右眼N2
        /// </summary>
        public float rightN2;
        /// <summary>
        /// VEP右眼P100
        /// </summary>
        public float rightP100;
        /// <summary>
        /// VEP右眼vv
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
