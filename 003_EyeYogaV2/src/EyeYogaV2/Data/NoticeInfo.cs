using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 公告
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class NoticeInfo
    {
        /// <summary>
        ///发布id
        /// </summary>
        public int id;

        /// <summary>
        /// 发布标题
        /// </summary>
        public string title;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string titleImgurl;
        /// <summary>
        /// 内容地址
        /// </summary>
        public string contenturl;
        /// <summary>
        ///发布类别
        ///"software":软件升级
        ///"news": 资讯
        ///"content":内容
        /// </summary>
        public NoticeType noticeType;
    }
}
