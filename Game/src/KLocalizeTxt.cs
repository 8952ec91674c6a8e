/*
 * One localization row: a message ID with its English and Chinese text, filled by
 * KLocalizeManager.
 */
using System;

[Serializable()]
public class KLocalizeTxt {

    public string   m_msgID;
    public string   m_en;
    public string   m_chn;
}
