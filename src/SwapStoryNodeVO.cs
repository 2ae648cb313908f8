/*
 * Carries a story node id and an expiry time through an encrypted share string. ToText encrypts
 * only the id. CreateFromText decrypts, reads id and expiry from '&'-separated text or else uses
 * the whole text as id with the current time as expiry, and returns null on any exception.
 */
using UnityEngine;
using System;

public class SwapStoryNodeVO
{
    public string m_storyNodeId;
    public DateTime m_expireTime;

    protected bool m_isOldVersion = false;

    public string ToText()
    {
        return EncryptTool.Encryptor(m_storyNodeId);
    }

    public static SwapStoryNodeVO CreateFromText(string text)
    {
        SwapStoryNodeVO swapNodeVo = null;
        try
        {
            string nodeText = EncryptTool.Decryptor(text);
            swapNodeVo = new SwapStoryNodeVO();
            if (nodeText.Contains("&"))
            {
                string[] infos = nodeText.Split('&');
                swapNodeVo.m_storyNodeId = infos[0];
                // The second part must parse as a tick count; a missing or non-numeric part throws
                // and yields null.
                swapNodeVo.m_expireTime = new DateTime(long.Parse(infos[1]));
            }
            else
            {
                swapNodeVo.m_storyNodeId = nodeText;
                swapNodeVo.m_expireTime = DateTime.Now;
            }
        }
        catch (Exception)
        {
            return null;
        }

        return swapNodeVo;
    }
}
