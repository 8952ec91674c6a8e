using System;
using System.Collections.Generic;


/// <summary>
/// 附件
/// </summary>
[System.Serializable]
public class KDBAttachment
{
    public int m_count = 0;			        // 数量
    /// <summary>
    /// KDBTask.GiveTaskAward also accepts "exp2". Matching is case-sensitive, and any other value
    /// gives nothing.
    /// </summary>
    public string m_attachmentType = string.Empty;  // gold/ore/ammo
    /// <summary>
    /// Only read when the type is "ammo".
    /// </summary>
    public string m_ammoName = string.Empty;    // 弹药名称
    public string m_desc = string.Empty;        // 说明文字
}

/// <summary>
/// 消息
/// </summary>
[System.Serializable]
public class KDBMsg
{
    /// <summary>
    /// Free-form category string, not an enum.
    /// </summary>
    public string m_msgType;                    // 系统/polled/诏书
    public string m_sender;                     // 发件人
    public string m_sendDate;                   // 发送日期
    public string m_message;                    // 消息内容
    public bool m_isRead;                       // 是否已经读过
    public List<KDBAttachment> m_dbAttachmentList = new List<KDBAttachment>(); // 消息附件
}



/// <summary>
/// 礼包
/// </summary>
[System.Serializable]
public class KDBGiftPack
{
    public string m_packID;                     // 礼包ID
    public string m_title;                      // 标题
    public string m_desc;                       // 描述
    public List<KDBAttachment> m_dbAttachmentList = new List<KDBAttachment>(); // 附件
}
