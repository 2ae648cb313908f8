/*
 * Builds a doctor's layered avatar from a DoctorVO: three optional color layers, a tail, body-part
 * sprites and two ornaments, with every sprite taken from the shared ImageList and the tints
 * parsed from the VO's color strings. SetDir mirrors the whole figure horizontally. SetAvatar may
 * swap the body parts for a fixed costume set when a remote config switch is on.
 */
using System;
using UnityEngine;

public class Doctor : MutiSpriteItem
{
    public Animator m_animator;
    public SpriteRenderer m_lightColor;
    public SpriteRenderer m_darkColor;
    public SpriteRenderer m_whiteColor;
    public SpriteRenderer m_tailColor;
    public SpriteRenderer m_tailBgColor;
    public SpriteRenderer m_face;
    public SpriteRenderer m_body;
    public SpriteRenderer m_rArm;
    public SpriteRenderer m_lArm;
    public SpriteRenderer m_rLeg;
    public SpriteRenderer m_lLeg;
    public SpriteRenderer m_headOrnament;
    public SpriteRenderer m_bodyOrnament;
    public SpriteRenderer m_ear;

    public string m_doctorId = "";

    /// <summary>
    /// Only directions 1 and 3 change the scale: 1 restores the unmirrored figure and 3 flips it on
    /// x, while any other value keeps the current facing.
    /// </summary>
    public void SetDir(int dir)
    {
        if (dir == 1)
        {
            transform.localScale = Vector3.one;
        }
        else if (dir == 3)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public void SetAvatar(DoctorVO doctorVO)
    {
        // Stored before the try block, so the id is kept even if a later step throws.
        m_doctorId = doctorVO.m_id;
        try
        {
            // A layer turned off is hidden by zero alpha rather than by disabling its renderer; a
            // layer turned on is opaque white here and gets its real tint further down.
            m_lightColor.color = doctorVO.m_showLightLayer ? new Color(1f, 1f, 1f, 1) : new Color(1f, 1f, 1f, 0f);
            m_darkColor.color = doctorVO.m_showDarkLayer ? new Color(1f, 1f, 1f, 1) : new Color(1f, 1f, 1f, 0f);
            m_whiteColor.color = doctorVO.m_showWhiteLayer ? new Color(1f, 1f, 1f, 1) : new Color(1f, 1f, 1f, 0f);

            if (doctorVO.m_showDarkLayer)
            {
                m_darkColor.sprite = ImageList.Instance.GetImage(doctorVO.m_darkPattern, "DeepColour_00");
            }

            if (doctorVO.m_showWhiteLayer)
            {
                m_whiteColor.sprite = ImageList.Instance.GetImage(doctorVO.m_whitePattern, "DeepColour_00");
            }

            // The tints are applied after the pattern sprites, and each is parsed from the VO's
            // color string starting at offset 0.
            if (doctorVO.m_showLightLayer)
            {
                m_lightColor.color = NGUIText.ParseColor(doctorVO.m_lightColor, 0);
            }
            if (doctorVO.m_showDarkLayer)
            {
                m_darkColor.color = NGUIText.ParseColor(doctorVO.m_darkColor, 0);
            }

            if (doctorVO.m_showWhiteLayer)
            {
                m_whiteColor.color = NGUIText.ParseColor(doctorVO.m_whiteColor, 0);
            }

            m_tailColor.sprite = ImageList.Instance.GetImage(doctorVO.m_tailPattern, "tail_2");
            m_tailBgColor.color = NGUIText.ParseColor(doctorVO.m_tailBgColor, 0);
            m_tailColor.color = NGUIText.ParseColor(doctorVO.m_tailColor, 0);

            RemoteConfigProxy remoteConfigProxy = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;

            string face = doctorVO.m_face;
            string body = doctorVO.m_avatarBody;
            string arm = doctorVO.m_avatarArm;
            string foot = doctorVO.m_avatarFoot;
            string head = doctorVO.m_avatarHeadOrnaments;
            string decration = doctorVO.m_avatarBodyOrnaments;
            // The costume override applies only to objects without a BaseAutoWidget and only while
            // the remote "ChristmasDoctor" switch is on, with off as its default. The &&
            // short-circuits, so the proxy is not touched when a BaseAutoWidget is present. Ear
            // and tail are never overridden.
            if (GetComponent<BaseAutoWidget>() == null && remoteConfigProxy.IsEnable("ChristmasDoctor", false))
            {
                // Random.Range on ints excludes the upper bound, so this picks 0 to 5. One case in
                // six takes the first costume, which has a body ornament; the other five take the
                // second, whose empty ornament name hides that layer below.
                if (UnityEngine.Random.Range(0, 6) == 0)
                {
                    face = "圣诞老人_face";
                    body = "圣诞老人_body";
                    arm = "圣诞老人_arm";
                    foot = "圣诞老人_leg";
                    head = "圣诞老人_head";
                    decration = "圣诞老人_bag";
                }
                else
                {
                    face = "驯鹿_face";
                    body = "驯鹿_body";
                    arm = "驯鹿_arm";
                    foot = "驯鹿_leg";
                    head = "驯鹿_head";
                    decration = "";
                }
            }
            m_ear.sprite = ImageList.Instance.GetImage(doctorVO.m_ear, "ear_01");
            m_face.sprite = ImageList.Instance.GetImage(face, "平凡");
            m_body.sprite = ImageList.Instance.GetImage(body, "body");
            m_lArm.sprite = ImageList.Instance.GetImage(arm, "arm");
            m_rArm.sprite = ImageList.Instance.GetImage(arm, "arm");
            m_lLeg.sprite = ImageList.Instance.GetImage(foot, "foot");
            m_rLeg.sprite = ImageList.Instance.GetImage(foot, "foot");

            // An empty ornament name hides the renderer through zero alpha and leaves its old
            // sprite in place; a named one is made opaque before its sprite is set.
            if (string.IsNullOrEmpty(head))
            {
                m_headOrnament.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                m_headOrnament.color = new Color(1f, 1f, 1f);
                m_headOrnament.sprite = ImageList.Instance.GetImage(head, "");
            }
            if (string.IsNullOrEmpty(decration))
            {
                m_bodyOrnament.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                m_bodyOrnament.color = new Color(1f, 1f, 1f);
                m_bodyOrnament.sprite = ImageList.Instance.GetImage(decration, "");
            }
        }
        catch (Exception e)
        {
            // A failure is logged and the remaining steps are skipped, so the avatar can stay
            // partly updated.
            Debug.LogError(e.ToString());
        }
    }
}
