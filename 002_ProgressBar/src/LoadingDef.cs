using UnityEngine.UI;

//加载枚举
public class LoadingDef {

    //视频类型  NULL 都不是    URL URL路径形式   CLIP Clip类形式（推荐）
    public enum VIDEO_TYPE
    {
        /// <summary>
        /// With NULL, LoadingMgr neither stores nor finds video clips or URLs.
        /// </summary>
        NULL = 0x00,
        URL = 0x01,
        CLIP = 0x02
    }

    //类型  配置   图片    文本
    public const int TYPE_CONFIG = 0x01;
    /// <summary>
    /// These codes must stay distinct, since LoadingInfo and LoadingMgr branch on equality with
    /// each.
    /// </summary>
    public const int TYPE_IMG = 0x02;
    public const int TYPE_AUDIO = 0x03;
    public const int TYPE_VIDEO = 0x04;
    public const int TYPE_OBJ = 0x05;

}
