/*
 * Drives the panel for dressing a doctor. On the open notification it unlocks free items and
 * deep-copies the chosen doctor into viewDoctor. It then wires the panel's buttons and fills three
 * scroll lists with either face or clothing entries. Clicks on list cells and the random button
 * work on viewDoctor, and after each change onAvatarChange and checkKuang redraw names, prices and
 * highlights from it. The shared onface flag decides which list the cell callbacks read, so it
 * must be set before a list is loaded. Saving adds up the prices of locked items, asks for
 * confirmation, spends gems and unlocks the items, then writes viewDoctor back into the real
 * doctor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;

public class ClothesMediator : BaseMediator
{
    /// <summary>
    /// Working copy that every preview edit changes, made by Clone so the real doctor stays
    /// untouched until saveDoctorAvatar copies it back.
    /// </summary>
    protected DoctorVO viewDoctor;
    /// <summary>
    /// The "ClothInfo" panel, set each time the panel opens; most widget lookups go through it, and
    /// the rest go through m_ui.
    /// </summary>
    protected BaseContainer curUI;
    /// <summary>
    /// True while the "moreItem" view is shown; toggleScrollView flips it, and the back
    /// notification closes that view instead of leaving the panel.
    /// </summary>
    protected bool onScrollView = false;
    /// <summary>
    /// True when the lists show faces, false for clothing groups; onSetIcon, onSetIconWidthPrice
    /// and checkKuang all branch on it.
    /// </summary>
    protected bool onface = true;

    /// <summary>
    /// Registers under the name "ClothesUI" and keeps the view object.
    /// </summary>
    public ClothesMediator(GameObject viewComponent) : base("ClothesUI", viewComponent)
    {
        m_viewObject = viewComponent;

    }
    /// <summary>
    /// These are the only notification names HandleNotification reacts to.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {

            "11-114",
            "01-08",
            "01-09",
        };
    }
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            // Shows the panel and adds free items to the unlocked lists before onOpenClothesPanel
            // builds the lists, so those items show no price. The body must be a doctor id string.
            case "11-114":
                {
                    showUI(true, true);
                    fixMissingAvatar();
                    onOpenClothesPanel((string)notification.Body);
                }
                break;
            case "01-08":
                {
                    // If the more-items view is open, this notification only closes it; the panel
                    // stays up and no ad is shown.
                    if(onScrollView)
                    {
                        closeScrollView();
                    }
                    else if (m_isShow) {
                        returnUI("11-115", true);
                        m_pxAd.ShowFullScreenAd();
                    }
                }
                break;

            case "01-09":
                {
                    if (m_isShow) {
                        // The orientation is redrawn only while the panel is shown, because curUI
                        // may not be set before the first open.
                        refreshOrientation();
                    }
                }
                break;
        }
    }
    public override void OnRegister()
    {
        // initUI and initProxy are called once at registration; initProxy gets the names of the
        // proxies this mediator works with.
        initUI(false, true);
        initProxy(new string[] { "proxy_doctor", "proxy_remote_config", "proxy_avatar", "proxy_profile", "proxy_save_data", "proxy_ad" });
    }

    /// <summary>
    /// Builds the panel for one doctor; the save button keeps the real doctor from GetDoctorById,
    /// while all preview edits go to the Clone copy.
    /// </summary>
    protected void onOpenClothesPanel(string doctorId)
    {
        curUI = m_ui.GetWidget<BaseAutoPanel>("ClothInfo");
        m_pxAvatar.newClothFaceLis();
        var curDoctor = m_pxDoctor.GetDoctorById(doctorId);
        viewDoctor = Clone<DoctorVO>(curDoctor);
        curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
        curUI.GetWidget("btnClothRandom").SetTriggerCallback(() => {
            curUI.GetWidget<UISprite>("btnClothRandom").spriteName = "random_button_2";
            curUI.GetWidget<UISprite>("btnClothRandom").MakePixelPerfect();
            // Runs rollRandom as a coroutine on GameFacade.Instance, because this mediator has no
            // MonoBehaviour of its own to start one.
            GameFacade.Instance.StartCoroutine(rollRandom());
        });
        curUI.GetWidget("btnClothBack").SetButtonCallback(() => {
            m_pxAvatar.refreshClothFaceLis();
            returnUI("11-115", true);
        });
        curUI.GetWidget("btnClothSave").SetButtonCallback(() => {
            // Captures curDoctor, the real doctor, so the save writes into it and not into
            // viewDoctor.
            onSaveDoctorAvatar(curDoctor);
        
        });
        curUI.GetWidget("btnClothFace").SetTriggerCallback(()=> {
            SwitchScrollList(true);
    
        });
        curUI.GetWidget("btnClothFace2").SetTriggerCallback(()=> {
            SwitchScrollList(true);
        });
        curUI.GetWidget("btnClothBody").SetTriggerCallback(()=> {
            SwitchScrollList(false);
        });
        curUI.GetWidget("btnClothBody2").SetTriggerCallback(()=> {
            SwitchScrollList(false);
        });
        curUI.GetWidget("btnMore").SetButtonCallback(()=> {
            toggleScrollView();
        });
        curUI.GetWidget("btnMore2").SetButtonCallback(()=> {
            toggleScrollView();
        });
        refreshOrientation();
        // onface is set to true before loadItem so the cell callbacks fill the lists with faces.
        onface = true;
        loadItem(true);
        // Passing false leaves onScrollView false, with "moreItem" hidden and the avatar shown,
        // whatever state a previous open left behind.
        toggleScrollView(false);
        onAvatarChange();
        checkKuang();
        // Setting onface to false makes the SwitchScrollList(true) that follows pass its
        // early-return check, so the face tab's depths, button sprites and label are applied on
        // every open.
        onface = false;
        SwitchScrollList(true);
    }
    /// <summary>
    /// Switches between the face tab and the body tab; calling it with the tab already shown does
    /// nothing.
    /// </summary>
    private void SwitchScrollList(bool pressFace)
    {
        if (pressFace == onface)
        {
            return;
        }
        onface = pressFace;
        if(pressFace)
        {
            // The selected tab's bar gets depth 20 and the other gets 19, so the selected bar
            // draws on top in both layouts.
            curUI.GetWidget<UISprite>("facebar").depth = 20;
            curUI.GetWidget<UISprite>("bodybar").depth = 19;
            curUI.GetWidget<UISprite>("facebar2").depth = 20;
            curUI.GetWidget<UISprite>("bodybar2").depth = 19;
            curUI.GetWidget<UIButton>("btnMore").normalSprite = "more_button_1";
            curUI.GetWidget<UIButton>("btnMore2").normalSprite = "more_button_1";
            m_ui.GetWidget<UILabel>("txtScrollView").text = Localization.Get("leo_279");
            // onface was already changed above, so the reload reads the face list.
            loadItem(true);
        }
        else 
        {
            curUI.GetWidget<UISprite>("facebar").depth = 19;
            curUI.GetWidget<UISprite>("bodybar").depth = 20;
            curUI.GetWidget<UISprite>("facebar2").depth = 19;
            curUI.GetWidget<UISprite>("bodybar2").depth = 20;
            curUI.GetWidget<UIButton>("btnMore").normalSprite = "more_button_2";
            curUI.GetWidget<UIButton>("btnMore2").normalSprite = "more_button_2";
            m_ui.GetWidget<UILabel>("txtScrollView").text = Localization.Get("leo_280");
            loadItem(false);
        }
        // Highlights are redrawn after the reload, because the cells now stand for different
        // items.
        checkKuang();
    }
    /// <summary>
    /// SCREEN_ORIENTATION values 1 and 2 share the "bg2" background and 0 uses "bg"; any other
    /// value leaves both as they are.
    /// </summary>
    protected void refreshOrientation()
    {
        int orientation = GameFacade.Instance.SCREEN_ORIENTATION;
        switch (orientation)
        {
            case 1:
            case 2:
                curUI.GetWidget("bg").SetEnable(false);
                curUI.GetWidget("bg2").SetEnable(true);
                break;
            case 0:
                curUI.GetWidget("bg").SetEnable(true);
                curUI.GetWidget("bg2").SetEnable(false);
                break;
        }
    }
    /// <summary>
    /// Loads all three scroll views with the size of the chosen list. The two panel views use plain
    /// cells and "ItemScrollView" in m_ui uses cells that also show a price.
    /// </summary>
    protected void loadItem(bool faceItem)
    {
        var SV1 = curUI.GetWidget<LScrollView>("ScrollView");
        var SV2 = curUI.GetWidget<LScrollView>("ScrollView2");
        var SV3 = m_ui.GetWidget<LScrollView>("ItemScrollView");
        if (faceItem)
        {
            SV1.Load(m_pxDoctor.AVAILABLE_FACE_LIST.Count, onSetIcon);
            SV2.Load(m_pxDoctor.AVAILABLE_FACE_LIST.Count, onSetIcon);
            SV3.Load(m_pxDoctor.AVAILABLE_FACE_LIST.Count, onSetIconWidthPrice);
        }
        else 
        {
            SV1.Load(m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST.Count, onSetIcon);
            SV2.Load(m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST.Count, onSetIcon);
            SV3.Load(m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST.Count, onSetIconWidthPrice);
        }
    }

    /// <summary>
    /// Sets up one plain cell. The existing click handlers are cleared first so a cell that is set
    /// up again does not run the actions of its earlier item as well.
    /// </summary>
    protected void onSetIcon(GameObject go, int index)
    {
        if (onface)
        {
            var fav = m_pxDoctor.AVAILABLE_FACE_LIST[index];
            go.GetComponent<ClothItem>().setIcon(null, fav, index);
            go.GetComponent<UIEventTrigger>().onClick.Clear();
            go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                // The face entry is read again by index at click time, and only its m_avatar
                // string is copied into viewDoctor.
                viewDoctor.m_face = m_pxDoctor.AVAILABLE_FACE_LIST[index].m_avatar;
                curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
                AudioMgr.SharedInstance.PlayButtonClickSE();
                checkKuang();
                onAvatarChange();
            }));
        }
        else 
        {
            var cgv = m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST[index];
            go.GetComponent<ClothItem>().setIcon(cgv, null, index);
            go.GetComponent<UIEventTrigger>().onClick.Clear();
            go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                // SetDoctorCGV gets viewDoctor, so the clothing choice changes only the preview
                // copy.
                m_pxAvatar.SetDoctorCGV(viewDoctor, cgv);
                curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
                AudioMgr.SharedInstance.PlayButtonClickSE();
                checkKuang();
                onAvatarChange();
            }));
        }
    }
    /// <summary>
    /// Same as onSetIcon, but a click also calls toggleScrollView to close the open "moreItem"
    /// view. Cells with a ClothItemPrice also get a price label.
    /// </summary>
    protected void onSetIconWidthPrice(GameObject go, int index)
    {
        FaceAvatarVO fav;
        if (onface)
        {
            fav = m_pxDoctor.AVAILABLE_FACE_LIST[index];
            go.GetComponent<ClothItem>().setIcon(null, fav, index);
            go.GetComponent<UIEventTrigger>().onClick.Clear();
            go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                viewDoctor.m_face = m_pxDoctor.AVAILABLE_FACE_LIST[index].m_avatar;
                curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
                AudioMgr.SharedInstance.PlayButtonClickSE();
                checkKuang();
                onAvatarChange();
                toggleScrollView();
            }));
        }
        else
        {
            var cgv = m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST[index];
            go.GetComponent<ClothItem>().setIcon(cgv, null, index);
            go.GetComponent<UIEventTrigger>().onClick.Clear();
            go.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                m_pxAvatar.SetDoctorCGV(viewDoctor, cgv);
                curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
                AudioMgr.SharedInstance.PlayButtonClickSE();
                checkKuang();
                toggleScrollView();
                onAvatarChange();
            }));
        }
        // Cells without a ClothItemPrice component keep only the icon and click handler.
        if (go.GetComponent<ClothItemPrice>() != null)
        {
            if (onface)
            {
                fav = m_pxDoctor.AVAILABLE_FACE_LIST[index];
                // Unlocked faces show no price; the price of the equipped face is not hidden here,
                // unlike in onAvatarChange.
                if (m_pxDoctor.UNLOCKED_FACE_LIST.Contains(fav.m_id))
                {
                    go.GetComponent<ClothItemPrice>().HidePrice();
                }
                else
                {
                    // The remote config value is a percentage of the list price, and -99, the
                    // default passed in, means no discount. With m_price 200 and discount 75 the
                    // cell shows (int)(200 * 0.75) = 150. With 99 and 50 the result 49.5 is cut to
                    // 49.
                    int discount = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + fav.m_id, -99);
                    int discountPrice;
                    if (discount != -99)
                    {
                        discountPrice = (int)(fav.m_price * ((float)discount / 100.0f));
                    }
                    else
                    {
                        discountPrice = fav.m_price;
                    }
                    go.GetComponent<ClothItemPrice>().ShowPrice(discountPrice);
                }
            }
            else 
            {
                var cgv = m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST[index];
                if (m_pxDoctor.UNLOCKED_CLOTHING_LIST.Contains(cgv.m_id))
                {
                    go.GetComponent<ClothItemPrice>().HidePrice();
                }
                else
                {
                    // Same percentage rule as for faces, looked up with the clothing group id:
                    // "Discount" followed by cgv.m_id.
                    int discount = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + cgv.m_id, -99);
                    int discountPrice;
                    if (discount != -99)
                    {
                        discountPrice = (int)(cgv.m_price * ((float)discount / 100.0f));
                    }
                    else
                    {
                        discountPrice = cgv.m_price;
                    }
                    go.GetComponent<ClothItemPrice>().ShowPrice(discountPrice);
                }
            }
        }
    }
    /// <summary>
    /// Toggles the "moreItem" view. With forceOn the state is first set to its opposite, so after
    /// the final flip onScrollView equals forceOn. For example, forceOn false sets it to true, the
    /// first branch hides "moreItem", and the flip leaves false.
    /// </summary>
    protected void toggleScrollView(bool? forceOn = null) 
    {
        if (forceOn.HasValue) {
            onScrollView = !forceOn.Value;
        }
        // onScrollView true here means the view is open and is now being closed, so the avatar
        // becomes visible again.
        if (onScrollView) {
            m_ui.GetWidget<BaseAutoWidget>("moreItem").SetEnable(false);
            curUI.GetWidget("DoctorAvatar").SetEnable(true);
        }
        else {
            m_ui.GetWidget<BaseAutoWidget>("moreItem").SetEnable(true);
            curUI.GetWidget("DoctorAvatar").SetEnable(false);
            // While the view is open, a tap on "maskbg" closes it; the callback is set again on
            // every open.
            m_ui.GetWidget("maskbg").SetTriggerCallback(() =>
            {
                closeScrollView();
            });
        }
        onScrollView = !onScrollView;
    }
    /// <summary>
    /// Closes the "moreItem" view only if it is open, so calling it twice has no further effect.
    /// </summary>
    protected void closeScrollView() 
    {
        if (onScrollView) { 
            toggleScrollView();
        }
    }
    /// <summary>
    /// Redraws the face and clothing names, the designer logos and the cost labels for viewDoctor.
    /// Items count as owned when unlocked or when they match the doctor in
    /// PROFILE_VO.m_avatarDoctor. A local curUI is looked up from m_ui here instead of the field.
    /// </summary>
    private void onAvatarChange()
    {
        BaseContainer curUI = m_ui.GetWidget<BaseAutoPanel>("ClothInfo");
        // The clothing group is found from the body, arm and foot avatars, so any combination of
        // these parts maps back to one group id.
        ClothingGroupVO curCGV = m_pxDoctor.GetClothingGroupByID(
            m_pxDoctor.GetClothingGroupByAvatar(viewDoctor.m_avatarBody, viewDoctor.m_avatarArm, viewDoctor.m_avatarFoot));
        FaceAvatarVO curFAV = m_pxDoctor.GetFaceByString(viewDoctor.m_face);
      
        DoctorVO serverDoctor = m_pxDoctor.GetDoctorById(m_pxProfile.PROFILE_VO.m_avatarDoctor);
        // Without a profile doctor the method returns before any label is set, so the names and
        // costs keep their earlier values.
        if (serverDoctor == null) {
            return;
        }
        ClothingGroupVO serverCGV = m_pxDoctor.GetClothingGroupByID(
        m_pxDoctor.GetClothingGroupByAvatar(serverDoctor.m_avatarBody, serverDoctor.m_avatarArm, serverDoctor.m_avatarFoot));
        FaceAvatarVO serverFAV = m_pxDoctor.GetFaceByString(serverDoctor.m_face);
        curUI.GetWidget("txtCurFace").SetValue(curFAV.m_displayName);
        curUI.GetWidget("txtCurClothing").SetValue(curCGV.m_displayName);
        // A null m_designerID hides the logo. Otherwise the logo shows the designer's icon and a
        // press-and-hold popup.
        if (curFAV.m_designerID == null)
        {
            curUI.GetWidget<Transform>("logoFace").gameObject.SetActive(false);
        }
        else
        {
            curUI.GetWidget<Transform>("logoFace").gameObject.SetActive(true);
            curUI.GetWidget<UISprite>("logoFace").spriteName = m_pxDoctor.GetDesignerByID(curFAV.m_designerID).m_icon;
            curUI.GetWidget<UISprite>("logoFace").MakePixelPerfect();
            // onPress and onRelease are cleared before adding, because onAvatarChange runs after
            // every change and the handlers would otherwise pile up.
            curUI.GetWidget<UIEventTrigger>("logoFace").onPress.Clear();
            curUI.GetWidget<UIEventTrigger>("logoFace").onPress.Add(new EventDelegate(() => {
                var curDesigner = m_pxDoctor.GetDesignerByID(curFAV.m_designerID);
                curUI.GetWidget<UISprite>("popTexture").spriteName = curDesigner.m_icon;
                curUI.GetWidget<UISprite>("popTexture").MakePixelPerfect();
                curUI.GetWidget<UILabel>("popLabel").text = string.Format(Localization.Get("lzl_designer"), curDesigner.m_desinerName) + "\n" + curDesigner.m_desc;
                curUI.GetWidget<Transform>("popm").gameObject.SetActive(true);
                // Pressing fades the popup in over 0.25 seconds from alpha 0 to 1. Clearing
                // onFinished drops the hide callback that a release may have added, so the fade-in
                // does not end by deactivating the popup.
                var a = TweenAlpha.Begin(curUI.GetWidget<Transform>("popm").gameObject, 0.25f, 1.0f);
                a.from = 0;
                a.onFinished.Clear();
            
            }));
            curUI.GetWidget<UIEventTrigger>("logoFace").onRelease.Clear();
            curUI.GetWidget<UIEventTrigger>("logoFace").onRelease.Add(new EventDelegate(() => {
                // Releasing fades the popup out over 0.25 seconds and deactivates it when the fade
                // ends.
                var a = TweenAlpha.Begin(curUI.GetWidget<Transform>("popm").gameObject, 0.25f, 0.0f);
                a.from = 1.0f;
                a.onFinished.Clear();
                a.onFinished.Add(new EventDelegate(() => {
                    curUI.GetWidget<Transform>("popm").gameObject.SetActive(false);
                }));
            
            }));
        }
        // Same logo and popup setup as for the face, driven by the clothing group's designer.
        if (curCGV.m_designerID == null)
        {
            curUI.GetWidget<Transform>("logoCloth").gameObject.SetActive(false);
        }
        else
        {
            curUI.GetWidget<Transform>("logoCloth").gameObject.SetActive(true);
            curUI.GetWidget<UISprite>("logoCloth").spriteName = m_pxDoctor.GetDesignerByID(curCGV.m_designerID).m_icon;
            curUI.GetWidget<UISprite>("logoCloth").MakePixelPerfect();
            curUI.GetWidget<UIEventTrigger>("logoCloth").onPress.Clear();
            curUI.GetWidget<UIEventTrigger>("logoCloth").onPress.Add(new EventDelegate(() => {
                var curDesigner = m_pxDoctor.GetDesignerByID(curCGV.m_designerID);
                curUI.GetWidget<UISprite>("popTexture").spriteName = curDesigner.m_icon;
                curUI.GetWidget<UISprite>("popTexture").MakePixelPerfect();
                curUI.GetWidget<UILabel>("popLabel").text = string.Format(Localization.Get("lzl_designer"), curDesigner.m_desinerName) + "\n" + curDesigner.m_desc;
                curUI.GetWidget<Transform>("popm").gameObject.SetActive(true);
                var a = TweenAlpha.Begin(curUI.GetWidget<Transform>("popm").gameObject, 0.25f, 1.0f);
                a.from = 0;
                a.onFinished.Clear();
            }));
            curUI.GetWidget<UIEventTrigger>("logoCloth").onRelease.Clear();
            curUI.GetWidget<UIEventTrigger>("logoCloth").onRelease.Add(new EventDelegate(() => {
                var a = TweenAlpha.Begin(curUI.GetWidget<Transform>("popm").gameObject, 0.25f, 0.0f);
                a.from = 1.0f;
                a.onFinished.Clear();
                a.onFinished.Add(new EventDelegate(() => {
                    curUI.GetWidget<Transform>("popm").gameObject.SetActive(false);
                }));
            }));
        }
        // The cost is hidden for an unlocked face and also for the face the profile doctor already
        // wears.
        if (m_pxDoctor.UNLOCKED_FACE_LIST.Contains(curFAV.m_id) || serverFAV.m_id == curFAV.m_id)
        {
            curUI.GetWidget("txtFaceCost").SetEnable(false);
        }
        else
        {
            curUI.GetWidget("txtFaceCost").SetEnable(true);
            int discount = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + curFAV.m_id, -99);
            if (discount != -99)
            {
                // Same percentage rule as the list cells: discount 80 on a price of 150 shows 120.
                int discountPrice = (int)(curFAV.m_price * ((float)discount / 100.0f));
                curUI.GetWidget("txtFaceCost").SetValue(discountPrice.ToString());
            }
            else 
            {
                curUI.GetWidget("txtFaceCost").SetValue(curFAV.m_price.ToString());
            }
            // A list price of -1 replaces the shown number with the "lzl_fl1" text, whatever
            // discount was found.
            if (curFAV.m_price == -1) {
                curUI.GetWidget("txtFaceCost").SetValue(Localization.Get("lzl_fl1"));               
            }
        }
        // Same rules for the clothing cost, comparing with the profile doctor's clothing group.
        if (m_pxDoctor.UNLOCKED_CLOTHING_LIST.Contains(curCGV.m_id) || serverCGV.m_id == curCGV.m_id)
        {
            curUI.GetWidget("txtClothingCost").SetEnable(false);
        }
        else
        {
            curUI.GetWidget("txtClothingCost").SetEnable(true);
            int discount = m_pxRemoteConfig.GetNumParam1ToInt("Discount" + curCGV.m_id, -99);
            if (discount != -99)
            {
                int discountPrice = (int)(curCGV.m_price * ((float)discount / 100.0f));
                curUI.GetWidget("txtClothingCost").SetValue(discountPrice.ToString());
            }
            else 
            {
                curUI.GetWidget("txtClothingCost").SetValue(curCGV.m_price.ToString());
            }
            if (curCGV.m_price == -1) {
                curUI.GetWidget("txtClothingCost").SetValue(Localization.Get("lzl_fl1"));       
            }
        }
        

    }
    /// <summary>
    /// Charges for and saves the preview onto doctorVO, the real doctor. It totals the discounted
    /// prices of the locked face and clothing group, lists them in the message, and either saves at
    /// once when the total is 0 or asks for confirmation. Each message box hides the UI first, and
    /// its callbacks call resumeUI.
    /// </summary>
    private void onSaveDoctorAvatar(DoctorVO doctorVO)
    {
        ClothingGroupVO cgv = m_pxDoctor.GetClothingGroupByID(
            m_pxDoctor.GetClothingGroupByAvatar(viewDoctor.m_avatarBody, viewDoctor.m_avatarArm, viewDoctor.m_avatarFoot));
        FaceAvatarVO fav = m_pxDoctor.GetFaceByString(viewDoctor.m_face);
        bool needBuyFace = !m_pxDoctor.UNLOCKED_FACE_LIST.Contains(fav.m_id);
        bool needBuyClothing = !m_pxDoctor.UNLOCKED_CLOTHING_LIST.Contains(cgv.m_id);
        // The message starts with the "lzl_sc" text, and one line is added for each locked item
        // that has a price.
        string message = Localization.Get("lzl_sc") + "\n\n";
        int price = 0;
        if (needBuyFace)
        {
            int discountPrice = m_pxAvatar.GetDiscountPrice(fav.m_id, fav.m_price);
            // A locked face with a discounted price of 0 adds nothing to the total; it only sends
            // "09-20" with the doctor id, and the method goes on to the clothing check.
            if (discountPrice == 0)
            {
                SendNotification("09-20", null, doctorVO.m_id);
            }
            else if (fav.m_price == -1) {
                hideUI();
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
                Localization.Get("lzl_fl3"), () => {
                    resumeUI();
                    returnUI("11-115", true);
                }));
                return;
            }
            else 
            {
                Price priceToPay = new Price(discountPrice, 1);
                message += Localization.Get("leo_279") + ": " + string.Format(Localization.Get("leo_282"),fav.m_displayName, priceToPay.ToString() ) + "\n";
                price += discountPrice;
            }
        }
        if (needBuyClothing)
        {
            int discountPrice = m_pxAvatar.GetDiscountPrice(cgv.m_id, cgv.m_price);
            // A clothing group with a discounted price of 0 is left out of the message and the
            // total. The -1 check runs only for nonzero prices.
            if (discountPrice != 0)
            {
                if (cgv.m_price == -1) {
                    hideUI();
                    SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
                    Localization.Get("lzl_fl3"), () => {
                        resumeUI();
                        returnUI("11-115", true);
                    }));
                    return;
                }
                Price priceToPay = new Price(discountPrice, 1);
                message += Localization.Get("leo_280") + ": " + string.Format(Localization.Get("leo_282"), cgv.m_displayName, priceToPay.ToString()) + "\n";
                price += discountPrice;
            }
        }
        // A total of 0 means nothing has to be bought, so the preview is saved without a dialog.
        if (price == 0)
        {
            saveDoctorAvatar(doctorVO, fav, cgv);
            returnUI("11-115", true);
        }
        else 
        {
            hideUI();
            Price p = new Price(price, 1);
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
            message, () =>
            {
                // The gem check runs only after the player confirms. If too few gems are left, a
                // failure box is shown and the panel stays open with its labels redrawn.
                if (m_pxProfile.PROFILE_VO.getGemNum(false) < p._value)
                {
                    SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_192"),
                         string.Format(Localization.Get("lzl_scf"), p.ToString()), () => {
                             resumeUI();
                             onAvatarChange();
                         }));
                    return;
                }
                // Builds a bracketed name for each bought item, for example "[face][clothing]"
                // when both are bought.
                string buyItemName = "";
                if (needBuyFace)
                {
                    buyItemName += string.Format("[{0}]", fav.m_displayName);
                }
                if (needBuyClothing)
                {
                    buyItemName += string.Format("[{0}]", cgv.m_displayName);
                }
                // The success box is queued before the money is spent. Its callback saves the
                // avatar and leaves the panel.
                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"),
                string.Format(Localization.Get("lzl_scs"), buyItemName), () => {
                    saveDoctorAvatar(doctorVO, fav, cgv);
                    resumeUI();
                    returnUI("11-115", true);
                }));
                // Gems are spent once for the combined total, and each bought id is then added to
                // its unlocked list and reported with a "17-01" event.
                m_pxProfile.SpendMoney(p);
                if (needBuyClothing)
                {
                    m_pxDoctor.UNLOCKED_CLOTHING_LIST.Add(cgv.m_id);
                    SendNotification("17-01", new EventsInfo("UseGem=>BuyClothing", cgv.m_id, cgv.m_price));
                }
                if (needBuyFace)
                {
                    m_pxDoctor.UNLOCKED_FACE_LIST.Add(fav.m_id);
                    SendNotification("17-01", new EventsInfo("UseGem=>BuyDoctorFace", fav.m_id, fav.m_price));
                }
                // BuildStaticData(true) runs after both unlocked lists have changed.
                m_pxDoctor.BuildStaticData(true);
            }, () =>
            {
                // Declining the purchase leaves the panel without saving and redraws the labels.
                resumeUI();
                returnUI("11-115", true);
                onAvatarChange();
            }));
        }
      
    }
    /// <summary>
    /// Writes viewDoctor into doctorVO. For the profile's own doctor it also sends mission triggers
    /// and syncs. For any other doctor a changed appearance costs one m_clothingDoctorTicket, and
    /// an unchanged one costs nothing.
    /// </summary>
    protected void saveDoctorAvatar(DoctorVO doctorVO, FaceAvatarVO fav, ClothingGroupVO cgv) {
        var selfDoctorID = m_pxProfile.PROFILE_VO.m_avatarDoctor;
        if (doctorVO.m_id == selfDoctorID)
        {
            // selfDoctor is looked up again by id, and SaveAvatar copies doctorVO into it before
            // the preview is applied below.
            DoctorVO selfDoctor = m_pxDoctor.GetDoctorById(selfDoctorID);
            m_pxAvatar.SaveAvatar(selfDoctor, doctorVO);
            SendNotification("17-01", new EventsInfo("ChangeMyAvatar", ""));
            var clothingGroup = m_pxDoctor.GetClothingGroupByID(
            m_pxDoctor.GetClothingGroupByAvatar(selfDoctor.m_avatarBody, selfDoctor.m_avatarArm, selfDoctor.m_avatarFoot));
            // Compared after SaveAvatar has run on selfDoctor.
            if (m_pxDoctor.GetFaceByString(selfDoctor.m_face).m_id != fav.m_id)//说明设置了新脸
            {
                // Each changed item sends its own "22-01" trigger, so changing both face and
                // clothing sends two.
                SendNotification("22-01", new MissionTriggerVO((int)MissionManager.TriggerType.ChangeFace));
            }
            if (clothingGroup.m_id != cgv.m_id)//说明设置了新衣服
            {
                SendNotification("22-01", new MissionTriggerVO((int)MissionManager.TriggerType.ChangeClothing));
            }
		}
        else if (!m_pxAvatar.isSameAppearance(doctorVO, viewDoctor))
        {
            // The ticket is taken before SaveAvatar, while doctorVO still has its old appearance
            // to compare with viewDoctor.
            m_pxProfile.PROFILE_VO.m_clothingDoctorTicket -= 1;
        }
        // This single call applies the preview to the real doctor, for the own doctor and for
        // others alike.
        m_pxAvatar.SaveAvatar(doctorVO, viewDoctor);
        if (doctorVO.m_id == selfDoctorID)
        {
            m_pxDoctor.SyncSelfAvatarDoctor();
        }
        // Runs after saving, so the cost labels now see the new look as the profile doctor's own
        // or as unlocked.
        onAvatarChange();
        SendNotification("09-20", null, doctorVO.m_id);
    }
    /// <summary>
    /// Marks the cells that match viewDoctor's current face or clothing group in all three grids.
    /// It passes the face when onface is true and the clothing group otherwise, so it must run
    /// after onface and the lists are set.
    /// </summary>
    private void checkKuang()
    {
        var curCGV = m_pxDoctor.GetClothingGroupByID(
            m_pxDoctor.GetClothingGroupByAvatar(viewDoctor.m_avatarBody, viewDoctor.m_avatarArm, viewDoctor.m_avatarFoot));
        FaceAvatarVO curFAV = m_pxDoctor.GetFaceByString(viewDoctor.m_face);
        BaseAutoPanel curUI = m_ui.GetWidget<BaseAutoPanel>("ClothInfo");
        var SV1 = curUI.GetWidget<LScrollView>("ScrollView");
        var SV2 = curUI.GetWidget<LScrollView>("ScrollView2");
        var SV3 = m_ui.GetWidget<LScrollView>("ItemScrollView");
        // Each scroll view is expected to have a child named "Grid" with a UIGrid, and each grid
        // cell a ClothItem; a missing one stops the method with an exception.
        UIGrid G1 = SV1.transform.Find("Grid").GetComponent<UIGrid>();
        UIGrid G2 = SV2.transform.Find("Grid").GetComponent<UIGrid>();
        UIGrid G3 = SV3.transform.Find("Grid").GetComponent<UIGrid>();
        if (onface)
        {
            foreach (Transform grid in G1.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(null, curFAV);
            }
            foreach (Transform grid in G2.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(null, curFAV);
            }
            foreach (Transform grid in G3.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(null, curFAV);
            }
        }
        else
        {
            foreach (Transform grid in G1.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(curCGV, null);
            }
            foreach (Transform grid in G2.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(curCGV, null);
            }
            foreach (Transform grid in G3.GetChildList())
            {
                grid.GetComponent<ClothItem>().showkuang(curCGV, null);
            }
        }
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so time is 2, 3 or 4. The roll makes 5
    /// quick changes, one per fixed update, and then 2 to 4 slower ones about 0.1 to 0.2 seconds
    /// apart, 7 to 9 changes in all. The last random doctor is the one left for saving.
    /// </summary>
    IEnumerator rollRandom() {


        int time = UnityEngine.Random.Range(2, 5);
        for (int i = 0; i < 5; i++) {
            onRandomAvatar();
            yield return new WaitForFixedUpdate(); 
        }
        for (int i = 0; i < time; i++)
        {
            onRandomAvatar();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
    }
    /// <summary>
    /// Replaces viewDoctor with a new random doctor from getRandomDoctorVO, then redraws the
    /// avatar, highlights and labels.
    /// </summary>
    protected void onRandomAvatar()
    {
        var doctor = m_pxDoctor.GetDoctorById(m_pxProfile.PROFILE_VO.m_avatarDoctor);
        viewDoctor = m_pxAvatar.getRandomDoctorVO();
        curUI.GetWidget("DoctorAvatar").SetValue(viewDoctor);
        checkKuang();
        onAvatarChange();
    }
    /// <summary>
    /// Makes a deep copy by XML-serializing into a memory stream, rewinding it and reading it back.
    /// Only members that XmlSerializer writes (public fields and properties) survive, and T needs a
    /// public parameterless constructor.
    /// </summary>
    public static T Clone<T>(T RealObject)
    {
        using (Stream objectStream = new MemoryStream())
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(objectStream, RealObject);
            // The stream is rewound to 0 so Deserialize reads from the start of what Serialize
            // just wrote.
            objectStream.Seek(0, SeekOrigin.Begin);
            return (T)serializer.Deserialize(objectStream);
        }
    }
    /// <summary>
    /// Adds every face and clothing group with a price of 0 to its unlocked list. The Contains
    /// check keeps an id from being added twice when the panel is opened again.
    /// </summary>
    protected void fixMissingAvatar() {
        foreach (FaceAvatarVO fav in m_pxDoctor.AVAILABLE_FACE_LIST)
        {
            if (fav.m_price == 0 && !m_pxDoctor.UNLOCKED_FACE_LIST.Contains(fav.m_id))
            {
                m_pxDoctor.UNLOCKED_FACE_LIST.Add(fav.m_id);
            }
        }
        foreach (ClothingGroupVO cgv in m_pxDoctor.AVAILABLE_CLOTHING_GROUP_LIST)
        {
            if (cgv.m_price == 0 && !m_pxDoctor.UNLOCKED_CLOTHING_LIST.Contains(cgv.m_id))
            {
                m_pxDoctor.UNLOCKED_CLOTHING_LIST.Add(cgv.m_id);
            }
        }
    }
}
